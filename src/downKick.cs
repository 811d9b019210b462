/*
 * Keeps the character's onAir flag set during the down kick state. After 60 percent of the clip it
 * clears the flag once movement input occurs or 95 percent is reached. Hurt, evade or death clear
 * it at once. Exit also clears it.
 */
using UnityEngine;

public class downKick : StateMachineBehaviour
{
    private Character _character;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        _character.onAir = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // At normalized time 0.7, with no input and no interrupt, onAir stays set until 0.95.
        float currentTime = stateInfo.normalizedTime % 1f;
        if (currentTime >= 0.6f || _character.isHurt || _character.isEvade || _character.isDead)
        {
            if (_character.isHurt || _character.isEvade || _character.isDead || (_character.inputDirection.x != 0) || currentTime >= 0.95f)
            { //转到不可interrupt的状态机
                _character.onAir = false;
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.onAir = false;
    }
}
