/*
 * Handles a counter-attack. On entry it halts the enemy, raises isAttack and resets leftover
 * attack triggers. It then plays one of six guard attacks, each with its own impulse and the (6,1)
 * effect. The state stays until a hurt flag sends it to hurt, or until isAttack is cleared outside
 * this class, which returns it to idle.
 */
using System;
using UnityEngine;

public class EnemyParryState : BaseState
{
    override public void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;
        Debug.Log("进入parry状态");
        // 停止移动
        currentEnemy.currentSpeed = 0;
        currentEnemy.rb.velocity = Vector2.zero;

        currentEnemy.isAttack = true;
        currentEnemy.anim.SetBool("isAttack", true);

        // front and back are unit vectors along faceDir, which comes from localScale.x; with scale
        // -1, front is (-1,0).
        Vector2 front = new Vector2(currentEnemy.faceDir, 0);
        Vector2 back = new Vector2(-currentEnemy.faceDir, 0);
        // Triggers left pending by earlier states are reset so that only the guard attack chosen
        // below fires.
        currentEnemy.anim.ResetTrigger("slash");
        currentEnemy.anim.ResetTrigger("stand");
        currentEnemy.anim.ResetTrigger("jab");
        currentEnemy.anim.ResetTrigger("normalSlash");
        currentEnemy.anim.ResetTrigger("evadeFront");
        currentEnemy.anim.ResetTrigger("evadeBack");
        // Next(0, 6) yields six equally likely cases, 0 to 5. Case 0 uses hurtForce rather than
        // appelForce for its backward hop, and case 3 applies no impulse but shifts the collider.
        switch (rand.Next(0, 6))
        {
            case 0:
                currentEnemy.anim.SetTrigger("slashGuard1");
                currentEnemy.rb.AddForce(back * currentEnemy.hurtForce, ForceMode2D.Impulse);
                currentEnemy.multiAttackEffect?.Invoke(6, 1);
                break;
            case 1:
                currentEnemy.anim.SetTrigger("standGuard1");
                currentEnemy.rb.AddForce(front * currentEnemy.appelForce, ForceMode2D.Impulse);
                currentEnemy.multiAttackEffect?.Invoke(6, 1);
                break;
            case 2:
                currentEnemy.anim.SetTrigger("jabGuard2");
                currentEnemy.rb.AddForce(front * currentEnemy.appelForce, ForceMode2D.Impulse);
                currentEnemy.multiAttackEffect?.Invoke(6, 1);
                break;
            case 3:
                currentEnemy.anim.SetTrigger("slashGuard2");
                currentEnemy.StartCoroutine(WaitChangeColl());
                currentEnemy.multiAttackEffect?.Invoke(6, 1);
                break;
            case 4:
                currentEnemy.anim.SetTrigger("standGuard2");
                currentEnemy.rb.AddForce(back * currentEnemy.appelForce, ForceMode2D.Impulse);
                currentEnemy.multiAttackEffect?.Invoke(6, 1);
                break;
            case 5:
                currentEnemy.anim.SetTrigger("jabGuard2");
                currentEnemy.rb.AddForce(back * currentEnemy.appelForce, ForceMode2D.Impulse);
                currentEnemy.multiAttackEffect?.Invoke(6, 1);
                break;
        }
    }

    System.Random rand = new System.Random();

    public override void LogicUpdate()
    {
        currentEnemy.anim.SetBool("isGround", currentEnemy.physicsCheck.isGround);
        // Hurt is checked first, so it wins when both conditions hold.
        if (currentEnemy.isHurt)
        {
            currentEnemy.SwitchState(NPCstate.hurt);
        }
        else if (!currentEnemy.isAttack)
        {
            currentEnemy.SwitchState(NPCstate.idle);
        }
    }

    System.Collections.IEnumerator WaitChangeColl()
    {
        // Applies the same collider shift as the attack state, but after only 0.1 s of real time.
        yield return new WaitForSecondsRealtime(0.1f);
        currentEnemy.boxColl.offset = new Vector2(-1, 35);
    }

    public override void PhysicsUpdate()
    {
    }

    public override void OnExit()
    {
        // isAttack is not reset here; the idle branch is taken only once it is already false.
        currentEnemy.isPlayerAttack = false;
    }
}
