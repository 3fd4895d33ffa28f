/*
 * Replaces the inherited link with purchaseURL at Start, so pressing this element opens that
 * address instead.
 */
using UnityEngine;

public class OpenPurchaseURL : OpenURL
{
    private void Start()
    {
        url = purchaseURL;
    }
}
