/*
 * Gives derived buttons a protected call that briefly shows the click effect object after a
 * purchase.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour
{
    public OnClickShowFxObj onClickShowFxObj;

    protected void OnPurhcaseSuccessPlayParticleEffectsAndSound()
    {
        onClickShowFxObj.ShowObjectTemporarily();
    }
}
