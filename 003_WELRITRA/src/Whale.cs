/*
 * When the player or the player's boat enters its trigger, swaps the first material slot to the
 * second face and fires the jump animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Whale : MonoBehaviour
{
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public Animator animator;

    public Material[] faces;

    void Reset()
    {
        skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        animator = GetComponentInChildren<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player") || other.CompareTag("PlayerBoat"))
        {
            // The material array is edited and then assigned back, because changing the returned
            // array alone does not update the renderer. faces needs at least two entries.
            Material[] m = skinnedMeshRenderer.sharedMaterials;
            m[0] = faces[1];
            skinnedMeshRenderer.sharedMaterials = m;
            animator.SetTrigger("jump");
        }
    }

    IEnumerator ResetFaceCR()
    {
        yield return new WaitForSeconds(2);
        Material[] m = skinnedMeshRenderer.sharedMaterials;
        m[0] = faces[0];
        skinnedMeshRenderer.sharedMaterials = m;
    }
}
