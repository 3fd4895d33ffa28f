// Stand-in for the Steamworks.NET SteamManager script: Steam is never initialised here (see README).
using UnityEngine;

public partial class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return false; }
    }
}
