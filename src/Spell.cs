/*
 * Trigger handler on a child collider. When this object is tagged ding, it freezes the Data of any
 * Enemy- or Player-tagged collider that enters and ignores colliders with other tags. Every other
 * case goes to EnemySolidStone, which compares the entering Attack's damage against a threshold
 * chosen by the parent's tag.
 */
using UnityEngine;

public class Spell : MonoBehaviour
{
    Enemy bossController;

    private void Awake()
    {
        bossController = GetComponentInParent<Enemy>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.CompareTag("ding"))
        {
            if(!other.CompareTag("Enemy") && !other.CompareTag("Player"))
                return;

            other.GetComponent<Data>()?.Frozen();
        }

        EnemySolidStone(other);
    }

    private void EnemySolidStone(Collider2D other)
    {
        if (other.CompareTag("Enemy") || other.CompareTag("parry") || other.CompareTag("ding") || other.CompareTag("Player"))
            return;

        Character character = GetComponentInParent<Character>();
        Attack attack = other.GetComponent<Attack>();
        if (attack != null)
        {
            // The threshold depends on the owner: an Enemy parent breaks at 25 damage or more and
            // a Player parent at 50 or more. For example, damage 30 breaks only an enemy's.
            if (attack.Damage >= 25 && gameObject.transform.parent.gameObject.CompareTag("Enemy"))
            {
                bossController.BeReKnockOut();
                Debug.Log("打破敌人的铜头铁臂");
            }
            else if(attack.Damage >= 50 && gameObject.transform.parent.gameObject.CompareTag("Player"))
            {
                character.BeKnockOut();
                Debug.Log("打破玩家的铜头铁臂");
            }
        }
        else
        {
            Debug.LogWarning("未找到 Data 组件", other);
        }
    }
}
