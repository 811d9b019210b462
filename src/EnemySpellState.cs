/*
 * Casts a stone spell: entry halts the enemy, raises isSpell and fires the spell trigger. The
 * enemy is then held still until isSpell is cleared outside this class, and the state returns to
 * idle.
 */
using UnityEngine;

public class EnemySpellState : BaseState
{
    override public void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;
        // 停止移动
        currentEnemy.currentSpeed = 0;
        currentEnemy.rb.velocity = Vector2.zero;

        currentEnemy.isSpell = true;
        currentEnemy.anim.SetBool("isSpell", true);
        currentEnemy.anim.SetTrigger("solidStone");
    }

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);
        // There is no hurt check here. A hit clears isSpell through Enemy.Update when not frozen,
        // which sends this state to idle.
        if (!currentEnemy.isSpell)
        {
            currentEnemy.SwitchState(NPCstate.idle);
            return;
        }
        currentEnemy.rb.velocity = Vector2.zero;
    }

    public override void PhysicsUpdate()
    {
    }

    public override void OnExit()
    {
    }
}
