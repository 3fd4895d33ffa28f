using UnityEngine;

public class PhotonNetwork
{
    /// <summary>
    /// Always on here, so code checking it takes the offline path.
    /// </summary>
    public static bool OfflineMode = true;
}
