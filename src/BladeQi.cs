/*
 * Moves a spawned projectile along its facing each frame and destroys it after its lifetime;
 * SetSpeedAndDuration must run before Start, because Start reads duration.
 */
using UnityEngine;


public class BladeQi : MonoBehaviour
{
    [Header("移动参数")]
    private float movementSpeed;

    private float duration;

    public void SetSpeedAndDuration(float speed, float time)
    {
        movementSpeed = speed;
        duration = time;
    }

    public void SetDirection(float faceDir)
    {
        this.faceDir.x = faceDir;
        transform.localScale = new Vector3(faceDir * -1, 3, 3);
    }

    private void Start()
    {
        Destroy(gameObject, duration);
    }


    Vector3 faceDir = new Vector3(1, 0, 0);

    void Update()
    {
        transform.Translate(faceDir * movementSpeed * Time.deltaTime);
    }
}
