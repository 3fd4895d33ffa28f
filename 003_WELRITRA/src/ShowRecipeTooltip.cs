/*
 * Shows the shared recipe tooltip while the pointer is over this element and hides it when the
 * pointer leaves. Hover is ignored on mobile.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowRecipeTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Recipe recipeToShow;
    bool isMouseOver;
    bool isMobile => Game.isMobile();

    public void SetRecipe(Recipe recipe)
    {
        recipeToShow = recipe;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isMobile) OpenPopup();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isMobile) ClosePopup();
    }

    void OpenPopup()
    {
        if (recipeToShow != null)
        {
            isMouseOver = true;
            // The tooltip is created on first use under the UIManager and placed last so it draws
            // on top; the next lines read RecipeTooltip.instance right away and rely on it being
            // set by then.
            if (RecipeTooltip.instance == null)
            {
                Instantiate<RecipeTooltip>(UIManager.instance.recipeTooltipPrefab, UIManager.instance.transform).transform.SetAsLastSibling();
            }
            RecipeTooltip.instance.SetActive(true);
            RecipeTooltip.instance.SetRecipe(recipeToShow);
        }
    }

    void ClosePopup()
    {
        isMouseOver = false;
        if (RecipeTooltip.instance != null)
        {
            RecipeTooltip.instance.SetActive(false);
        }
    }

    /// <summary>
    /// If the element is disabled while the pointer is over it, no exit event arrives, so the
    /// tooltip is closed here.
    /// </summary>
    private void OnDisable()
    {
        if (isMouseOver) ClosePopup();
    }
}
