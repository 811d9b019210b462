/*
 * Runs while the character drinks, recording drink progress and elapsed drink time on the
 * Character. When horizontal input changes, it cross-fades layer 4 to a walking or standing drink
 * state chosen from input and facing, keeping the same normalized time. The drink ends after 90
 * percent of the clip or after 2.2 seconds of drinkTimer. It also ends on hurt, leaving the
 * ground, spell, evade or death.
 */
using UnityEngine;

public class DrinkFinished : StateMachineBehaviour
{
    private Character _character;
    private float _lastInputX; // 上一帧的输入方向

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character = animator.GetComponent<Character>();
        // Seeding with the current input means a direction held when entering does not count as a
        // change on the first update.
        _lastInputX = _character.inputDirection.x; // 初始化时记录输入方向
        _character.isDrink = true;
    }

    private float drinkDuration = 2.2f; // 具体时间

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _character.drinkProcess = stateInfo.normalizedTime % 1f;
        float currentInputX = _character.inputDirection.x; // 当前输入方向
        // drinkTimer only grows here and is not reset in this behaviour.
        _character.drinkTimer += Time.deltaTime;
        // 检测输入方向是否变化
        if (ShouldChangeDirection(currentInputX))
        {
            if (!_character.isDrinkEmpty) // Drink Available
            {
                string targetState = GetTargetState(currentInputX);
                if (_character.drinkTimer <= 2)
                {
                    // Passing drinkProcess as the start time lets the new clip continue where the
                    // old one was. Switches stop once drinkTimer passes 2.
                    animator.CrossFade(targetState, 0.1f, 4, _character.drinkProcess);
                }

            }
            else
            {
                string targetState = GetTargetStateDrinkEmpty(currentInputX);
                if (_character.drinkTimer <= 2)
                {
                    animator.CrossFade(targetState, 0.1f, 4, _character.drinkProcess);
                }
            }
        }

        // 更新上一帧输入方向
        _lastInputX = currentInputX;

        // 结束饮用过程
        if (_character.drinkProcess >= 0.9f || _character.drinkTimer >= drinkDuration
            || _character.isHurt || !_character.physicsCheck.isGround || _character.isSpell
            || _character.isEvade || _character.isDead)
        {
            _character.isDrink = false;
            _character.isWalking = false; // 状态机关系，可能需要
        }
    }

    // 判断是否需要切换状态
    private bool ShouldChangeDirection(float currentInputX)
    {
        if (currentInputX == _lastInputX) { return false; }

        return true;
    }

    // 根据输入方向选择动画状态
    private string GetTargetState(float inputX)
    {
        // Input 1 while facing 1 walks front, input 1 while facing -1 walks back, and input 0
        // falls back to drink.
        if ((inputX > 0 && _character.faceDir == 1) || (inputX < 0 && _character.faceDir == -1))
            return "walk-front-drink";
        else if ((inputX > 0 && _character.faceDir == -1) || (inputX < 0 && _character.faceDir == 1))
            return "walk-back-drink";
        return "drink"; // 默认状态
    }

    private string GetTargetStateDrinkEmpty(float inputX)
    {
        if ((inputX > 0 && _character.faceDir == 1) || (inputX < 0 && _character.faceDir == -1))
            return "walk_front_drink_empty";
        else if ((inputX > 0 && _character.faceDir == -1) || (inputX < 0 && _character.faceDir == 1))
            return "walk_back_drink_empty";
        return "drink"; // 默认状态
    }


    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
