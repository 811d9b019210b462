/*
 * While isFlourishFront is set, pushes the character forward at 10 units per second in its facing
 * direction on each update, keeping vertical velocity.
 */
using UnityEngine;

public class FlourishFrontFinished : StateMachineBehaviour
{
    private Character _character;
    private Rigidbody2D _rb;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        _rb = animator.GetComponent<Rigidbody2D>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_character.isFlourishFront)
        {
            // faceDir 1 gives an x velocity of 10 and faceDir -1 gives -10; y is kept so gravity
            // still acts.
            _rb.velocity = new Vector2(10 * _character.faceDir, _rb.velocity.y);
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
