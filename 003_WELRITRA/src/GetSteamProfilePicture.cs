using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using UnityEngine.PlayerLoop;

// This is the script that retrieves Steam profile pictures (including yours) and converts them into the correct format Unity can use.
public class GetSteamProfilePicture : MonoBehaviour
{
    public Image image;

    void Start()
    {
        image.sprite = GetSteamProfileImage(SteamUser.GetSteamID());
        // Rotating by 180° and mirroring on X cancel out the row flip in the converted image, on
        // top of the flip already done there.
        transform.localRotation = Quaternion.Euler(0, 0, 180);
        transform.localScale = new Vector3(-1, 1, 1);
    }

    void Update()
    {

    }

    public static Sprite GetSteamProfileImage(CSteamID steamID)
    {
        return GetSteamImageAsTexture2D(SteamFriends.GetMediumFriendAvatar(steamID));
    }

    public static Sprite GetSteamImageAsTexture2D(int iImage)
    {
        Texture2D ret = null;
        uint ImageWidth;
        uint ImageHeight;
        bool bIsValid = SteamUtils.GetImageSize(iImage, out ImageWidth, out ImageHeight);

        if (bIsValid)
        {
            // Steam returns 4 bytes per pixel (RGBA); for example, a 64×64 avatar takes 16384
            // bytes.
            byte[] Image = new byte[ImageWidth * ImageHeight * 4];

            bIsValid = SteamUtils.GetImageRGBA(iImage, Image, (int)(ImageWidth * ImageHeight * 4));
            if (bIsValid)
            {
                ret = new Texture2D((int)ImageWidth, (int)ImageHeight, TextureFormat.RGBA32, false, true);

                // since Unity textures are upside down on the Y axis,
                // we need to invert all the lines of the image numbers
                // to make it appear correctly.
                byte[] newImage = new byte[Image.Length];
                for (int y = 0; y < ImageHeight; y++)
                {
                    for (int x = 0; x < ImageWidth; x++)
                    {
                        int oldIndex = ((y * (int)ImageWidth) + x) * 4;
                        // Row y moves to row height-1-y; in a 64-row image, row 0 becomes row 63.
                        int newIndex = (((int)ImageHeight - 1 - y) * (int)ImageWidth + x) * 4;

                        newImage[newIndex] = Image[oldIndex]; // R
                        newImage[newIndex + 1] = Image[oldIndex + 1]; // G
                        newImage[newIndex + 2] = Image[oldIndex + 2]; // B
                        newImage[newIndex + 3] = Image[oldIndex + 3]; // A
                    }
                }

                ret.LoadRawTextureData(newImage);
                ret.Apply();
            }
        }

        // When the size or the pixel data is invalid, ret stays null when it reaches this call.
        return TextToImage.Texture2DToSprite(ret);
    }
}
