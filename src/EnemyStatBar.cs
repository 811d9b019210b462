/*
 * Drives a two-layer enemy health bar: OnHealthChange snaps the front fill to a fraction, and
 * Update drains the rear fill down to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyStatBar : MonoBehaviour
{
    public Image healthImage;
    public Image healthDelayImage;

    private void Update()
    {
        if (healthDelayImage.fillAmount > healthImage.fillAmount) // 延迟血条比当前血条高时，延迟血条逐渐减少
        {
            // Drains one full bar per second, so going from 1.0 to 0.4 takes about 0.6 seconds.
            healthDelayImage.fillAmount -= Time.deltaTime;
        }
    }

    public void OnHealthChange(float percentage)
    {
        healthImage.fillAmount = percentage;
    }
}
