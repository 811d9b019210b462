/*
 * Drives the player's hurt flags during damage animation states from normalized time. A knockOut
 * state holds isHurt and canCombo on until 95 percent. A light hit clears isHurt at 90 percent. A
 * heavy hit clears after 70 percent once an interrupt occurs, or at 95 percent. Exit clears all
 * three hurt flags.
 */
using UnityEngine;

[RequireComponent(typeof(Data), typeof(Character))]
public class DamageFinish : StateMachineBehaviour
{
    private Character _character;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        _character = animator.GetComponent<Character>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float currentTime = stateInfo.normalizedTime % 1f;
        if (stateInfo.IsName("knockOut"))
        {
            // These are set every frame, so they stay on even if other code clears them during the
            // state.
            _character.isHurt = true;
            _character.canCombo = true;
            if (currentTime >= 0.95f)
            {
                _character.isHurt = false;
                _character.isKnockOut = false;
            }

        }
        // Heavy hits are excluded here so they stay hurt until their own rule below releases them.
        if (currentTime >= 0.9f && !_character.isHeavyHurt && !stateInfo.IsName("knockOut"))
        {
            _character.isHurt = false;
        }
        if (_character.isHeavyHurt)
        {
            if (currentTime >= 0.7f)
            {
                if (_character.isSpell || _character.isEvade || _character.inputDirection.x != 0 || _character.isDead || currentTime >= 0.95f)
                {//转到不可interrupt的状态机
                    _character.isHurt = false;
                    _character.isHeavyHurt = false;
                }
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.isHurt = false;
        _character.isKnockOut = false;
        _character.isHeavyHurt = false;
    }
}
