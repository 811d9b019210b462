/*
 * Animator state behaviour for the player's attack-finish state. Entering sets the Character's
 * isAttack flag. Each update reads normalized time and the Character's flags to decide when the
 * attack ends. Heavy and normal attacks take separate branches, but both end after 60 percent of
 * the clip when an interrupt or movement input occurs, or on reaching 95 percent. Leaving the
 * state resets the combo and attack flags and stops the ForceManager's force.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class AttackFinish : StateMachineBehaviour
{
    private Character _character;
    private ForceManager forceManager;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        forceManager = animator.GetComponent<ForceManager>();
        _character.isAttack = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Modulo 1 keeps only the progress within the current loop, so a normalized time of 1.7
        // reads as 0.7.
        float currentTime = stateInfo.normalizedTime % 1f;
        if (_character.isHeavyAttack)
        {
            if (currentTime >= 0.6f)
            {
                if (_character.isHurt || _character.isSpell || _character.isEvade || (_character.inputDirection.x != 0) || _character.isDead || currentTime >= 0.95f)
                { //转到不可interrupt的状态机
                    _character.normalAttackCombo = 1;
                    _character.isHeavyAttack = false;
                    _character.isAttack = false;
                    // Each ending path in this and the light attack, parry and spell states makes
                    // this same call with 99 and 4.
                    _character.reading.Invoke(99, 4);
                }
            }
            // A death ends a heavy attack even before the 0.6 point, which the branch above does
            // not cover.
            if (_character.isDead)
            {
                _character.isHeavyAttack = false;
                _character.isAttack = false;
                _character.reading.Invoke(99, 4);
            }
        }
        else
        {
            // Unlike the heavy branch, hurt, evade or death also open this check before the 0.6
            // point.
            if (currentTime >= 0.6f || _character.isHurt || _character.isEvade || _character.isDead)
            {
                if (_character.isHurt || _character.isEvade || _character.isDead || _character.inputDirection.x != 0 || currentTime >= 0.95f)
                { //转到不可interrupt的状态机
                    _character.normalAttackCombo = 1;
                    _character.isAttack = false;
                    _character.reading.Invoke(99, 4);
                }
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.normalAttackCombo = 1;
        _character.isHurt = false;
        _character.isHeavyAttack = false;
        _character.canCombo = true;
        _character.onAir = false;
        forceManager.StopForce();
    }

}
