/*
 * Sets a rabbit's age look. A baby gets materials[2] and 60% of the original scale. An adult gets
 * materials[0] or materials[1] at random and full scale. isMale compares the first renderer's
 * shared material with materials[0], so materials needs at least three entries.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
public class Rabbit : Animal
{
    [Header("Rabbit")]
    public SkinnedMeshRenderer[] skinnedMeshRenderers;
    public Material[] materials;
    /// <summary>
    /// -1 means not yet captured. The first call records the x scale, so repeated calls don't
    /// compound the 0.6 shrink.
    /// </summary>
    float originalScale = -1;
    public bool isAdult;
    public bool isMale => skinnedMeshRenderers[0].sharedMaterial == materials[0];

    private void Reset()
    {
        skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
    }
    public void SetAdultPermanently() {
        // Moves one rabbit from the saved baby count to the adult count.
        Game.current.babyRabbitCount--;
        Game.current.adultRabbitCount++;
        SetAdultAndChangeSkinColor(true);
    }
    public void SetAdultAndChangeSkinColor(bool isAdult) {
        this.isAdult = isAdult;
        if (originalScale <= 0)
        {
            originalScale = this.transform.localScale.x;
        }
        if (isAdult)
        {
            RandomizeSkinColor();
            this.transform.localScale = new Vector3(originalScale, originalScale, originalScale);
        }
        else
        {
            SetSkinColorToWhite();
            this.transform.localScale = new Vector3(originalScale * 0.6f, originalScale * 0.6f, originalScale * 0.6f);
        }
    }
    void RandomizeSkinColor() {
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1.
        int materialRandomizer = Random.Range(0, 2);
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers) {
            skinnedMeshRenderer.material = materials[materialRandomizer];
        }
    }
    void SetSkinColorToWhite() {
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers) {
            skinnedMeshRenderer.material = materials[2];
        }
    }
    public void SetGender(bool isMale)
    {
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
        {
            skinnedMeshRenderer.material = materials[isMale ? 0 : 1];
        }
    }
}
