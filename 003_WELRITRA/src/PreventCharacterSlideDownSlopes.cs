/*
 * Swaps the capsule's physics material every frame: slippery while the third-person character
 * moves, rough while it stands, so it holds its place on slopes.
 */
using UnityEngine;

public class PreventCharacterSlideDownSlopes : MonoBehaviour {

    public UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter tps;
    public CapsuleCollider capsuleCollider;
    public PhysicMaterial slipperyMat; // Default
    public PhysicMaterial roughMat;

    private void Reset() {
        tps = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        slipperyMat = capsuleCollider.sharedMaterial;
    }

    private void Start() {
        if (capsuleCollider == null || tps == null) {
            // Disabling the component stops Update, which would otherwise use the missing
            // references.
            enabled = false;
        }
    }

    private void Update() {
        capsuleCollider.material = tps.isMoving ? slipperyMat : roughMat;
    }

}
