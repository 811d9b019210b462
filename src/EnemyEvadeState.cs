/*
 * A dodge state for the enemy. An enemy that is already hurt is handed straight to idle. Otherwise
 * the state stops it, clears locomotion and attack animator flags, sets isEvade, starts the evade
 * animation and grants invulnerability. It leaves for hurt when isHurt turns on, or for idle,
 * facing the target, once isEvade is cleared outside this state.
 */
using System;
using UnityEngine;
public class EnemyEvadeState : BaseState
{
    private System.Random rand = new System.Random();
    public override void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;

        if (currentEnemy.isHurt)
        {
            currentEnemy.SwitchState(NPCstate.idle);
            return;
        }
        currentEnemy.isEvade = true;
        //敌人立即停止
        currentEnemy.currentSpeed = 0;
        currentEnemy.rb.velocity = Vector2.zero;
        //enterState直接关闭所有动画
        currentEnemy.anim.SetBool("walkFront", false);
        currentEnemy.anim.SetBool("walkBack", false);
        currentEnemy.anim.SetBool("runFront", false);
        currentEnemy.anim.SetBool("runBack", false);
        currentEnemy.anim.SetBool("isAttack", false);
        // With no target the enemy stays flagged as evading but gets no evade animation and no
        // invulnerability.
        if (currentEnemy.target == null || currentEnemy.isHurt)
            return;

        currentEnemy.anim.SetBool("isEvade", true);

        //触发无敌帧
        currentEnemy.data.invulnerableCounter = currentEnemy.data.invulnerableDuration;
        currentEnemy.data.invulnerable = true;
    }

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);
        if (currentEnemy.isHurt)
        {
            currentEnemy.SwitchState(NPCstate.hurt);
            return;
        }
        // This class clears isEvade only in OnExit, so the exit to idle waits for other code to
        // clear it.
        if (!currentEnemy.isEvade)
        {
            currentEnemy.anim.SetBool("isEvade", false);
            currentEnemy.FlipTo(currentEnemy.target);
            currentEnemy.SwitchState(NPCstate.idle);
        }
    }

    public override void PhysicsUpdate()
    {
    }

    public override void OnExit()
    {
        currentEnemy.rb.velocity = Vector2.zero;
        currentEnemy.isEvade = false;
        currentEnemy.anim.SetBool("isEvade", false);
        currentEnemy.isPlayerAttack = false;
    }
}
