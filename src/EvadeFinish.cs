/*
 * Makes the player invulnerable through an evade state and clears isEvade at 90 percent of the
 * clip. On exit it clears evade and invulnerability and zeroes the Rigidbody2D velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Data), typeof(Character))]
public class EvadeFinish : StateMachineBehaviour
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
        if (currentTime >= 0.9f)
        {
            _character.isEvade = false;
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.isEvade = false;
        _data.invulnerable = false;
        // Zeroing velocity stops any evade movement from carrying into the next state.
        _character.rb.velocity = Vector2.zero;
    }
}
