/*
 * Plays one randomly chosen heavy attack per entry. OnEnter halts the enemy, raises isAttack and
 * isHeavyAttack, and fires one of three animator triggers. LogicUpdate then holds the enemy in
 * place until isAttack is cleared elsewhere or the ray check fails, or until a hurt or a player
 * attack calls for another state. OnExit clears every flag it set, plus isPlayerAttack.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyAttackState : BaseState
{
    override public void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;
        // 停止移动
        currentEnemy.currentSpeed = 0;
        currentEnemy.rb.velocity = Vector2.zero;

        // 挡板攻击没看到就出来攻击导致挡板失效
        // 所以先停止
        currentEnemy.isAttack = true;
        currentEnemy.anim.SetBool("isAttack", currentEnemy.isAttack);
        
        // isAttack is raised before this early return, so even without a target the state has an
        // attack flag for LogicUpdate to wait on.
        if (currentEnemy.target == null || currentEnemy.isDead || currentEnemy.isEvade)
        {
            return;
        }

        float targetDistance = Vector2.Distance(currentEnemy.transform.position, currentEnemy.target.transform.position);
        Vector2 playerDir = (currentEnemy.target.transform.position - currentEnemy.transform.position).normalized;

        // With a heavy attack active, OnTakeDamage and BeKnockOut ignore hits until OnExit clears
        // the flag.
        currentEnemy.isHeavyAttack = true;

        // Next(1, 4) excludes 4, so cases 1 to 3 are equally likely and the default case never
        // runs.
        switch (rand.Next(1, 4))
        {
            case 1:
                currentEnemy.anim.SetTrigger("slash");
                currentEnemy.StartCoroutine(WaitChangeColl());
                currentEnemy.multiAttackEffect?.Invoke(1, 4);
                break;
            case 2:
                currentEnemy.anim.SetTrigger("stand");
                currentEnemy.multiAttackEffect?.Invoke(1, 4);
                currentEnemy.StartCoroutine(WaitChangeColl());
                break;
            case 3:
                currentEnemy.anim.SetTrigger("jab");
                currentEnemy.multiAttackEffect?.Invoke(1, 4);
                break;
            default:
                break;
        }
    }

    System.Random rand = new System.Random();

    /// <summary>
    /// Shifts the collider after 0.3 s of real time, which Time.timeScale does not slow.
    /// </summary>
    IEnumerator WaitChangeColl()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        currentEnemy.boxColl.offset = new Vector2(-1, 35);
    }

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);

        // Velocity is zeroed every frame, so no force can move the enemy during the attack.
        currentEnemy.rb.velocity = Vector2.zero;
        
        if (!currentEnemy.isAttack || !currentEnemy.FoundPlayer())
        {
            currentEnemy.SwitchState(NPCstate.idle);
        }
        else if (currentEnemy.isHurt)
        {
            currentEnemy.SwitchState(NPCstate.hurt);
        }
        else if (currentEnemy.isPlayerAttack && !currentEnemy.isHeavyAttack)
        {
            currentEnemy.SwitchState(NPCstate.evade);
        }
    }

    public override void PhysicsUpdate()
    {
    }

    public override void OnExit()
    {
        currentEnemy.anim.SetBool("isAttack", false);
        currentEnemy.isAttack = false;
        currentEnemy.isHeavyAttack = false;
        currentEnemy.isPlayerAttack = false;
    }
}
