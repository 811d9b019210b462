/*
 * Runs a multi-step combo for a WuKong2 enemy. OnEnter picks a step list by distance to the target
 * and starts ExecuteCombo on the enemy, which fires each numbered step. Before the next step, it
 * waits until every action flag is false again. The step code raises the flags and code outside
 * this class clears them, so a step lasts as long as they stay raised. LogicUpdate leaves the
 * state on loss of target, hurt or freeze, and OnExit stops the coroutine and resets flags and
 * walking bools.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyComboState : BaseState
{
    private int[] combo; // 当前连招序列
    private int currentStep; // 当前步骤索引
    private Coroutine comboCoroutine;
    private bool isComboInterrupted; // 添加打断标志
    private Vector2 playerDir;
    private System.Random rand = new System.Random();

    public override void OnEnter(Enemy enemy)
    {
        currentEnemy = enemy;

        WuKong2 wuKong2 = currentEnemy as WuKong2;
        // Only WuKong2 provides SkillIndex; for any other enemy, entry starts no combo.
        if (wuKong2 == null || currentEnemy.isDead)
        {
            return;
        }

        float targetDistance =
            Vector2.Distance(currentEnemy.transform.position, currentEnemy.target.transform.position);
        // The distance band picks a skill index, with upper bounds exclusive: 80 or more gives 0
        // to 2, 50 up to 80 gives 3 to 7, and anything closer gives 7 to 12. For example, a
        // distance of 60 draws from 3 to 7, and index 7 lies in both of the nearer bands.
        if (targetDistance >= 80)
        {
            combo = wuKong2.SkillIndex(rand.Next(0, 3));
        }
        else if (targetDistance >= 50)
        {
            combo = wuKong2.SkillIndex(rand.Next(3, 8));
        }
        else
        {
            combo = wuKong2.SkillIndex(rand.Next(7, 13));
        }

        currentStep = 0;
        isComboInterrupted = false;
        // 停止前一个连招协程
        if (comboCoroutine != null)
        {
            currentEnemy.StopCoroutine(comboCoroutine);
        }

        // playerDir is taken once here. The impulses in later steps keep this direction even after
        // FlipTo has turned the enemy between steps.
        InitializeComboLogic(currentEnemy);
        comboCoroutine = currentEnemy.StartCoroutine(ExecuteCombo());
    }

    public override void LogicUpdate()
    {
        if (currentEnemy == null)
        {
            return;
        }

        // 检查目标是否存在
        if (currentEnemy.target == null || currentEnemy.isDead || !currentEnemy.FoundPlayer())
        {
            currentEnemy.SwitchState(NPCstate.idle);
            return;
        }

        if (currentEnemy.isHurt || ShouldInterruptCombo())
        {
            // The latch makes the hurt switch happen once per combo. The OnExit that SwitchState
            // calls then stops the coroutine.
            if (!isComboInterrupted)
            {
                isComboInterrupted = true;
                currentEnemy.SwitchState(NPCstate.hurt);
            }
        }
    }

    public override void OnExit()
    {
        if (comboCoroutine != null)
        {
            currentEnemy.StopCoroutine(comboCoroutine);
        }

        CleanUp();
    }

    // ---------- 核心连招逻辑 ----------
    IEnumerator ExecuteCombo()
    {
        // An empty step list skips the loop and goes straight to idle.
        while (currentStep < combo.Length)
        {
            if (ShouldInterruptCombo())
            {
                CleanUp();
                yield break;
            }

            ExecuteComboStep(combo[currentStep]);

            // A step ends when the flags it raised, and any hurt or frozen flag, are all false. A
            // step that raises none, such as an unknown number, ends at the next check.
            yield return new WaitUntil(() => AllBoolFalse() || isComboInterrupted);

            if (isComboInterrupted)
            {
                CleanUp();
                yield break;
            }

            currentStep++;

            // The enemy re-faces the target only between steps; facing stays fixed while a step
            // plays.
            currentEnemy.FlipTo(currentEnemy.target);
        }

        // ---------- 结束后回到 Idle ----------
        currentEnemy.SwitchState(NPCstate.idle);
    }

    // ---------- 根据编号执行一步 ----------
    void ExecuteComboStep(int step)
    {
        // Steps 1, 4 and 15 also raise isHeavyAttack, which gives armour against OnTakeDamage.
        // Step 5 casts through isSpell. Steps 6 to 11 send effect (6,1) instead of (1,4). Steps 12
        // to 14 are evades pushed along the entry-time playerDir: 13 moves toward the player, 12
        // and 14 away; step 8 also pushes toward the player.
        switch (step)
        {
            case 1: // 五连劈砍
                ProcessAttackCommon();
                currentEnemy.isHeavyAttack = true;
                currentEnemy.anim.SetTrigger("slash");
                break;
            case 2: // 劈砍后蓄力冲刺
                ProcessAttackCommon();
                currentEnemy.anim.SetTrigger("stand");
                break;
            case 3: // 出剑后冲前劈砍
                ProcessAttackCommon();
                currentEnemy.anim.SetTrigger("jab");
                break;
            case 4: // 前摇短一滴的旋转劈砍
                ProcessAttackCommon();
                currentEnemy.isHeavyAttack = true;
                currentEnemy.anim.SetTrigger("heavyAttack2");
                break;
            case 5: // 石化术
                currentEnemy.isSpell = true;
                currentEnemy.anim.SetBool("isSpell", true);
                currentEnemy.anim.SetTrigger("solidStone");
                break;
            case 6: // 挡板套装之 前劈斩
                ProcessParryAttackCommon();
                currentEnemy.anim.SetTrigger("slashGuard1");
                break;
            case 7: // 挡板套装之 蓄力冲刺
                ProcessParryAttackCommon();
                currentEnemy.anim.SetTrigger("standGuard1");
                break;
            case 8: // 挡板套装之 出剑后冲前劈砍
                ProcessParryAttackCommon();
                currentEnemy.anim.SetTrigger("jabGuard2");
                currentEnemy.rb.AddForce(playerDir * currentEnemy.appelForce, ForceMode2D.Impulse);
                break;
            case 9: // 挡板套装之 染色蓄劈
                ProcessParryAttackCommon();
                currentEnemy.anim.SetTrigger("slashGuard2");
                break;
            case 10: // 挡板套装之 染色蓄冲
                ProcessParryAttackCommon();
                currentEnemy.anim.SetTrigger("standGuard2");
                break;
            case 11: // 挡板套装之 斜向下劈
                ProcessParryAttackCommon();
                currentEnemy.anim.SetTrigger("normalSlash");
                break;
            case 12: // 飞踢
                currentEnemy.isEvade = true;
                currentEnemy.enemyAudio.PlayAppelAudio();
                currentEnemy.anim.SetBool("isEvade", true);
                currentEnemy.anim.SetTrigger("appel");
                currentEnemy.rb.AddForce(-playerDir * currentEnemy.appelForce, ForceMode2D.Impulse);
                break;
            case 13: // 转向攻击
                currentEnemy.isEvade = true;
                currentEnemy.enemyAudio.PlayDodgeAudio();
                currentEnemy.anim.SetBool("isEvade", true);
                currentEnemy.anim.SetTrigger("evadeFront");
                currentEnemy.rb.AddForce(playerDir * currentEnemy.evadeForce, ForceMode2D.Impulse);
                break;
            case 14: // 转向攻击
                currentEnemy.isEvade = true;
                currentEnemy.enemyAudio.PlayDodgeAudio();
                currentEnemy.anim.SetBool("isEvade", true);
                currentEnemy.anim.SetTrigger("evadeBack");
                currentEnemy.rb.AddForce(-playerDir * currentEnemy.evadeForce, ForceMode2D.Impulse);
                break;
            case 15: // 重火线二段
                ProcessAttackCommon();
                currentEnemy.isHeavyAttack = true;
                currentEnemy.anim.SetTrigger("heavyAttack3");
                break;
            default:
                Debug.LogWarning($"未知的连招步骤: {step}");
                break;
        }
    }

    // ---------- 安全中断检测 ----------
    bool ShouldInterruptCombo()
    {
        // Any one of these conditions ends the combo. FoundPlayer is a physics query, so each call
        // casts a ray.
        return
            currentEnemy.isDead ||
            currentEnemy.isHurt ||
            !currentEnemy.FoundPlayer() ||
            currentEnemy.isFrozen;
    }

    void CleanUp()
    {
        // Nulling combo drops the finished or broken sequence; OnEnter builds a new one on each
        // entry.
        combo = null;
        currentStep = 0;

        ResetAllBools();
        ResetAnimatorStates();
    }

    void InitializeComboLogic(Enemy enemy)
    {
        if (enemy.target == null)
        {
            return;
        }

        playerDir = (enemy.target.transform.position - enemy.transform.position).normalized;
    }

    void ProcessAttackCommon()
    {
        currentEnemy.isAttack = true;
        currentEnemy.anim.SetBool("isAttack", true);
        currentEnemy.multiAttackEffect?.Invoke(1, 4);
    }

    void ProcessParryAttackCommon()
    {
        currentEnemy.isAttack = true;
        currentEnemy.anim.SetBool("isAttack", true);
        currentEnemy.multiAttackEffect?.Invoke(6, 1);
    }

    bool AllBoolFalse()
    {
        // Besides testing the flags, it clears the three animator action bools once the step is
        // done, so the animator leaves the action even if nothing else reset them.
        bool result =
            !currentEnemy.isEvade &&
            !currentEnemy.isSpell &&
            !currentEnemy.isAttack &&
            !currentEnemy.isHeavyAttack &&
            !currentEnemy.isFrozen &&
            !currentEnemy.isHurt;
        if (result)
        {
            currentEnemy.anim.SetBool("isAttack", false);
            currentEnemy.anim.SetBool("isSpell", false);
            currentEnemy.anim.SetBool("isEvade", false);
        }

        return result;
    }

    /// <summary>
    /// Hurt and frozen are left alone, since damage handling and Data set those.
    /// </summary>
    void ResetAllBools()
    {
        currentEnemy.isHeavyAttack = false;
        currentEnemy.isEvade = false;
        currentEnemy.isAttack = false;
        currentEnemy.isSpell = false;
    }

    /// <summary>
    /// Clears the walking and running bools so the enemy does not resume movement it had before the
    /// combo.
    /// </summary>
    void ResetAnimatorStates()
    {
        currentEnemy.anim.SetBool("walkFront", false);
        currentEnemy.anim.SetBool("walkBack", false);
        currentEnemy.anim.SetBool("runFront", false);
        currentEnemy.anim.SetBool("runBack", false);
    }

    public override void PhysicsUpdate()
    {
    }
}
