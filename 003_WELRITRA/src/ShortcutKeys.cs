/*
 * Holds one KeyCode per bindable action, grouped with Header attributes for the Inspector.
 * Defaults come from the field initializers plus a constructor override on WebGL. Initialize walks
 * every public field by reflection and resets any left at KeyCode.None to its default, and Clone
 * makes an independent copy through ObjectCopier's binary serialization. Some defaults share a key
 * across groups, such as E for equipmentKey and interactKey.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class ShortcutKeys
{
    [Header("Windows")]
    public KeyCode equipmentKey = KeyCode.E;
    public KeyCode ascensionKey = KeyCode.A;
    public KeyCode skillsKey = KeyCode.S;
    public KeyCode passivesKey = KeyCode.D;
    public KeyCode companionKey = KeyCode.C;
    public KeyCode bossDungeonKey = KeyCode.B;
    public KeyCode milestoneKey = KeyCode.M;
    public KeyCode potionKey = KeyCode.P;
    public KeyCode fishingKey = KeyCode.F;
    public KeyCode summoningUiKey = KeyCode.G;
    public KeyCode homeKey = KeyCode.H;
    public KeyCode turtleUiKey = KeyCode.T;
    public KeyCode journalKey = KeyCode.J;
    public KeyCode achievementKey = KeyCode.K;
    [Header("Attributes")]
    public KeyCode strKey = KeyCode.Alpha1;
    public KeyCode staKey = KeyCode.Alpha2;
    public KeyCode vitKey = KeyCode.Alpha3;
    public KeyCode agiKey = KeyCode.Alpha4;
    public KeyCode intKey = KeyCode.Alpha5;
    public KeyCode lukKey = KeyCode.Alpha6;
    [Header("Operations")]
    public KeyCode upgradeKey = KeyCode.U;
    public KeyCode autoLevelSkillsKey = KeyCode.L;
    public KeyCode multiBuyBackKey = KeyCode.Comma;
    public KeyCode multiBuyForwardKey = KeyCode.Period;
    [Header("Movement")]
    public KeyCode up = KeyCode.W;
    public KeyCode left = KeyCode.A;
    public KeyCode down = KeyCode.S;
    public KeyCode right = KeyCode.D;
    public KeyCode cancel = KeyCode.Escape;
    [Header("Building Operations")]
    public KeyCode moveKey = KeyCode.T;
    public KeyCode rotateKey = KeyCode.R;
    public KeyCode upgradeKey2 = KeyCode.Y;
    public KeyCode deleteKey = KeyCode.Delete;
    [Header("Camera")]
    public KeyCode rotateLeftKey = KeyCode.LeftBracket;
    public KeyCode rotateRightKey = KeyCode.RightBracket;
    public KeyCode photoMode = KeyCode.F11;
    [Header("Colony")]
    public KeyCode interactKey = KeyCode.E;
    public KeyCode interact2Key = KeyCode.Q;
    public KeyCode inventoryKey = KeyCode.I;
    public KeyCode characterPanelKey = KeyCode.C;
    public KeyCode menuPanelKey = KeyCode.Tab;
    public KeyCode logbookKey = KeyCode.L;
    public KeyCode guidebook = KeyCode.G;
    public KeyCode objectivesOverviewKey = KeyCode.O;
    public KeyCode prioritiesKey = KeyCode.P;
    public KeyCode settlerPrioritiesKey = KeyCode.N;
    public KeyCode spellbookKey = KeyCode.B;
    public KeyCode whistle = KeyCode.H;
    public KeyCode multiBuildKey = KeyCode.LeftShift;
    public KeyCode upgradeModeKey = KeyCode.U;
    public KeyCode deleteModeKey = KeyCode.X;

    public ShortcutKeys()
    {
        // The constructor body runs after the field initializers, so on WebGL cancel becomes Q
        // instead of Escape, and the defaults that Initialize restores follow the same rule.
        if (Game.isWebGL())
        {
            cancel = KeyCode.Q;
        }
    }

    public void Initialize()
    {
        // Both lists come from the public field order of the same type, so index i pairs each
        // field's name with its current value.
        List<string> fields = typeof(ShortcutKeys).GetFields().Select(field => field.Name).ToList();
        List<object> instanceValues = GetType().GetFields().Select(field => field.GetValue(this)).ToList();

        for (int i = 0; i < fields.Count; i++)
        {
            // The cast holds only because every public field here is a KeyCode; a public field of
            // another type would throw here.
            if ((KeyCode)instanceValues[i] == KeyCode.None)
            {
                // A fresh instance is built for each None field to read its default; for example,
                // deleteModeKey set to None becomes X.
                ShortcutKeys instance = new ShortcutKeys();
                var defaultValue = instance.GetType().GetField(fields[i]).GetValue(instance);

                GetType().GetField(fields[i]).SetValue(this, defaultValue);
            }
        }
    }

    public ShortcutKeys Clone()
    {
        // ShortcutKeys is marked Serializable, so it passes ObjectCopier's serializable check.
        return ObjectCopier.Clone<ShortcutKeys>(this);
    }
}
