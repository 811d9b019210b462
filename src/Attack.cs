/*
 * A hitbox component that lives on a child of an actor whose Data sits in a parent, and decides
 * what a trigger contact means from tags. A parry collider hands the parry to the defender's Data.
 * A solidStone collider plays the knock-out sound of the opposite side. A Player/Enemy contact
 * across sides applies damage through Data.TakeDamage and plays hurt audio. The component's
 * enabled flag is also tied to the owner's isFrozen state.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public int Damage;
    Data myData;
    Attack attack;
    GameObject parentGameObject;
    void Awake()
    {
        myData = GetComponentInParent<Data>();
        attack = GetComponent<Attack>();
        // Needs a parent transform. The parent's tag, "Player" or "Enemy", decides which side this
        // hitbox fights for.
        parentGameObject = transform.parent.gameObject;
    }

    void OnEnable()
    {
        // If the owner is frozen when this hitbox is switched on, it switches itself straight back
        // off.
        if (myData.isFrozen)
        {
            Debug.Log("boss取消攻击镜头震动");
            attack.enabled = false;
        }
    }

    void OnDisable()
    {
        // Not while frozen, or the freeze's own disable would be undone at once.
        if (!myData.isFrozen) attack.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("parry"))
        {
            // The lookup goes upward from the parry collider, so the parry is credited to the
            // defender who owns it and not to this attacker.
            Data data = other.GetComponentInParent<Data>();
            if (data != null)
            {
                data.Parry();
            }
        }
        else if (other.CompareTag("solidStone"))
        {
            if (parentGameObject.CompareTag("Player"))
            {
                var knockOutAudio = other.GetComponentInParent<EnemyAudio>();
                // The null-conditional lets a stone with no EnemyAudio above it pass silently. The
                // enemy branch below has no such check.
                knockOutAudio?.PlayKnockOutAudio();
            }
            else if (parentGameObject.CompareTag("Enemy"))
            {
                other.GetComponentInParent<PlayerAudio>().PlayKnockOutAudio();
            }
        }
        else if ((other.CompareTag("Enemy") && parentGameObject.CompareTag("Player")) || (parentGameObject.CompareTag("Enemy") && other.CompareTag("Player")))
        {
            // Data is read on the struck collider itself rather than its parents, so only a
            // collider carrying Data takes damage.
            Data data = other.GetComponent<Data>();
            if (data != null)
            {
                data.TakeDamage(this);
            }

            var enemyAudio = other.GetComponentInParent<EnemyAudio>();
            // The animation component is taken from this hitbox's owner, so a connecting downKick
            // hitbox moves its own actor on to the second down-kick step.
            var playerAnim = myData.GetComponent<PlayerAnimation>();

            enemyAudio?.PlayHurtAudio();
            if (CompareTag("downKick"))
                playerAnim?.DownKick_2();
        }
    }
}
