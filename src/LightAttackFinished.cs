/*
 * Handles the player's light attack state. Entering counts one more normal combo step and closes
 * the combo window. After 60 percent of the clip, or on death, hurt or evade, movement input, a
 * spell or reaching 95 percent ends the attack and resets the combo to 1. Before that point, a
 * confirmed first combo fires a guard trigger chosen by firstComboType and sets the combo to 3.
 * Exit calls FlipTo, reopens the combo flags and stops the ForceManager's force.
 */
using UnityEngine;

public class LightAttackFinished : StateMachineBehaviour
{
    private Character _character;
    private ForceManager forceManager;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        forceManager = animator.GetComponent<ForceManager>();
        _character.canNormalAttackCombo = false;
        _character.comfirmNormalAttackCombo = false;
        // The count goes up on each entry, so re-entering the state advances it, for example from
        // 1 to 2.
        _character.normalAttackCombo++;

    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float currentTime = stateInfo.normalizedTime % 1f;
        if (currentTime >= 0.6f || _character.isDead || _character.isHurt || _character.isEvade)
        {
            if (_character.inputDirection.x != 0 || _character.isHurt || _character.isSpell || _character.isEvade || _character.isDead || currentTime >= 0.95f)
            { //转到不可interrupt的状态机
                _character.isAttack = false;
                _character.isLightAttack = false;
                _character.canNormalAttackCombo = true;
                _character.normalAttackCombo = 1;
                _character.reading.Invoke(99, 4);
            }
        }
        else
        {
            if (_character.comfirmFirstCombo)
            {
                _character.isAttack = true;
                _character.isLightAttack = false;
                _character.canNormalAttackCombo = true;
                _character.normalAttackCombo = 3;
                // Types outside 1 to 3 set the combo flags but fire no trigger.
                switch (_character.firstComboType)
                {
                    case 1:
                        animator.SetTrigger("slashGuard1");
                        break;
                    case 2:
                        animator.SetTrigger("standGuard1");
                        break;
                    case 3:
                        animator.SetTrigger("jabGuard2");
                        break;
                }
            }
        }

    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.FlipTo();
        _character.canCombo = true;
        _character.canNormalAttackCombo = true;
        forceManager.StopForce();
        _character.comfirmNormalAttackCombo = false;
    }
}
