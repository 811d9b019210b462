/*
 * Drives the health and gourd bars. Damage snaps both health images down at once. Healing moves
 * only the green bar, and Update raises the main bar toward it at delaySpeed per second. Each
 * drink lowers the drink count and the target that the drink image drains toward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerStatBar : MonoBehaviour
{

    [Header("生命值")]
  
    public Image healthImage;
    public Image healthDelayImage;
    public Image healthDelayImageGreen;

    [Header("喝酒回血")]
    public Image drinkVolume;
    public int maxDrinkCount;
    public int currentDrinkCount;
    private float drinkChangeTargetAmount;

    public float delaySpeed = 0.5f; // 延迟条的速度

    [Header("空葫芦事件")]
    public UnityEvent<bool> drinkEmpty;

    // Start is called before the first frame update
    void Start()
    {
        
        currentDrinkCount = maxDrinkCount;
                                                                             
        drinkChangeTargetAmount = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if(healthDelayImageGreen.fillAmount > healthImage.fillAmount)
        {
            // Example: with the main bar at 0.4, the green bar at 0.7 and delaySpeed 0.5, the main
            // bar takes 0.6 seconds to catch up.
            healthImage.fillAmount += Time.deltaTime * delaySpeed;
        }

        if (drinkVolume.fillAmount > drinkChangeTargetAmount)
        {

            drinkVolume.fillAmount -= Time.deltaTime * delaySpeed;
        }
    }

    public void OnHealthChange(float percentage)
    {
        if (healthImage.fillAmount>percentage)
        {
            healthImage.fillAmount = percentage;
            healthDelayImageGreen.fillAmount= percentage;
        }
        else if (currentDrinkCount != 0)
        {
            healthDelayImageGreen.fillAmount = percentage; 
        }
             
    }

    public void DrinkVolumeChange()
    {
        // A count of 1 or less, or one above maxDrinkCount, goes straight to 0 and reports empty;
        // with max 5, a count of 2 becomes 1 with target 0.2, and the next call empties it.
        if(currentDrinkCount >=2&& currentDrinkCount <= maxDrinkCount)
        {
            currentDrinkCount--;
            drinkEmpty?.Invoke(false);
        }
        else
        {
            currentDrinkCount = 0;
            drinkEmpty?.Invoke(true);
        }
        drinkChangeTargetAmount = (float)currentDrinkCount / maxDrinkCount;

        

    }
}
