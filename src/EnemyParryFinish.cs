/*
 * Marks the Enemy as attacking during a parry state. Exit clears the hurt, heavy attack and attack
 * flags and turns its box collider back on.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyParryFinish : StateMachineBehaviour
{
    private Enemy _bossController;
    private Data _data;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _data = animator.GetComponent<Data>();
        _bossController = animator.GetComponent<Enemy>();
        _bossController.isAttack = true;
    }


    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController.isHurt = false;
        _bossController.isHeavyAttack = false;
        _bossController.isAttack = false;
        _bossController.boxColl.enabled = true;
    }
}
