/*
 * A walking state that holds the enemy at mid range. Entry sets walk speed and starts the walk
 * animation for whichever of front or back earlier states left set. Every 0.3 s of engaged time it
 * turns to the target and chooses by distance: back away, go idle, step forward or switch to run.
 * PhysicsUpdate drives horizontal velocity toward or away from the target on every physics step
 * and keeps vertical velocity. Losing the player or freezing returns to idle, and being hurt goes
 * to hurt.
 */
using System;
using UnityEngine;

public class EnemyMoveState : BaseState
{
    private float decisionInterval = 0.3f;  // 每0.3秒做一次决策
    private float decisionTimer;            // 决策
    private System.Random rand = new System.Random();

    public override void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;
        currentEnemy.rb.velocity = Vector2.zero;
        // Run sets runSpeed instead, and this state keeps the value until exit.
        currentEnemy.currentSpeed = currentEnemy.walkSpeed;
        //由提取的坐标模式来左右移动
        if (currentEnemy.front && !currentEnemy.back)
        {
            // If front and back are both true or both false, neither branch runs. The animator
            // flags keep their old values and PhysicsUpdate sets no velocity until a decision
            // picks a direction.
            currentEnemy.front = true;
            currentEnemy.back = false;
            currentEnemy.anim.SetBool("walkFront", true);
            currentEnemy.anim.SetBool("walkBack", false);
            currentEnemy.anim.SetBool("runFront", false);
            currentEnemy.anim.SetBool("runBack", false);
        }
        else if (!currentEnemy.front && currentEnemy.back)
        {
            currentEnemy.front = false;
            currentEnemy.back = true;
            currentEnemy.anim.SetBool("walkBack", true);
            currentEnemy.anim.SetBool("walkFront", false);
            currentEnemy.anim.SetBool("runFront", false);
            currentEnemy.anim.SetBool("runBack", false);
        }
        decisionTimer = decisionInterval; // 进入状态时初始化决策计时器
        if (currentEnemy.isDead)
        {
            currentEnemy.isDead = true;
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

        // This check runs every frame, not on the decision timer, so losing sight or freezing
        // leaves at once.
        if (!currentEnemy.FoundPlayer() || currentEnemy.isFrozen)
        {
            currentEnemy.SwitchState(NPCstate.idle);
        }
        else
        {
            // While casting, decisions pause and the timer does not count down.
            if (currentEnemy.target == null || currentEnemy.isSpell)
                return;
            float distance = Vector2.Distance(currentEnemy.transform.position, currentEnemy.target.transform.position);
            decisionTimer -= Time.deltaTime; // 每帧递减决策计时器
            if (decisionTimer <= 0) // 如果计时器到达零或低于零
            {
                decisionTimer = decisionInterval; // 重置计时器
                currentEnemy.FlipTo(currentEnemy.target);
                // 转换模式
                if (distance <= 50)
                {
                    // Example: 40 walks backward, 70 goes idle, 90 walks forward and 130 runs.
                    // Idle sends the enemy here at 100 to 120, and run sends it here at 100 or
                    // less.
                    currentEnemy.front = false;
                    currentEnemy.back = true;
                    currentEnemy.anim.SetBool("walkBack", true);
                    currentEnemy.anim.SetBool("walkFront", false);
                    currentEnemy.anim.SetBool("runFront", false);
                    currentEnemy.anim.SetBool("runBack", false);
                }
                else if (distance <= 80)
                {
                    currentEnemy.SwitchState(NPCstate.idle);
                }
                else if (distance <= 100)
                {
                    currentEnemy.front = true;
                    currentEnemy.back = false;
                    currentEnemy.anim.SetBool("walkFront", true);
                    currentEnemy.anim.SetBool("walkBack", false);
                    currentEnemy.anim.SetBool("runFront", false);
                    currentEnemy.anim.SetBool("runBack", false);
                }
                else
                {
                    currentEnemy.SwitchState(NPCstate.run);
                }
                // Wall contact overrides FlipTo so the enemy faces away from the wall it touches.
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
        // Speed is scaled by the x part of the normalized direction. Example: an offset of (3, 4)
        // gives t.x 0.6, so the enemy moves at 60% of currentSpeed horizontally; a target on the
        // left gives a negative t.x.
        Vector2 t = (currentEnemy.target.transform.position - currentEnemy.transform.position).normalized;
        if (CanMove() && currentEnemy.FoundPlayer())
        {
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
        // Blocks movement on fewer flags than run's check does: evading, heavy attack and casting
        // are not tested here.
        return !currentEnemy.isHurt && !currentEnemy.isDead && !currentEnemy.isAttack && !currentEnemy.isFrozen;
    }
}
