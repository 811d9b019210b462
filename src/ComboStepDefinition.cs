using UnityEngine;

/// <summary>
/// 连招步骤定义（ScriptableObject）
/// 在 Inspector 里配置每一个步骤：用哪个动画状态、设哪些标志位、触发哪些特效
/// </summary>
[CreateAssetMenu(fileName = "NewComboStep", menuName = "Combat/Combo Step Definition")]
public class ComboStepDefinition : ScriptableObject
{
 [Tooltip("唯一编号，用于调试")]
 public int stepId;

 [Tooltip("Animator 里对应的 State 名称")]
 public string animStateName;

 [Tooltip("Animator 里对应的 Trigger 名称")]
 public string animTriggerName;

 [Header("状态标志")]
 public bool isAttack;
 public bool isHeavyAttack;   
 public bool isSpell;       
 public bool isEvade;         

 [Header("特效 & 音效")]
 public bool playAppelAudio;
 public bool playDodgeAudio;

 /// <summary>
 /// 执行该步骤：设置标志位、触发动画、播放特效
 /// </summary>
 public void Execute(Enemy enemy, Vector2 playerDir)
 {
     // 标志位
     enemy.isAttack = isAttack;
     // Every flag is overwritten, so a step with all flags off also clears flags left by the
     // previous step.
     enemy.isHeavyAttack = isHeavyAttack;
     enemy.isSpell = isSpell;
     enemy.isEvade = isEvade;

     // Animator
     enemy.anim.SetTrigger(animTriggerName);
     enemy.anim.SetBool("isAttack", isAttack);
     enemy.anim.SetBool("isSpell", isSpell);
     enemy.anim.SetBool("isEvade", isEvade);

     // 音效
     if (playAppelAudio)
         enemy.enemyAudio.PlayAppelAudio();
     if (playDodgeAudio)
         enemy.enemyAudio.PlayDodgeAudio();

 }

 /// <summary>
 /// 该步骤是否执行完毕（检查动画是否播完）
 /// </summary>
 public bool IsFinished(Enemy enemy)
 {
     // Not while its trigger still waits; then finished when the animator has left this step's
     // state or has played it through once; normalizedTime reaches 1 at the end of the first loop.
     var info = enemy.anim.GetCurrentAnimatorStateInfo(0);
     return !enemy.anim.GetBool(animTriggerName) && (!info.IsName(animStateName) || info.normalizedTime >= 1f);
 }

 /// <summary>
 /// 清理该步骤残留的状态
 /// </summary>
 public void CleanUp(Enemy enemy)
 {
     // Clears only the Enemy fields; the animator bools set in Execute stay as they are.
     enemy.isAttack = false;
     enemy.isHeavyAttack = false;
     enemy.isSpell = false;
     enemy.isEvade = false;
 }
}
