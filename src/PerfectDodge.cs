/*
 * Calls PerfectDodge on the parent Data whenever a trigger enters that is not tagged solidStone,
 * parry or Enemy.
 */
using UnityEngine;

/// <summary>
/// 完美闪避
/// </summary>
public class PerfectDodge : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // 值为true时表示排除这几类触发器
        if (other.CompareTag("solidStone") || other.CompareTag("parry") || other.CompareTag("Enemy"))
        {
            return;
        }

        gameObject.GetComponentInParent<Data>().PerfectDodge();
    }
}
