/*
 * Keeps the Enemy's isHurt flag set from entering a hurt state until leaving it.
 */
using UnityEngine;

public class EnemyHurtFinish : StateMachineBehaviour
{
    private Enemy _bossController;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController = animator.GetComponent<Enemy>();
        _bossController.isHurt = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController.isHurt = false;
    }
}
