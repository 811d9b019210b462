/*
 * Makes the character invulnerable for the whole dodge state and clears the perfect-dodge flag at
 * 70 percent of the clip. On exit it clears evade, perfect dodge and invulnerability.
 */
using UnityEngine;

[RequireComponent(typeof(Data), typeof(Character))]
public class DodgeFinish : StateMachineBehaviour
{
    private Data _data;
    private Character _character;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _data = animator.GetComponent<Data>();
        _character = animator.GetComponent<Character>();
        _data.invulnerable = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float currentTime = stateInfo.normalizedTime % 1f;
        // At normalized time 2.75 the remainder is 0.75, so the flag is cleared.
        if (currentTime >= 0.7f)
        {
            _character.isPerfectDodge = false;
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.isEvade = false;
        // Invulnerability ends only here, so leaving this state is what makes the character
        // hittable again.
        _data.invulnerable = false;
        _character.isPerfectDodge = false;
    }
}
