// The start's scenes, the boathouse: the props the prop placer builds, the game scene's wheel and house props, and
// what BoathouseScene holds for the boat base and its expedition (see README).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static PlaceableObject[] props;
    static GameObject propButtonPrefab;

    /// <summary>The props, indexed by their type: a chair and a table, each paid in wood.</summary>
    static PlaceableObject[] Props()
    {
        if (props != null) return props;
        var k = new SceneKit(isPrefab: true);
        var list = new List<PlaceableObject>();
        foreach (string name in new[] { "Chair", "Table" })
        {
            PlaceableObject p = k.Add<PlaceableObject>(k.Root(name));
            p.type = list.Count;
            k.Slots(p, "meshGroup", "!additionalHelpToPlaceFloorsBesideWallsEasily", "!bubble", "bubbleIcon");
            k.Add<BoxCollider>(p.meshGroup.gameObject);
            // The cost as the prefab's inspector holds it (the asset's item, not looked up in an inventory).
            var cost = (CostData)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CostData));
            cost.itemData = items.Find(i => i.itemType == ItemType.Wood);
            cost.amount = 5 * (list.Count + 1);
            cost.success = 100;
            typeof(PlaceableObject).GetField("cost", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(p, new[] { cost });
            list.Add(p);
        }
        k.Wake();
        var bk = new SceneKit(isPrefab: true);
        propButtonPrefab = bk.Root("PropButton");
        bk.Add<Button>(propButtonPrefab);
        bk.Slots(bk.Add<PropButton>(propButtonPrefab), "nameText", "costText", "comfortText", "shortcutKeyText", "popupScript", "icon", "costIcon", "productIcon");
        bk.Wake();
        return props = list.ToArray();
    }

    /// <summary>The prop placer's canvas: its prop buttons (one group a category) and the build instructions.</summary>
    static void CafeCanvasParts(SceneKit k, PlaceObjects placer)
    {
        placer.prefabs = Props();
        CafeCanvas cc = placer.cafeCanvas;
        k.Slots(cc, "bottomGroup", "!buildInstructions", "!interactObjButtons", "propButtonManager", "personPopupScript");
        PropButtonGroup group = k.New<PropButtonGroup>("PropButtonGroup", cc.propButtonManager.gameObject);
        group.content = cc.bottomGroup;
        group.prefab = propButtonPrefab;
    }

    /// <summary>The game scene's wheel outside the boathouse and its house props.</summary>
    static void BoathouseParts(SceneKit k, Toolbox tb, GameObject canvas)
    {
        WheelEndTurnButton wheel = k.Add<WheelEndTurnButton>(k.Button("WheelButton", canvas).gameObject);
        wheel.button = wheel.GetComponent<Button>();
        CafeCanvasParts(k, tb.placeObjects);
    }
}
