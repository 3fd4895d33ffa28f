/*
 * Applies body and face materials to the player model by index, using a different material-slot
 * layout for each PlayerSkinType. Start either picks both indices at random or restores skinIndex
 * and accessoryIndex from the current save. Next and Prev step an index and wrap it around its
 * material array. Assign is an inspector button that finds the weapons component and the mouth and
 * eye renderers under the face mesh.
 */
using System;
using UnityEngine;

public class WhaleSkin : MonoBehaviour
{
	public int skinIndex { get; private set; }

	public int eyeIndex { get; private set; }

	[NaughtyAttributes.Button()]
	private void Assign()
	{
		this.weapons = base.GetComponentInChildren<Weapons>();
		// Expects the mouth renderer on the face mesh's first child and the eye renderer on its
		// second.
		this.mouthMesh = this.humanFaceMesh.transform.GetChild(0).GetComponent<MeshRenderer>();
        this.eyeMesh = this.humanFaceMesh.transform.GetChild(1).GetComponent<MeshRenderer>();
	}

	private void Start()
	{
		if (this.randomizeOnStart)
		{
			this.SetSkin(UnityEngine.Random.Range(0, this.bodyMats.Length));
            this.SetEye(UnityEngine.Random.Range(0, this.faceMats.Length));
			return;
		}
        if (Game.current != null)
        {
            this.SetSkin(Game.current.skinIndex);
            this.SetEye(Game.current.accessoryIndex);
        }
	}

    public void NextSkin()
    {
        skinIndex++;
        // Wraps past the end back to 0; e.g. with 4 materials, index 3 becomes 0.
        skinIndex %= bodyMats.Length;
        
        SetSkin(skinIndex);
    }

    public void PrevSkin()
    {
        skinIndex--;
        // Stepping below 0 wraps to the last index.
        if(skinIndex < 0)
        {
            skinIndex = bodyMats.Length - 1;
        }
        
        SetSkin(skinIndex);
    }

    public void NextEye()
    {
        this.eyeIndex++;
        this.eyeIndex %= this.faceMats.Length;
        
        this.SetEye(this.eyeIndex);
    }

    public void PrevEye()
    {
        this.eyeIndex--;
        if(eyeIndex < 0)
        {
            eyeIndex = faceMats.Length - 1;
        }
        
        SetEye(eyeIndex);
    }

    public virtual void SetSkin(int index)
    {
        this.skinIndex = index;
        // Whale puts the body in slot 1, Dragon uses one material, and other types put the body in
        // slot 0. SetEye writes the other slot, so skin and eye coexist; for Dragon, whichever
        // call runs last sets the single material.
        if(this.type == PlayerSkinType.Whale)
        {
            // Reading sharedMaterials keeps whatever material the untouched slot already has.
            this.skinnedMesh.materials = new[] { this.skinnedMesh.sharedMaterials[0], this.bodyMats[index] };
        }
        else if (this.type == PlayerSkinType.Dragon)
        {
            this.skinnedMesh.material = this.bodyMats[index];
        }
        else
        {
            this.skinnedMesh.materials = new[] { this.bodyMats[index], this.skinnedMesh.sharedMaterials[1] };
        }

        if (this.humanFaceMesh)
        {
            // The face mesh takes the body material so it matches the skin.
            this.humanFaceMesh.material = this.bodyMats[index];
        }
    }

    public virtual void SetEye(int index)
    {
        this.eyeIndex = index;
        if (this.type == PlayerSkinType.Whale)
        {
            this.skinnedMesh.materials = new[] { this.faceMats[index], this.skinnedMesh.sharedMaterials[1] };
        }
        else if (this.type == PlayerSkinType.Dragon)
        {
            this.skinnedMesh.material = this.faceMats[index];
        }
        else
        {
            this.skinnedMesh.materials = new[] { this.skinnedMesh.sharedMaterials[0], this.faceMats[index] };
        }
    }
    public void HarvestSnd()
    {
        // Uses the PlayerSound found on this object or one of its parents at call time.
        GetComponentInParent<PlayerSound>().HarvestSnd();
    }
    
    public PlayerSkinType type;
    public Animator animator;
    public Weapons weapons;
    public SkinnedMeshRenderer skinnedMesh;
    public MeshRenderer humanFaceMesh;
    public MeshRenderer mouthMesh;
    public MeshRenderer eyeMesh;
    public Material[] bodyMats;
    public Material[] faceMats;
    public Texture[] mouthTextures;
    public Texture[] eyeTextures;
	public bool randomizeOnStart;
}
