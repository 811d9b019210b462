/*
 * The enemy's decision hub. Entry halts movement and clears locomotion flags. While a player is
 * found and the enemy is not frozen, evading, attacking or in training mode, the state makes a
 * choice every 0.6 s: it turns to the target and picks run, move or combo by distance. Being hurt
 * overrides everything.
 */
using UnityEngine;

public class EnemyIdleState : BaseState
{
    private float decisionInterval = 0.6f; //决策时间
    private float decisionTimer;
    private System.Random rand = new System.Random();
    public override void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;
        currentEnemy.currentSpeed = 0;
        currentEnemy.rb.velocity = Vector2.zero;
        //进入状态时直接所有行走动画标识为false
        currentEnemy.anim.SetBool("walkFront", false);
        currentEnemy.anim.SetBool("walkBack", false);
        currentEnemy.anim.SetBool("runFront", false);
        currentEnemy.anim.SetBool("runBack", false);
        decisionTimer = decisionInterval; // 进入状态时初始化决策计时器
    }

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);
        if (currentEnemy.isHurt)
        {
            currentEnemy.SwitchState(NPCstate.hurt);
            return;
        }
        if (currentEnemy.FoundPlayer() && !currentEnemy.isFrozen && !currentEnemy.isEvade && !currentEnemy.trainingMode)
        {
            if (currentEnemy.target == null) return;
            float distance = Vector2.Distance(currentEnemy.transform.position, currentEnemy.target.transform.position);
            // The timer counts down only while the engage conditions hold, so the first choice
            // comes 0.6 s of engaged time after entry.
            decisionTimer -= Time.deltaTime; // 每帧递减决策计时器
            if (decisionTimer <= 0 && !currentEnemy.isAttack) // 如果计时器到达零或低于零
            {
                decisionTimer = decisionInterval; // 重置计时器
                // Example: distance 130 picks run, 110 picks move, and 90 picks combo.
                currentEnemy.FlipTo(currentEnemy.target);
                // 转换模式
                if (distance >= 120)
                    currentEnemy.SwitchState(NPCstate.run); //转run状态;
                else if (distance >= 100)
                {
                    // Only the move branch returns early. After run or combo, the wall check below
                    // still runs and can override the facing FlipTo just set.
                    currentEnemy.SwitchState(NPCstate.move); //转move状态;
                    return;
                }
                else
                {
                    currentEnemy.SwitchState(NPCstate.combo); //转combo状态
                }
                if (currentEnemy.physicsCheck.touchLeftWall)
                {
                    // Touching a wall fixes scale x to 1 on the left wall or -1 on the right,
                    // whatever FlipTo chose.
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

    }

    public override void OnExit()
    {
    }
}
