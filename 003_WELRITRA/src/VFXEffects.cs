/*
 * Shows the star trail and star only while the linked traits include Team_Rocket at level 10,
 * refreshing on each trait recalculation.
 */
using UnityEngine;

public class VFXEffects : MonoBehaviour
{
    public TraitEffects traitEffects;
    
    public GameObject starTrailPS;
    public GameObject star;
    // Start is called before the first frame update
    void Start()
    { 
        if(traitEffects != null)
        {
            traitEffects.onRecalculateFinalTraits += UpdateVfx;
            // Runs once now so the effects match before any recalculation event.
            UpdateVfx();
        }
        
    }

    void UpdateVfx()
    {
        starTrailPS.SetActive(traitEffects.HasTrait(TraitType.Team_Rocket, 10));
        star.SetActive(traitEffects.HasTrait(TraitType.Team_Rocket, 10));
    }
}
