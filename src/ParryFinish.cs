/*
 * Handles the player's parry state; entering marks an attack and closes the combo windows. From 70
 * percent of the clip, or on death, hurt or evade, the parry ends when an interrupt occurs or at
 * 95 percent, which resets the combo and the first-combo confirmation. Leaving the ground counts
 * as one of those interrupts. Before that point it checks, in order, for a confirmed next combo, a
 * confirmed first combo, or a confirmed normal combo. Exit reopens the combo flags and turns off
 * the ForceManager's consistent force.
 */
using UnityEngine;

[RequireComponent(typeof(Data), typeof(Character))]
public class ParryFinish : StateMachineBehaviour
{
    private Character _character;
    private ForceManager forceManager;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        forceManager = animator.GetComponent<ForceManager>();
        _character.isAttack = true;
        _character.canCombo = false;
        _character.canNormalAttackCombo = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float currentTime = stateInfo.normalizedTime % 1f;
        if (currentTime >= 0.7f || _character.isDead || _character.isHurt || _character.isEvade)
        {
            if (currentTime >= 0.95f || _character.isHurt || _character.isSpell || _character.isEvade || _character.isDead || !_character.physicsCheck.isGround || _character.inputDirection.x != 0)
            { //转到不可interrupt的状态机
                _character.normalAttackCombo = 1;
                _character.comfirmFirstCombo = false;
                _character.isAttack = false;
                _character.reading.Invoke(99, 4);
            }
        }
        else
        {
            if (_character.comfirmNextCombo)
            {
                // The trigger is set on every update while confirmed, so it stays armed until the
                // animator consumes it; types outside 1 to 3 fire nothing.
                switch (_character.secondComboType)
                {
                    case 1:
                        animator.SetTrigger("slashGuard2");
                        break;
                    case 2:
                        animator.SetTrigger("standGuard2");
                        break;
                    case 3:
                        animator.SetTrigger("jabGuard2");
                        break;
                }
            }
            else
            {
                if (_character.comfirmFirstCombo)
                {
                    _character.normalAttackCombo = 3;
                }
                else
                {
                    if (_character.comfirmNormalAttackCombo)
                    {
                        _character.isAttack = false;
                        _character.isLightAttack = false;
                    }
                }
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.isHurt = false;
        _character.isHeavyAttack = false;
        _character.canNextCombo = true;
        _character.canCombo = true;
        // Only the consistent-force flag is cleared here, unlike the attack states that call
        // StopForce.
        forceManager.isConsistentForce = false;
        _character.canNormalAttackCombo = true;

    }
}
