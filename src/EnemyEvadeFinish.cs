/*
 * During an enemy evade state the Enemy counts as attacking and not hurt; exit clears the attack
 * flag.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyEvadeFinish : StateMachineBehaviour
{
    private Enemy _bossController;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController = animator.GetComponent<Enemy>();
        _bossController.isHurt = false;
        _bossController.isAttack = true;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController.isAttack = false;
    }
}
