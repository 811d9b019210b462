/*
 * On each enable, raises the heavy-attack camera shake unless the parent Data is frozen. When
 * frozen it disables itself instead, and OnDisable re-enables it only when not frozen.
 */
using UnityEngine;

public class StrongAttack : MonoBehaviour
{
    [Header("事件监听")]
    public VoidEvent cameraShakeEvent;

    private Data myData;
    private StrongAttack strongAttack;

    private void Awake()
    {
        myData = GetComponentInParent<Data>();
        strongAttack = GetComponent<StrongAttack>();
    }

    void OnEnable()
    {
        // The shake is raised on every enable unless the owner is frozen.
        if (!myData.isFrozen) cameraShakeEvent.HeavyAttackRaisedEvent();

        if (myData.isFrozen)
        {
            Debug.Log("boss取消攻击镜头震动");
            strongAttack.enabled = false;
        }

    }

    private void OnDisable()
    {
        if (!myData.isFrozen) strongAttack.enabled = true;
    }
}
