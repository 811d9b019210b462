/*
 * Spawns one of three blade projectile prefabs at bladePoint and activates it. Each spawn gets
 * this object's movementSpeed and duration, with localScale.x passed as its facing. ProduceBladeQi
 * picks the prefab by index 1 to 3, and any other index spawns nothing.
 */
using UnityEngine;


public class EffectManager : MonoBehaviour
{
    public BladeQi blade1;
    public BladeQi blade2;

    public BladeQi blade3;

    public Transform bladePoint;
    private Vector2 targetPosition;

    [Header("移动参数")]
    public float movementSpeed = 60;
    public float duration = 5;

    public void ProduceBladeQi(int index)
    {
        switch (index)
        {
            case 1:
                ProduceNewBladeQi_1();
                break;
            case 2:
                ProduceNewBladeQi_2();
                break;
            case 3:
                ProduceNewBladeQi_3();
                break;
                    
            default:
                break;
        }
    }


    public void ProduceNewBladeQi_1()
    {
        // SetActive(true) makes the clone active even if the prefab is stored inactive. Speed and
        // duration are set before the clone's Start runs, and Start uses duration as the lifetime.
        BladeQi newBlade = Instantiate(blade1, bladePoint.position, Quaternion.identity);

        newBlade.gameObject.SetActive(true);
        newBlade.SetSpeedAndDuration(movementSpeed, duration);
        newBlade.SetDirection(transform.localScale.x);
    }
    public void ProduceNewBladeQi_2()
    {
        BladeQi newBlade = Instantiate(blade2, bladePoint.position, Quaternion.identity);

        newBlade.gameObject.SetActive(true);
        newBlade.SetSpeedAndDuration(movementSpeed, duration);
        newBlade.SetDirection(transform.localScale.x);
    }
    
    public void ProduceNewBladeQi_3()
    {
        BladeQi newBlade = Instantiate(blade3, bladePoint.position, Quaternion.identity);

        newBlade.gameObject.SetActive(true);
        newBlade.SetSpeedAndDuration(movementSpeed, duration);
        newBlade.SetDirection(transform.localScale.x);
    }
}
