/*
 * Reports the spellbook as open only when its popup exists and that popup's animator has isOpen
 * set.
 */
using UnityEngine;

public class SpellbookContainer : UIContainer<Spellbook> {
    public override bool isOpen {
        get {
            return popup != null && popup.animator.GetBool("isOpen");
        }
    }
}
