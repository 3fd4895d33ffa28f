using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Container that exposes HomeShopUI through the generic UIContainer.
/// </summary>
public class HomeShopUIContainer : UIContainer<HomeShopUI>
{
    // nothing else needed here.
}
