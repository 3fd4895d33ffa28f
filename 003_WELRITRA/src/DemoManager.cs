using UnityEngine;

/// <summary>
/// Answers whether this build is the demo. The answer comes from the build's own GameData, so
/// every demo check stays as the data sets it.
/// </summary>
public class DemoManager : MonoBehaviour
{
    public static bool isDemo => Main.instance.gameData.isDemo;
}
