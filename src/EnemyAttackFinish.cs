using UnityEngine;

/// <summary>
/// Holds the boss's isAttack flag during an attack state and clears the heavy flag and the applied
/// force on exit.
/// </summary>
[RequireComponent(typeof(Enemy))]
public class EnemyAttackFinish : StateMachineBehaviour
{
    private BossController _bossController;
    private ForceManager forceManager;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController = animator.GetComponent<BossController>();
        forceManager = animator.GetComponent<ForceManager>();
        // This hook reads BossController, not the Enemy named in the attribute, so both have to be
        // on the same object.
        _bossController.isAttack = true;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController.isHeavyAttack = false;
        _bossController.isAttack = false;
        forceManager.StopForce();
    }
}
