/*
 * Captures camera or screen images as sprites or Base64 PNG strings, and converts between strings,
 * textures and sprites. Screenshots are stored as Base64 PNG text: CaptureScreenshotString and
 * CaptureScreenshotStringWithPostProcessing produce it, and convertStringToTexture and
 * loadScreenshotIntoImage read it back. Every capture routes a render into a render texture, makes
 * it active for ReadPixels, and then clears the active target and the camera target.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

public class TextToImage : MonoBehaviour
{
    public Image image;
    public Texture2D tex;
    /// <summary>
    /// Input for the inspector stringToTexture button; it is never set in code.
    /// </summary>
    string s;
    public new Camera camera;

    [Header("Screenshot properties")]
    public int resWidth = 480;
    public int resHeight = 270;

    [Header("Follow Cursor")]
    public bool followCursor;
    [ShowIf("followCursor")]
    public Vector2 offset;

    /// <summary>
    /// Editor-only defaults, applied when the component is added or reset.
    /// </summary>
    private void Reset()
    {
        image = GetComponent<Image>();
        camera = Camera.main;
    }

    /// <summary>
    /// Produces a fixed 256x256 capture whatever the camera's aspect. The sprite's pivot is centred
    /// by Texture2DToSprite.
    /// </summary>
    public static Sprite CaptureScreenPortrait(Camera camera)
    {
        RenderTexture renderTexture = new RenderTexture(256, 256, 0);


        camera.targetTexture = renderTexture;
        camera.Render();

        RenderTexture.active = renderTexture;


        Texture2D croppedTexture = new Texture2D(256, 256, TextureFormat.RGBA32, false);
        croppedTexture.ReadPixels(new Rect(0, 0, 256, 256), 0, 0);
        croppedTexture.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;

        return Texture2DToSprite(croppedTexture);
    }

    /// <summary>
    /// A zero width or height means half the camera's pixel size, for example 1920x1080 becomes
    /// 960x540. Renders the main camera only, so screen-space overlay UI is not captured.
    /// </summary>
    public static string CaptureScreenshotString(int width = 0, int height = 0)
    {
        Camera cam = Camera.main;
        if (width == 0)
            width = cam.pixelWidth / 2;
        if (height == 0)
            height = cam.pixelHeight / 2;

        RenderTexture renderTexture = new RenderTexture(width, height, 0);
        cam.targetTexture = renderTexture;
        cam.Render();

        RenderTexture.active = renderTexture;

        // Reads exactly the render target's size, so the read stays within the target.
        Texture2D croppedTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        croppedTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        croppedTexture.Apply();

        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);

        return convertTextureToString(croppedTexture);
    }

    public static string CaptureScreenshotStringWithPostProcessing(bool grayscale = false)
    {
        // Output is half the main camera's pixel size, matching the CaptureScreenshotString
        // defaults.
        Texture2D outputImage = new Texture2D(Camera.main.pixelWidth/2, Camera.main.pixelHeight/2, TextureFormat.RGB24, false);

        RenderTexture rt1 = null;
        RenderTexture rt2 = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
        try
        {
            // Captures the full composited screen, unlike the camera-only captures above.
            ScreenCapture.CaptureScreenshotIntoRenderTexture(rt2);
            rt1 = RenderTexture.GetTemporary(outputImage.width, outputImage.height, 24);
            // Scale (1, -1) with offset (0, 1) flips the image vertically while downscaling into
            // rt1.
            Graphics.Blit(rt2, rt1, new Vector2(1.0f, -1.0f), new Vector2(0.0f, 1.0f));


            RenderTexture.active = rt1;
            outputImage.ReadPixels(new Rect(0, 0, outputImage.width, outputImage.height), 0, 0);

        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e);
        }
        finally
        {
            // Runs on both paths, so the temporary textures are always released; rt1 is null if
            // the failure came before it was allocated.
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt2);
            if (rt1 != null)
                RenderTexture.ReleaseTemporary(rt1);
        }
        outputImage.Apply();
        return convertTextureToString(outputImage);
    }

    /// <summary>
    /// A null or empty screenshot leaves both the image and the object's active state unchanged.
    /// </summary>
    public void loadScreenshotIntoImage(Game g)
    {
        if (g.screenshot != null && g.screenshot != "")
        {
            Texture2D tex = convertStringToTexture(g.screenshot);
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            gameObject.SetActive(true);
        }
    }


    [Button]
    void stringToTexture()
    {
        convertStringToTexture(s);
    }

    [Button]
    void textureToString() 
    {
        convertTextureToString(tex);
    }


    /// <summary>
    /// LoadImage resizes the 1x1 placeholder to the decoded image's size. Input that is not valid
    /// Base64 makes FromBase64String throw.
    /// </summary>
    public static Texture2D convertStringToTexture(string s) 
    {
        Texture2D myTexture = new Texture2D(1, 1);
        byte[] bytes = Convert.FromBase64String(s);
        myTexture.LoadImage(bytes);
        myTexture.Apply();
        return myTexture;
    }

    public static Sprite ConvertStringToSprite(string s)
    {
        Texture2D myTexture = new Texture2D(1, 1);
        byte[] bytes = Convert.FromBase64String(s);
        myTexture.LoadImage(bytes);
        myTexture.Apply();
        return Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// This is the inverse of convertStringToTexture: PNG bytes, then Base64 text.
    /// </summary>
    public static string convertTextureToString(Texture2D myTexture) 
    {
        return Convert.ToBase64String(myTexture.EncodeToPNG());
    }


    /// <summary>
    /// Copies only the sprite's region out of its atlas texture. GetPixels needs that texture to be
    /// CPU-readable.
    /// </summary>
    public static Texture2D SpriteToTexture(Sprite sprite)
    {
        var croppedTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
        var pixels = sprite.texture.GetPixels((int)sprite.textureRect.x, 
                                                (int)sprite.textureRect.y, 
                                                (int)sprite.textureRect.width, 
                                                (int)sprite.textureRect.height );
        croppedTexture.SetPixels(pixels);
        croppedTexture.Apply();
        return croppedTexture;
    }
    /// <summary>
    /// The sprite covers the whole texture, with its pivot at the centre.
    /// </summary>
    public static Sprite Texture2DToSprite(Texture2D tex) 
    {
        return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(.5f, .5f));
    }

    public static Sprite TextureToSprite(Texture tex)
    {
        
        // The cast throws if tex is not a Texture2D, for example a RenderTexture.
        return Sprite.Create((Texture2D)tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(.5f, .5f));
    }
}
