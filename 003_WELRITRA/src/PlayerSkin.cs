/*
 * Applies appearance choices to the player model's body, face and hair renderers, each taken by
 * index from a PlayerSkinData asset, and records most of them in the read-only curr fields. Each
 * setter indexes a different array in playerSkinData, so an index must lie within that array's
 * length. The Hide and Show methods toggle the face, body and hair renderers independently of each
 * other.
 */
using NaughtyAttributes;
using UnityEngine;

public class PlayerSkin : MonoBehaviour
{
    public bool isMale = true;
    public MeshRenderer hair, mouthMesh, eyeMesh, head;
    public SkinnedMeshRenderer skin;
    public Transform hairObjs;
    public PlayerSkinData playerSkinData;
    [ReadOnly] public int currEye, currMouth, currHairColor, currHairType, currSkinColor, currClothingColor;
    public float paleSkinEmission = 0.5f, darkSkinEmission = 1.0f;

    /// <summary>
    /// Editor context-menu helper that fills in missing references by child names built from the
    /// Male or Female prefix. mouthMesh must already be assigned, because hairObjs is looked up
    /// next to it.
    /// </summary>
    [ContextMenu("Assign variables")]
    void AssignVariables()
    {
        if (skin == null)
        {
            skin = GetComponentInChildren<SkinnedMeshRenderer>();
        }
        string sex = isMale ? "Male" : "Female";
        if (hairObjs == null)
        {
            hairObjs = mouthMesh.transform.parent.Find("HairObjs");
        }
        if (hair == null)
        {
            hair = hairObjs.Find(sex + "Hair0").GetComponent<MeshRenderer>();
        }
        if (head == null)
        {
            head = hairObjs.parent.Find(sex + "Head").GetComponent<MeshRenderer>();
        }
    }

    public void SetClothingColor(int playerColorIndex)
    {
        // The clothing texture goes on the last material slot of the skinned mesh, while skin tone
        // uses slot 0.
        int lastIndex = skin.materials.Length - 1;
        Material mat = skin.materials[lastIndex];
        if (isMale)
        {
            mat.mainTexture = playerSkinData.maleTextures[playerColorIndex];
        }
        else
        {
            mat.mainTexture = playerSkinData.femaleTextures[playerColorIndex];
        }
        currClothingColor = playerColorIndex;
    }

    public void SetHairType(int hairType)
    {
        int i = 0;
        // Only the child at position hairType stays active; an out-of-range value hides every
        // hair.
        foreach (Transform t in hairObjs)
        {
            t.gameObject.SetActive(i == hairType);
            i++;
        }
    }

    public void SetHairColor(int playerColorIndex)
    {
        // Without hair customization, the hair reuses the clothing texture arrays. With it, or
        // when Main.instance is absent, every hair renderer, inactive ones included, gets a hair
        // material, and only this branch updates currHairColor.
        if (Main.instance && !Main.instance.gameData.hasHairCustomization)
        {
            if (isMale)
            {
                hair.material.mainTexture = playerSkinData.maleTextures[playerColorIndex];
            }
            else
            {
                hair.material.mainTexture = playerSkinData.femaleTextures[playerColorIndex];
            }
            hair.gameObject.SetActive(true);
        }
        else
        {
            MeshRenderer[] hairs = hairObjs.GetComponentsInChildren<MeshRenderer>(true);
            foreach (MeshRenderer mr in hairs)
            {
                mr.material = playerSkinData.hairMats[playerColorIndex];
            }
            currHairColor = playerColorIndex;
        }
    }

    public void SetHairShiny()
    {
        MeshRenderer[] hairs = hairObjs.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer mr in hairs)
        {
            // NOTE: Individual hair has _Glossiness and _Metallic.
            mr.material.SetFloat("_Metallic", 0.8f);
            mr.material.SetFloat("_Glossiness", 0.8f);
        }
    }

    public void SetSkinColor(int playerColorIndex)
    {
        // Darker indices get a higher emission multiplier. With 10 skin colors and the defaults of
        // 0.5 and 1.0, index 5 gives t = 0.5 and a multiplier of 0.75; because the largest index
        // is Length - 1, t never reaches 1.
        float skinEmission = Mathf.Lerp(paleSkinEmission, darkSkinEmission, (float)playerColorIndex / playerSkinData.skinColors.Length);
        skin.materials[0].color = playerSkinData.skinColors[playerColorIndex] * skinEmission;
        if (head != null)
        {
            head.material.color = playerSkinData.skinColors[playerColorIndex] * skinEmission;
        }
        currSkinColor = playerColorIndex;
    }

    public void SetMouth(int faceIndex)
    {
        mouthMesh.material.SetTexture("_MainTex", playerSkinData.mouthTextures[faceIndex]);
        currMouth = faceIndex;
    }

    public void SetEye(int faceIndex)
    {
        // Eye index 10 is tinted white; every other index is tinted black.
        if (faceIndex == 10)
        {
            eyeMesh.material.color = Color.white;
        }
        else
        {
            eyeMesh.material.color = Color.black;
        }
        eyeMesh.material.SetTexture("_MainTex", playerSkinData.eyeTextures[faceIndex]);
        currEye = faceIndex;
    }

    /// <summary>
    /// Inspector button. The random range uses the male texture count for either sex.
    /// </summary>
    [Button(enabledMode: EButtonEnableMode.Always)]
    void RandomizeClothing()
    {
        SetClothingColor(Random.Range(0, playerSkinData.maleTextures.Length));
    }

    [Button(enabledMode: EButtonEnableMode.Always)]
    void RandomizeSkin()
    {
        SetSkinColor(Random.Range(0, playerSkinData.skinColors.Length));
    }

    public void HideFace()
    {
        mouthMesh.enabled = false;
        eyeMesh.enabled = false;
    }

    public void HideBody()
    {
        skin.enabled = false;
    }

    public void ShowBody()
    {
        skin.enabled = true;
    }

    public void ShowFace()
    {
        mouthMesh.enabled = true;
        eyeMesh.enabled = true;
    }

    public void HideHair()
    {
        // Hiding the hair also hides the head mesh, and ShowHair restores both.
        hairObjs.gameObject.SetActive(false);
        head.enabled = false;
    }

    public void ShowHair()
    {
        hairObjs.gameObject.SetActive(true);
        head.enabled = true;
    }
}
