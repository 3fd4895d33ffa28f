/*
 * Every updateInterval seconds, while building mode is on and the player is on land, shows only
 * the land slots near the player's height.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SetGridAlpha : MonoBehaviour
{
    public float updateInterval = 0.2f;

    //Prevent grids from showing up accros decks.
    private IEnumerator Start()
    {
        while (true)
        {
            if (BuildingManager.instance.inBuildingMode && Toolbox.instance.player.character.isOnLand)
            {
                foreach (GridButton gridButton in BuildingManager.instance.gridButtons)
                {
                    if (gridButton.isOnLand)
                    {
                        // Slots within 1.49 units of the player vertically stay opaque and
                        // clickable; the rest become transparent and ignore raycasts. A player at
                        // y 0 keeps a slot at y 1 and hides one at y 2.
                        float num = Mathf.Abs(gridButton.transform.position.y - Toolbox.instance.player.transform.position.y);
                        bool flag = num <= 1.49f;
                        gridButton.image.color = new Color(gridButton.image.color.r, gridButton.image.color.g, gridButton.image.color.b, flag ? 1 : 0);
                        gridButton.image.raycastTarget = flag;
                    }
                }
            }
            yield return new WaitForSeconds(updateInterval);
        }
    }
}
