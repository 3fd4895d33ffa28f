/*
 * Cycles localized tips through an animated text, showing one every tipInterval seconds either in
 * order or at random. The coroutine runs while the panel is enabled and waits for localization to
 * initialize first. Other code can register argument providers per tip index and ask for a
 * debounced redraw of the current tip when its values change.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using TMPro;

public class TakeYourTimePanel : MonoBehaviour
{
    [Header("Content")]
    public LocalizedString[] stringReferences;
    public AnimatedTextTMP animatedText;
    public bool randomize;

    [Header("Timing")]
    [Min(0.1f)] public float tipInterval = 6f;

    private Coroutine _cycleRoutine;
    /// <summary>
    /// -1 means no tip has been shown yet, and RefreshNow does nothing until one is.
    /// </summary>
    private int _currentIndex = -1;
    /// <summary>
    /// This is not reset on disable, so the order of tips resumes where it left off.
    /// </summary>
    private int _nextIndex = 0;
    private readonly Dictionary<int, System.Func<object[]>> _argProviders = new();
    private Coroutine _pendingRefresh;
    
    float _refreshDebounce = 0.05f; 

    /// <summary>
    /// A null provider removes the entry, so that tip is then shown without arguments.
    /// </summary>
    public void SetArgProvider(int tipIndex, System.Func<object[]> provider)
    {
        if (provider == null)
        {
            _argProviders.Remove(tipIndex);
        }
        else
        {
            _argProviders[tipIndex] = provider;
        }
    }

    private void OnEnable()
    {
        if (_cycleRoutine == null)
        {
            _cycleRoutine = StartCoroutine(CycleTips());
        }
    }

    private void OnDisable()
    {
        if (_cycleRoutine != null)
        {
            StopCoroutine(_cycleRoutine);
            // Clearing the handles lets OnEnable start a fresh cycle next time.
            _cycleRoutine = null;
        }

        if (_pendingRefresh != null)
        {
            StopCoroutine(_pendingRefresh);
            _pendingRefresh = null;
        }
    }

    private IEnumerator CycleTips()
    {
        if (animatedText == null)
        {
            Debug.LogError($"{nameof(TakeYourTimePanel)}: {nameof(AnimatedTextTMP)} reference is missing.");
            yield break;
        }
        if (stringReferences == null || stringReferences.Length == 0)
        {
            Debug.LogWarning($"{nameof(TakeYourTimePanel)}: No tips configured.");
            yield break;
        }

        // Ensure localization system is initialized
        yield return LocalizationSettings.InitializationOperation;

        while (true)
        {
            int idx;
            if (!randomize)
            {
                // With three tips the order is 0, 1, 2, 0 and so on.
                idx = _nextIndex % stringReferences.Length;
                _nextIndex++;
            }
            else
            {
                // A random pick may repeat the tip just shown.
                idx = Random.Range(0, stringReferences.Length);
            }
            DisplayTip(idx);
            yield return new WaitForSeconds(tipInterval);
        }
    }

    public void RefreshNow()
    {
        // Nothing being shown yet
        if (_currentIndex < 0 || _currentIndex >= (stringReferences?.Length ?? 0)) return;
print("RefreshNow");
        // Debounce: cancel a pending refresh and schedule a new one
        if (_pendingRefresh != null) StopCoroutine(_pendingRefresh);
        // Calls made within 0.05 seconds of each other collapse into a single redraw of the tip
        // that was current when the redraw was scheduled.
        _pendingRefresh = StartCoroutine(DoRefreshDebounced(_currentIndex));
    }
    
    public void RefreshIfShowing(int tipIndex)
    {
        // Lets the owner of a provider redraw only when its own tip is on screen.
        if (tipIndex == _currentIndex)
            RefreshNow();
    }

    private IEnumerator DoRefreshDebounced(int idx)
    {
        if (_refreshDebounce > 0f)
            yield return new WaitForSeconds(_refreshDebounce);

        DisplayTip(idx);
        _pendingRefresh = null;
    }
    
    private void DisplayTip(int idx)
    {
        _currentIndex = idx;
        var text = GetTip(idx);
        animatedText.animateText(text);
    }

    private string GetTip(int idx)
    {
        if (stringReferences == null || idx < 0 || idx >= stringReferences.Length)
            return string.Empty;

        LocalizedString localizedString = stringReferences[idx];
        if (localizedString == null) return string.Empty;

        var args = System.Array.Empty<object>();
        if (_argProviders.TryGetValue(idx, out var provider) && provider != null)
        {
            // A provider that throws is logged, and the tip falls back to no arguments, as it does
            // when a provider returns null.
            try { args = provider() ?? System.Array.Empty<object>(); }
            catch (System.Exception ex) { Debug.LogException(ex); }
        }

        // If formatting with arguments fails, the exception is logged and the unformatted string
        // is returned.
        try { return args.Length > 0 ? localizedString.GetLocalizedString(args) : localizedString.GetLocalizedString(); }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            return localizedString.GetLocalizedString();
        }
    }
}
