using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Reuses objects instead of destroying them. Objects are pooled by prefab name: createObject takes
/// an inactive one of that name if there is one, otherwise it instantiates the prefab; PoolObject
/// deactivates an object and keeps it for the next createObject of its name. Floating texts are
/// pooled the same way and go back to the pool by themselves.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;

    [Tooltip("Prefabs that createObject can spawn, found by their name.")]
    public GameObject[] prefab = new GameObject[0];

    [Header("Floating text")]
    public GameObject textPrefab;
    public Canvas canvas;
    public float textDuration = 1.5f;

    private readonly Dictionary<string, GameObject> prefabsByName = new Dictionary<string, GameObject>();
    private readonly Dictionary<string, Stack<GameObject>> pooledObjects = new Dictionary<string, Stack<GameObject>>();
    private readonly Dictionary<GameObject, string> poolNames = new Dictionary<GameObject, string>();

    public RectTransform canvasRectTransform => canvas.GetComponent<RectTransform>();

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        instance = this;
        prefabsByName.Clear();
        foreach (GameObject p in prefab)
        {
            if (p != null && !prefabsByName.ContainsKey(p.name))
            {
                prefabsByName.Add(p.name, p);
            }
        }
    }

    /// <summary>
    /// Returns an active object of the named prefab at position, under parent (null for the scene
    /// root). Logs an error and returns null when no prefab has that name.
    /// </summary>
    public static GameObject createObject(string prefabName, Transform parent, Vector3 position)
    {
        return instance.GetObject(prefabName, parent, position);
    }

    private GameObject GetObject(string prefabName, Transform parent, Vector3 position)
    {
        GameObject obj = TakeFromPool(prefabName);
        if (obj == null)
        {
            GameObject original;
            if (!prefabsByName.TryGetValue(prefabName, out original))
            {
                Debug.LogError("ObjectPool: no prefab named " + prefabName);
                return null;
            }
            obj = Instantiate(original, position, original.transform.rotation, parent);
            obj.name = prefabName;
            poolNames[obj] = prefabName;
        }
        else
        {
            obj.transform.SetParent(parent);
            obj.transform.position = position;
            obj.SetActive(true);
        }
        return obj;
    }

    private GameObject TakeFromPool(string prefabName)
    {
        Stack<GameObject> stack;
        if (!pooledObjects.TryGetValue(prefabName, out stack))
        {
            return null;
        }
        while (stack.Count > 0)
        {
            GameObject obj = stack.Pop();
            // Objects destroyed while pooled (e.g. with their parent) are skipped.
            if (obj != null)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Deactivates obj and keeps it for reuse. Objects not made by the pool are kept under their
    /// own name, without a "(Clone)" suffix.
    /// </summary>
    public void PoolObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        string poolName;
        if (!poolNames.TryGetValue(obj, out poolName))
        {
            poolName = obj.name.Replace("(Clone)", "").Trim();
            poolNames[obj] = poolName;
        }
        Stack<GameObject> stack;
        if (!pooledObjects.TryGetValue(poolName, out stack))
        {
            stack = new Stack<GameObject>();
            pooledObjects.Add(poolName, stack);
        }
        obj.SetActive(false);
        obj.transform.SetParent(transform);
        if (!stack.Contains(obj))
        {
            stack.Push(obj);
        }
    }

    #region Floating text

    /// <summary>
    /// Shows text at the mouse position.
    /// </summary>
    public static GameObject createText(string text)
    {
        return createTextAtActualPosition(text, Input.mousePosition);
    }

    /// <summary>
    /// Shows text over a world position.
    /// </summary>
    public static void createText(string text, Vector3 worldPosition)
    {
        Camera cam = Camera.main;
        createTextAtActualPosition(text, cam != null ? cam.WorldToScreenPoint(worldPosition) : worldPosition);
    }

    /// <summary>
    /// Shows text under parent at position.
    /// </summary>
    public static void createText(string text, Transform parent, Vector3 position)
    {
        instance.ShowText(text, parent, position);
    }

    /// <summary>
    /// Shows text at a screen position on the pool's canvas.
    /// </summary>
    public static GameObject createTextAtActualPosition(string text, Vector3 screenPosition)
    {
        return instance.ShowText(text, instance.canvas.transform, screenPosition);
    }

    /// <summary>
    /// Shows the message table's text for key at the mouse position, formatted with args.
    /// </summary>
    public static void createTextWithKey(string key, params object[] args)
    {
        createText(GetTextForKey(key, args));
    }

    /// <summary>
    /// Shows the message table's text for key over a world position.
    /// </summary>
    public static void createTextWithKey(string key, Vector3 worldPosition)
    {
        createText(GetTextForKey(key, new object[0]), worldPosition);
    }

    private static string GetTextForKey(string key, object[] args)
    {
        string text = LoadMessageStrings.GetKey(key);
        if (args != null && args.Length > 0)
        {
            text = string.Format(text, args);
        }
        return text;
    }

    private GameObject ShowText(string text, Transform parent, Vector3 position)
    {
        GameObject textObj = TakeFromPool(textPrefab.name);
        if (textObj == null)
        {
            textObj = Instantiate(textPrefab, position, Quaternion.identity, parent);
            textObj.name = textPrefab.name;
            poolNames[textObj] = textPrefab.name;
        }
        else
        {
            textObj.transform.SetParent(parent);
            textObj.transform.position = position;
            textObj.SetActive(true);
        }
        TMP_Text label = textObj.GetComponentInChildren<TMP_Text>(true);
        if (label != null)
        {
            label.text = text;
        }
        StartCoroutine(PoolAfterCR(textObj, textDuration));
        return textObj;
    }

    private IEnumerator PoolAfterCR(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        PoolObject(obj);
    }

    #endregion
}
