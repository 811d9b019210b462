/*
 * Copies the enemy's ground, walking, hurt, death, attack, spell and frozen flags into animator
 * bools every frame. Any SetBool a state makes on these same parameters lasts only until the next
 * Update.
 */
using UnityEngine;

public class EnemyAnimation : MonoBehaviour
{
    Animator anim;
    Enemy bossController;

    void Awake()
    {
        anim = GetComponent<Animator>();
        bossController = GetComponent<Enemy>();
    }

    void Update()
    {
        SetEnemyAnimation();
    }

    private void SetEnemyAnimation()
    {
        // 动画参数设置
        anim.SetBool("isGround", bossController.physicsCheck.isGround);
        anim.SetBool("walkFront", bossController.front);
        anim.SetBool("walkBack", bossController.back);
        anim.SetBool("isHurt", bossController.isHurt);
        anim.SetBool("isDead", bossController.isDead);
        anim.SetBool("isAttack", bossController.isAttack);
        anim.SetBool("isSpell", bossController.isSpell);
        anim.SetBool("isFrozen", bossController.isFrozen);
    }
}
