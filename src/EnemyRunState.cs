/*
 * A running approach state. Entry sets run speed, forces the forward direction and starts the walk
 * and run animations. Every 0.3 s of engaged time it turns to the target and drops to move once
 * within 100. Losing the player or freezing does not leave the state; it only stops decisions.
 * Physics movement matches the move state but is blocked by more flags.
 */
using System;
using UnityEngine;

public class EnemyRunState : BaseState
{
    private float decisionInterval = 0.3f;  // 每0.3秒做一次决策
    private float decisionTimer;            // 决策
    private System.Random rand = new System.Random();

    public override void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;
        currentEnemy.rb.velocity = Vector2.zero;
        currentEnemy.currentSpeed = currentEnemy.runSpeed;
        currentEnemy.front = true;
        currentEnemy.back = false;
        currentEnemy.anim.SetBool("walkFront", true);
        currentEnemy.anim.SetBool("walkBack", false);
        currentEnemy.anim.SetBool("runFront", true);
        currentEnemy.anim.SetBool("runBack", false);
        decisionTimer = decisionInterval; // 进入状态时初始化决策计时器
        if (currentEnemy.isDead)
        {
            currentEnemy.anim.SetBool("isDead", true);
        }
    }

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);
        if (currentEnemy.isHurt)
        {
            currentEnemy.SwitchState(NPCstate.hurt);
            return;
        }
        // Unlike move, an enemy here stays in run with no player or while frozen. PhysicsUpdate
        // then applies no velocity because FoundPlayer or CanMove fails.
        if (!currentEnemy.FoundPlayer()) return;
        else if (currentEnemy.isFrozen) return;
        else
        {
            if (currentEnemy.target == null) return;
            float distance = Vector2.Distance(currentEnemy.transform.position, currentEnemy.target.transform.position);
            decisionTimer -= Time.deltaTime; // 每帧递减决策计时器
            if (decisionTimer <= 0) // 如果计时器到达零或低于零
            {
                decisionTimer = decisionInterval; // 重置计时器
                currentEnemy.FlipTo(currentEnemy.target);
                // 转换模式
                if (distance <= 100)
                {
                    // Example: 90 switches to move, 150 keeps running. There is no return after
                    // the switch, so the wall check still applies.
                    currentEnemy.SwitchState(NPCstate.move);
                }
                if (currentEnemy.physicsCheck.touchLeftWall)
                {
                    currentEnemy.transform.localScale = new Vector3(1, 1, 1);
                }
                else if (currentEnemy.physicsCheck.touchRightWall)
                {
                    currentEnemy.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }
    }

    public override void PhysicsUpdate()
    {
        if (currentEnemy.target == null) return;
        Vector2 t = (currentEnemy.target.transform.position - currentEnemy.transform.position).normalized;
        if ((CanMove() && currentEnemy.FoundPlayer()))
        {
            // OnEnter sets front, so the forward branch applies unless other code changes the
            // flags while in this state.
            if (currentEnemy.front && !currentEnemy.back)
                currentEnemy.rb.velocity = new Vector2(currentEnemy.currentSpeed * t.x, currentEnemy.rb.velocity.y);
            else if (!currentEnemy.front && currentEnemy.back)
                currentEnemy.rb.velocity = new Vector2(-currentEnemy.currentSpeed * t.x, currentEnemy.rb.velocity.y);
        }
    }
    public override void OnExit()
    {
    }
    bool CanMove()
    {
        // Any one of these flags stops PhysicsUpdate from setting velocity, leaving the previous
        // velocity to the physics engine.
        return !currentEnemy.isHurt && !currentEnemy.isEvade && !currentEnemy.isDead && !currentEnemy.isAttack && !currentEnemy.isHeavyAttack && !currentEnemy.isFrozen && !currentEnemy.isSpell;
    }
}
