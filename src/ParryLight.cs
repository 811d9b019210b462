/*
 * Shows a 2D light during a parry: it starts off, a true call switches it on, a false call
 * switches it off, and repeated identical calls change nothing.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using DG.Tweening;

public class ParryLight : MonoBehaviour
{
    [Header("棍子两端的灯光")]
    public Light2D lightTip;
    bool isEffectActive;

    private void Start()
    {
        lightTip.enabled = false;

    }


    public void ActivateParryLight(bool isParry)
    {
        if(!isParry && isEffectActive)
        {
            lightTip.enabled = false;
            isEffectActive = false;
        }

        if(!isEffectActive && isParry)
        {
            lightTip.enabled = true;
            isEffectActive = true;
        }
    }
}
