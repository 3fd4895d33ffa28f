/*
 * Drives one companion model in the scene. In the game scene it spawns a spawn effect that is
 * destroyed after two seconds or on disable. It also keeps Update enabled there, which copies the
 * turtle's moving state into every animator's isWalking flag. Clicks are forwarded to the
 * companion camera by type.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[SelectionBase]
public class Companion : MonoBehaviour
{
    public CompanionType type => data.companionType;
    public CompanionData data;
    public Animator[] animators;
    public SkinnedMeshRenderer skinnedMeshRenderer;
    public GameObject spawnVfx;
    public HighlightPlus.HighlightEffect highlightEffect;
    public SphereCollider sphereCollider;
    private GameObject vfx;

    private void Awake()
    {
        // Outside the game scene Update never runs, so the animators are not driven.
        this.enabled = Scenes.isGameScene;

        if (Scenes.isGameScene)
        {
            vfx = Instantiate(spawnVfx, transform.position, spawnVfx.transform.rotation);
            vfx.transform.localScale = new Vector3(0.25f, 0.25f, 0.4f);
            StartCoroutine(DestroyVfx());
        }

        // Scales the radius by 0.25 over the x scale; e.g. scale 0.5 and radius 1 give 0.5. The
        // center is then raised by half the new radius.
        sphereCollider.radius = 0.25f / transform.localScale.x * sphereCollider.radius;
        sphereCollider.center = new Vector3(0, sphereCollider.radius / 2f, 0);
    }

    private void Update()
    {
        foreach (Animator animator in animators)
        {
            animator.SetBool("isWalking", Turtle.instance.isMoving);
        }
    }

    public void OnClickedCompanion()
    {
        Toolbox.instance.companionCamera.LookAt(data.companionType);
    }

    private void OnDisable()
    {
        if (vfx != null)
        {
            Destroy(vfx);
        }
    }

    IEnumerator DestroyVfx()
    {
        yield return new WaitForSeconds(2);
        Destroy(vfx);
    }
}
