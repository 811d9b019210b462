/*
 * Marks the Enemy as attacking for the duration of an attack state. On exit it clears both attack
 * flags and stops any force applied by its ForceManager.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyAttackFinish : StateMachineBehaviour
{
    private Enemy _bossController;
    private ForceManager forceManager;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController = animator.GetComponent<Enemy>();
        forceManager = animator.GetComponent<ForceManager>();
        _bossController.isAttack = true;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController.isHeavyAttack = false;
        _bossController.isAttack = false;
        forceManager.StopForce();
    }
}
