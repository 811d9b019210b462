/*
 * Marks the character as casting and not drinking during a spell state, and clears the cast flag
 * past 95 percent or on hurt. On exit it calls SolidStone.EndChange, turns the box collider back
 * on and invokes reading with 99 and 4.
 */
using UnityEngine;

public class SpellFinish : StateMachineBehaviour
{
    private Character _character;
    private SolidStone _solidStone;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        _solidStone = animator.GetComponent<SolidStone>();
        _character.isSpell = true;
        _character.isDrink = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Uses strictly greater than 0.95, unlike the at-least checks in the other states.
        if (stateInfo.normalizedTime % 1f > 0.95f || _character.isHurt)
        {
            _character.isSpell = false;
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.isSpell = false;
        _solidStone.EndChange();
        _character.boxColl.enabled = true;
        _character.reading.Invoke(99, 4);
    }
}
