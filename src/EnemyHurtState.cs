/*
 * Keeps the enemy in a hurt state until isHurt is cleared elsewhere, then returns it to idle. On
 * entry it stops the body. An enemy mid heavy-attack keeps its flags. Any other enemy is marked
 * hurt, has its action flags and queued animator triggers cleared, and plays death if dead.
 */
using UnityEngine;


public class EnemyHurtState : BaseState
{
    private float waitHurtTimer;
    private float waitHurtInterval = 2f;
    public override void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;

        currentEnemy.rb.velocity = Vector2.zero;
        // During a heavy attack the entry returns here, so isHurt is not set and, if nothing else
        // set it, the first update sends the enemy to idle.
        if (currentEnemy.isHeavyAttack)
            return;
        currentEnemy.isHurt = true;
        currentEnemy.isAttack = false;
        currentEnemy.isEvade = false;
        currentEnemy.isSpell = false;
        currentEnemy.anim.SetBool("isAttack", false);
        // Clearing pending triggers stops an attack or evade queued before the hit from firing
        // once the hurt animation ends.
        currentEnemy.anim.ResetTrigger("slash");
        currentEnemy.anim.ResetTrigger("stand");
        currentEnemy.anim.ResetTrigger("jab");
        currentEnemy.anim.ResetTrigger("normalSlash");
        currentEnemy.anim.ResetTrigger("evadeFront");
        currentEnemy.anim.ResetTrigger("evadeBack");
        if (currentEnemy.isDead)
        {
            currentEnemy.anim.SetTrigger("death");
        }
    }

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);

        waitHurtTimer -= Time.deltaTime;
        if (currentEnemy.isHurt==false)
        {
            waitHurtTimer = waitHurtInterval;
            currentEnemy.SwitchState(NPCstate.idle);
            return;
        }
    }

    public override void PhysicsUpdate()
    {
        
    }

    public override void OnExit()
    {
        currentEnemy.isHurt = false;
    }
}
