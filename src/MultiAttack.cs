/*
 * Sets a 2D light to a target intensity chosen from the attack index and ball count, ramps to it
 * over one second, holds it, then switches the light off. Each SetupLight call stops any running
 * ramp first, so a new attack restarts the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class MultiAttack : MonoBehaviour
{
    private Light2D light2D;

    private float duration;
    private float intensity;

    private void Awake()
    {
        light2D = GetComponent<Light2D>();
    }

    private void Start()
    {
        EndMultiAttack();
    }

    public void SetupLight(int index, int ballCount)
    {
        StopAllCoroutines();
        // Indices 99, 4, 5 and 8 turn the light off without starting a ramp.
        if (index == 99 || index == 4 || index == 5 || index == 8)
        {
            EndMultiAttack();
            return;
        }
        switch (ballCount)
        {
            case 2:
                intensity = 3;
                break;
            case 3:
                intensity = 6;
                break;
            case 4:
                intensity = 10;
                break;
            default:
                intensity = 0;
                break;
        }

        // With index 6 or higher and one ball, the target is 2 held for 1 s. Other cases hold 2.4
        // s, so one ball below index 6 ramps to 0.
        if (index >= 6 && ballCount == 1)
        {
            intensity = 2;
            duration = 1;
        }
        else
        {
            duration = 2.4f;
        }

        StartCoroutine(WaitMultiAttackFinish());
    }

    public void EndMultiAttack()
    {
        light2D.intensity = 0f;
        intensity = 0;
    }

    IEnumerator WaitMultiAttackFinish()
    {
        float time = 0f;
        while (time < 1f)
        {
            time += Time.deltaTime;
            float newIntensity = Mathf.Lerp(light2D.intensity, intensity, time / 1f);
            light2D.intensity = newIntensity;
            yield return null;
        }
        yield return new WaitForSecondsRealtime(duration);
        EndMultiAttack();
    }
}
