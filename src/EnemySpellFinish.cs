/*
 * When an enemy spell state ends, clears the Enemy's spell flag and turns its box collider back
 * on; entering only caches the Enemy.
 */
using UnityEngine;

public class EnemySpellFinish : StateMachineBehaviour
{
    private Enemy _bossController;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController = animator.GetComponent<Enemy>();

    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _bossController.isSpell = false;
        _bossController.boxColl.enabled = true;
    }
}
