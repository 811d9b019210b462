/*
 * Sits on a character's child trigger and plays a parry sound when an attacking opponent's
 * collider enters it. Each contact runs both branches. The player branch acts only when this
 * object's parent is tagged Player and the collider belongs to an Enemy whose isAttack is set. The
 * enemy branch acts only when the parent is tagged Enemy and the collider belongs to an attacking
 * Character.
 */
using UnityEngine;

/// <summary>
/// 处理招架（Parry）检测与触发音频功能
/// </summary>
public class Parry : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Player的Parry逻辑
        PlayerParry(other);

        // Boss的Parry逻辑
        EnemyParry(other);
    }

    /// <summary>
    /// 专门处理Player对敌人Boss的招架逻辑
    /// </summary>
    private void PlayerParry(Collider2D other)
    {
        // 父物体为空
        if (transform.parent == null) { return; }

        // 1、排除自身的被招架、其他boss或怪，避免招架子物体
        bool isParryObject = other.CompareTag("parry");
        bool isEnemy = other.CompareTag("Enemy");
        bool isSolidStone = other.CompareTag("solidStone");
        // Colliders tagged Enemy themselves are skipped. So only other colliders whose own object
        // or an ancestor holds an Enemy, found by GetComponentInParent, can reach the sound.
        if (isParryObject || isEnemy || isSolidStone) { return; }

        // 2、获取招架目标的BossController组件
        Enemy otherController = other.GetComponentInParent<Enemy>();
        if (otherController == null) { return; }

        // 3、仅玩家角色检测时自身子物体进行招架动作
        bool isCurSelfPlayer = transform.parent.CompareTag("Player");
        if (otherController.isAttack && isCurSelfPlayer)
        {
            // 获取玩家音频组件并播放招架音效
            PlayerAudio playerAudio = transform.parent.GetComponent<PlayerAudio>();
            if (playerAudio != null)
            {
                playerAudio.PlayParryAudio();
            }
        }
    }

    /// <summary>
    /// 专门处理Boss对Player的招架逻辑
    /// </summary>
    private void EnemyParry(Collider2D other)
    {
        // 父物体为空
        if (transform.parent == null) { return; }

        // 1、排除自身的被招架、Player，避免招架子物体
        bool isParryObject = other.CompareTag("parry");
        bool isPlayer = other.CompareTag("Player");
        // This mirrors the player branch: Player-tagged colliders are skipped, and only other
        // colliders whose object or an ancestor holds a Character count.
        if (isParryObject || isPlayer) { return; }

        // 2、获取招架目标的Player组件
        Character otherPlayer = other.GetComponentInParent<Character>();
        if (otherPlayer == null) { return; }

        // 3、仅Boss角色检测时自身子物体进行招架动作
        bool isCurSelfBoss = transform.parent.CompareTag("Enemy");
        if (otherPlayer.isAttack && isCurSelfBoss)
        {
            // 获取敌人音频组件并播放招架音效
            EnemyAudio enemyAudio = transform.parent.GetComponent<EnemyAudio>();
            if (enemyAudio != null)
            {
                enemyAudio.PlayParryAudio();
            }
        }
    }
}
