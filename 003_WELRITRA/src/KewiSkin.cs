/*
 * Applies body and eye materials to a bird model by index and plays a reaction animation. A mother
 * bird restores its saved choice in Start and writes every later change back to the save. Birds
 * flagged for randomizing pick random materials instead.
 */
using UnityEngine;

public class KewiSkin : MonoBehaviour
{
    public Animator animator;
    public SkinnedMeshRenderer bodyMesh;
    public SkinnedMeshRenderer faceMesh;
    public Material[] skinMaterials;
    public Material[] eyeMaterials;
    public bool isMotherBird;
    [Tooltip("True for Vibe Island kewis and kewiDove.prefab, which randomizes its appearance when it is spawned in WallpaperScene")]
    public bool randomizeAppearanceInStart;

    public int currentSkin;
    public int currentEye;

    private void Start()
    {
        if ( isMotherBird )
        {
            SetSkin( Game.current.motherBirdSkin );
            SetEye( Game.current.motherBirdEye );
        }
        // Checked after the mother-bird branch, so when both flags are set the random choice wins
        // and is also written to the save.
        if ( randomizeAppearanceInStart )
        {
            // Integer Random.Range excludes its upper bound, so every picked index is within the
            // array.
            SetSkin( Random.Range( 0, skinMaterials.Length ) );
            SetEye( Random.Range( 0, eyeMaterials.Length ) );
        }
    }

    public void SetSkin( int materialIndex )
    {
        // Without a body mesh nothing changes: no index, no animation and no save.
        if (bodyMesh == null) {return;}
        // Stored before the range check, so currentSkin, and the mother bird's saved skin, take
        // the index even when no material is applied.
        currentSkin = materialIndex;
        if (materialIndex < skinMaterials.Length)
        {
            bodyMesh.material = skinMaterials[materialIndex];
        }
        else
        {
            Debug.LogError( "IndexOutOfBounds error: materials[" + materialIndex + "] exceeds materials.length:" + skinMaterials.Length );
        }
        animator.SetTrigger( "happy" );

        if ( isMotherBird )
        {
            Game.current.motherBirdSkin = materialIndex;
        }
    }

    public void SetEye( int eyeIndex )
    {
        if (faceMesh == null) {return;}
        currentEye = eyeIndex;
        // Follows the same rules as SetSkin, using the hello trigger and the eye fields.
        if (eyeIndex < eyeMaterials.Length)
        {
            faceMesh.material = eyeMaterials[eyeIndex];
        }
        else
        {
            Debug.LogError( "IndexOutOfBounds error: materials[" + eyeIndex + "] exceeds materials.length:" + eyeMaterials.Length );
        }
        animator.SetTrigger( "hello" );

        if ( isMotherBird )
        {
            Game.current.motherBirdEye = eyeIndex;
        }
    }
}
