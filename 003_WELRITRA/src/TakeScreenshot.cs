/*
 * Renders the main camera into an off-screen texture at screen or custom size and writes it as a
 * PNG under the project folder. A shot is taken on the frame the shortcut key is pressed, or on
 * demand through the instance or static methods. The static methods go through the instance last
 * registered in Awake. The shortcut only works in Steam builds outside WebGL.
 */
using System;
using System.IO;
using UnityEngine;
using NaughtyAttributes;


public class TakeScreenshot : MonoBehaviour
{
    public string path = "Recordings/";
    /// <summary>
    /// The numbered placeholders are filled by getScreenShotName: {1} width, {2} height, {3}
    /// timestamp.
    /// </summary>
    public string fileName = "screen_{1}x{2}_{3}";


    [Tooltip("If false, script will use default Screen.width and Screen.height")]
    public bool useCustomResolution;

    [ShowIf("useCustomResolution")]
    public int resWidth = Screen.width;
    
    [ShowIf("useCustomResolution")]
    public int resHeight = Screen.height;

    public bool alphaBackground = true;
    public bool allowTakingScreenshot = true;
    public bool showMessageAfterTaking = false;
    public string shortcutKey = "k";

    private static TakeScreenshot instance;

    private void Awake()
    {
        instance = this;

        // Appends a missing trailing slash so that path + fileName forms a directory plus file.
        if(path.Length > 0 && path.Substring(path.Length - 1, 1) !="/")
        {
            path += "/";
            Debug.LogWarning("Path should always end with '/' slash character. Please add it next time, you forgetful soul.");
        }

        // A disabled component gets no LateUpdate, so this turns off the shortcut key. The public
        // and static capture methods still work when called directly.
        enabled = Main.instance.gameData.isSteam && !Game.isWebGL();
    }

    bool takeHiResShot = false;
    private void LateUpdate()
    {
        // OR-ing keeps a pending request set until takeTheScreenshot clears it.
        if(shortcutKey != "")
            takeHiResShot |= Input.GetKeyDown(shortcutKey);
        if (takeHiResShot)
            takeTheScreenshot();
    }

    public string getScreenShotName(int width, int height) 
    {
        // {0} is the data path with "/Assets" removed. At 1920x1080 with defaults, this gives
        // <project>/Recordings/screen_1920x1080_<yyyy-MM-dd_HH-mm-ss>.png.
        return string.Format("{0}/" + path + fileName + ".png",
                             Application.dataPath.Replace("/Assets", ""),
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
    
    public void takeTheScreenshot(string screenshotName = "")
    {
        // The override stays in fileName, so later shortcut shots reuse this name.
        if (screenshotName != "")
            fileName = screenshotName;

        if (!allowTakingScreenshot)
        {
            print("Script does not allow taking of screenshots, returned.");
            takeHiResShot = false;
            return;
        }

        Camera cam = Camera.main;
        print("Taking SS:" + fileName + ".png");
        // Screen size is re-read on every shot so window resizes are picked up.
        if (!useCustomResolution)
        {
            resWidth = Screen.width;
            resHeight = Screen.height;
        }
       
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 32);
        // Rendering into rt makes the output size independent of the window.
        cam.targetTexture = rt;
        Texture2D screenShot = new Texture2D(resWidth, resHeight,
                                             alphaBackground ? TextureFormat.RGBA32 : TextureFormat.RGB24,
                                             false);


        cam.Render();
        // ReadPixels reads from the active render texture, so rt must be active first.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
       

        screenShot.Apply();

        // Gives the camera back to the screen before anything else renders.
        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);

       
        string filename = getScreenShotName(resWidth, resHeight);

        takeHiResShot = false;
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Screenshot saved to {0}", filename));

        if (showMessageAfterTaking)
            MessageScript.instance.displayMessage("Screenshot saved to " + filename, 4, false, "");
    }



    /// <summary>
    /// These overloads need an instance whose Awake has run; otherwise instance is null.
    /// </summary>
    public static void takeScreenShotStatic()
    {
        instance.takeTheScreenshot();
    }

    public static void takeScreenShotStatic(string screenshotName)
    {
        instance.fileName = screenshotName;
        instance.takeTheScreenshot();
    }

    [Button]
    void OpenFolder() 
    {
        // Uses the same folder as getScreenShotName, since dataPath ends in "Assets".
        string mypath = Application.dataPath.Replace("Assets", "") + path;
        Application.OpenURL("file://" + mypath);
    }
}
