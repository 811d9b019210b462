using System;
using UnityEngine;

[Serializable]
public class ComboSet
{
    /// <summary>
    /// Fixed integer sequences handed out by WuKong2.SkillIndex; combo6 and combo7 hold the same
    /// sequence.
    /// </summary>
    public int[] combo0 = { 13 };
    public int[] combo1 = { 1 };
    public int[] combo2 = { 13, 6, 9 };
    public int[] combo3 = { 2, 9 };
    public int[] combo4 = { 3, 8 };
    public int[] combo5 = { 6, 7, 8 };
    public int[] combo6 = { 7, 10 };
    public int[] combo7 = { 7, 10 };
    public int[] combo8 = { 12, 9 };
    public int[] combo9 = { 6, 10, 8, 9 };
    public int[] combo10 = { 5, 11 };
    public int[] combo11 = { 5, 9 };
    public int[] combo12 = { 12, 8, 10 };
}

public class WuKong2 : Enemy
{
    private ComboSet comboSet;

    [Header("连招数据 (在 Inspector 中配置)")]
    public ComboStepDefinition[] comboSteps;

    [Header("难度数值")]
    public DaSheng_ToughLevel toughLevel;

    protected override void Awake()
    {
        base.Awake();

        moveState = new EnemyMoveState();
        runState = new EnemyRunState();
        comboState = new EnemyComboState();
        attackState = new EnemyAttackState();
        evadeState = new EnemyEvadeState();
        idleState = new EnemyIdleState();
        parryState = new EnemyParryState();
        hurtState = new EnemyHurtState();
        spellState = new EnemySpellState();
        comboSet = new ComboSet();

        // 按当前难度设定血量、爆防值和各攻击判定的伤害
        data.maxHealth = toughLevel.maxHealth;
        data.guard = toughLevel.maxGuard;
        // Any level other than qitian or rusheng falls back to the xingzhe table.
        var damageDict = toughLevel.currentToughLevel == DaSheng_ToughLevel.ToughLevel.qitian ? toughLevel.qitian_DamageDict
            : toughLevel.currentToughLevel == DaSheng_ToughLevel.ToughLevel.rusheng ? toughLevel.rusheng_DamageDict : toughLevel.xingzhe_DamageDict;
        // Passing true includes inactive children, so hitboxes that start disabled get their
        // damage too. A hitbox whose object name is not in the table keeps its Inspector damage.
        foreach (var attack in GetComponentsInChildren<Attack>(true))
            if (damageDict.TryGetValue(attack.name, out var damage)) attack.Damage = damage;
    }
    public int[] SkillIndex(int index)
    {
        // Indices 0 to 12 map to combo0 to combo12, and any other value, such as -1 or 13, returns
        // combo0. Callers receive the stored array itself, so writing into it changes the set.
        switch (index)
        {
            case 0:
                return comboSet.combo0;
            case 1:
                return comboSet.combo1;
            case 2:
                return comboSet.combo2;
            case 3:
                return comboSet.combo3;
            case 4:
                return comboSet.combo4;
            case 5:
                return comboSet.combo5;
            case 6:
                return comboSet.combo6;
            case 7:
                return comboSet.combo7;
            case 8:
                return comboSet.combo8;
            case 9:
                return comboSet.combo9;
            case 10:
                return comboSet.combo10;
            case 11:
                return comboSet.combo11;
            case 12:
                return comboSet.combo12;
        }
        return comboSet.combo0;
    }
}
