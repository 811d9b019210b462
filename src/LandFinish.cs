/*
 * Holds the character's Rigidbody2D velocity at zero on every update of the landing state,
 * stopping both horizontal and vertical motion.
 */
using UnityEngine;

public class LandFinish : StateMachineBehaviour
{
    private Character _character;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.rb.velocity = Vector2.zero;
    }
}
