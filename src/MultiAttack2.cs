/*
 * Runs the same light sequence at lower strength: 2, 3 or 4 balls give targets 0.2, 0.3 or 0.5,
 * and anything else gives 0. It ramps for one second of scaled time, holds for a real-time
 * duration, then sets the light to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class MultiAttack2 : MonoBehaviour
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
        if (index == 99 || index == 4 || index == 5 || index == 8)
        {
            EndMultiAttack();
            return;
        }
        switch (ballCount)
        {
            case 2:
                intensity = 0.2f;
                break;
            case 3:
                intensity = 0.3f;
                break;
            case 4:
                intensity = 0.5f;
                break;
            default:
                intensity = 0;
                break;
        }

        // With index 6 or higher and one ball, the target becomes 0.2 and the hold 1 s; every
        // other case holds 2.4 s.
        if (index >= 6 && ballCount == 1)
        {
            intensity = 0.2f;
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
            // Lerps from the light's current intensity each frame, so the approach speeds up as
            // time nears 1; once time reaches 1, the factor clamps and the light lands exactly on
            // the target.
            float newIntensity = Mathf.Lerp(light2D.intensity, intensity, time / 1f);
            light2D.intensity = newIntensity;
            yield return null;
        }
        yield return new WaitForSecondsRealtime(duration);
        EndMultiAttack();
    }
}
