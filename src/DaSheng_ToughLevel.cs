/*
 * Holds one boss's health, guard and per-attack damage values for three difficulty levels as a
 * ScriptableObject asset. The numbers live in three hard-coded dictionaries, one per level.
 * Calling one of the three SetToughLevel methods records the chosen level and copies that
 * dictionary's entries into the matching public int fields, which are the values other code reads.
 * Unity does not serialize Dictionary fields, so the tables exist only in these initializers and
 * cannot be edited in the inspector. Until a setter runs, the int fields hold whatever was saved
 * on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "BossToughLevel/DaSheng_ToughLevel")]
public class DaSheng_ToughLevel : ScriptableObject // 大圣的难度等级类型的SO
{
    /// <summary>
    /// Overwritten by every setter from the "maxHealth" key: 1000 for xingzhe, 2200 for rusheng and
    /// 3000 for qitian.
    /// </summary>
    public int maxHealth; // 最大生命值
    /// <summary>
    /// Set from "maxGuard". It is 20 on the first two levels and 30 on qitian, so only the top
    /// level changes it.
    /// </summary>
    public int maxGuard; // 爆防值
    public int slash; // 斩的伤害
    public int heavyAttack2; // 重击2的伤害
    public int heavyAttack3; // 重击3的伤害
    public int flower; // 花
    public int slashGuard1;
    public int normalSlash; // 斩普通阶段
    public int standGuard1;
    public int standGuard2;
    public int prejab;
    public int jab;
    /// <summary>
    /// Of the nine sweep fields, only wk2_sweep_1, _8 and _9 have dictionary keys. No setter
    /// assigns wk2_sweep_2 to _7, so they keep their serialized values.
    /// </summary>
    public int wk2_sweep_1; // 横扫攻击1的伤害
    public int wk2_sweep_2; // 横扫攻击2的伤害
    public int wk2_sweep_3; // 横扫攻击3的伤害
    public int wk2_sweep_4; // 横扫攻击4的伤害
    public int wk2_sweep_5; // 横扫攻击5的伤害
    public int wk2_sweep_6; // 横扫攻击6的伤害
    public int wk2_sweep_7; // 横扫攻击7的伤害
    public int wk2_sweep_8; // 横扫攻击8的伤害
    public int wk2_sweep_9; // 横扫攻击9的伤害
    /// <summary>
    /// The setters assign only wk2_slash_1 and wk2_slash_4. wk2_slash_1 is 50 at every level, so
    /// switching difficulty never changes it.
    /// </summary>
    public int wk2_slash_1; // 砍攻击1的伤害
    public int wk2_slash_2; // 砍攻击2的伤害
    public int wk2_slash_3; // 砍攻击3的伤害
    public int wk2_slash_4; // 砍攻击4的伤害
    public int wk2_slash_5; // 砍攻击5的伤害
    /// <summary>
    /// Only wk2_upatk_1 and wk2_upatk_4 are copied from the tables; _2 and _3 keep their asset
    /// values.
    /// </summary>
    public int wk2_upatk_1; // 上攻击1的伤害
    public int wk2_upatk_2; // 上攻击2的伤害
    public int wk2_upatk_3; // 上攻击3的伤害
    public int wk2_upatk_4; // 上攻击4的伤害
    /// <summary>
    /// Only wk2_jab_2 and wk2_jab_4 have table entries. The setters leave wk2_jab_1, _3 and _5
    /// untouched.
    /// </summary>
    public int wk2_jab_1;
    public int wk2_jab_2;
    public int wk2_jab_3;
    public int wk2_jab_4;
    public int wk2_jab_5;
    /// <summary>
    /// wk2_flourish_1 to _3 share one value per level: 5, 15 and 25. wk2_flourish_4 has no key, so
    /// no setter assigns it.
    /// </summary>
    public int wk2_flourish_1;
    public int wk2_flourish_2;
    public int wk2_flourish_3;
    public int wk2_flourish_4;
    /// <summary>
    /// From here down, the setters assign only wk2_distanceatk_1, wk2_downkick_1, wk2_frontkick_1,
    /// wk2_frontpunch_1 and wk2_stand_2. The other kick, punch and stand fields keep their
    /// serialized values.
    /// </summary>
    public int wk2_distanceatk_1;
    public int wk2_downkick_1;
    public int wk2_downkick_2;
    public int wk2_downkick_3;
    public int wk2_frontkick_1;
    public int wk2_frontkick_2;
    public int wk2_frontkick_3;
    public int wk2_frontpunch_1;
    public int wk2_frontpunch_2;
    public int wk2_stand_1;
    public int wk2_stand_2;
    
    /// <summary>
    /// For most keys the table values rise from xingzhe to qitian. Unity saves the enum as its
    /// integer, so reordering the members changes which level a saved asset holds.
    /// </summary>
    public enum ToughLevel
    {
        xingzhe,
        rusheng,
        qitian
    }

    /// <summary>
    /// Each setter writes this so other code can tell which table was applied last. Changing it
    /// alone, for example in the inspector, copies no numbers.
    /// </summary>
    public ToughLevel currentToughLevel; // 当前的难度等级
    
    // 行者难度字典
    public Dictionary<string, int> xingzhe_DamageDict = new Dictionary<string, int>  
    {  
        { "maxHealth", 1000 }, // 最大生命值
        { "maxGuard", 20 }, // 爆防值
        { "slash", 15 }, // 斩的伤害
        { "heavyAttack2", 80 }, // 重击2的伤害
        { "heavyAttack3", 90 },
        { "standGuard1", 30 },
		{ "slashGuard1", 30 },
		{ "normalSlash", 70 },
        { "standGuard2", 70 },
        { "flower", 5 },
        { "prejab", 25},
        { "jab", 70 },
        { "wk2_sweep_1", 50 }, // 横扫攻击1的伤害
        { "wk2_sweep_8", 30 }, // 横扫攻击8的伤害
        { "wk2_sweep_9", 30 }, // 横扫攻击9的伤害
        { "wk2_slash_1", 50 }, // 砍攻击1的伤害
        { "wk2_slash_4", 15 }, // 砍攻击4的伤害
        { "wk2_upatk_1", 15 }, // 上攻击1的伤害
        { "wk2_upatk_4", 15 }, // 上攻击4的伤害
        { "wk2_jab_2", 10 },
        { "wk2_jab_4", 10 },
        { "wk2_flourish_1", 5 },
        { "wk2_flourish_2", 5 },
        { "wk2_flourish_3", 5 },
        { "wk2_downkick_1", 15 },
        { "wk2_frontkick_1", 10 },
        { "wk2_frontpunch_1", 10 },
        { "wk2_stand_2", 30 },
        { "wk2_distanceatk_1", 15 }
    };  
    // 入圣难度字典
    public Dictionary<string, int> rusheng_DamageDict = new Dictionary<string, int>  
    {  
        { "maxHealth", 2200 }, // 最大生命值
        { "maxGuard", 20 }, // 爆防值
        { "slash", 25 }, // 斩的伤害
        { "heavyAttack2", 120 }, // 重击2的伤害
        { "heavyAttack3", 130 },
        { "standGuard1", 40 },
		{ "slashGuard1", 40 },
		{ "normalSlash", 110 },
        { "standGuard2", 110 },
        { "flower", 15 },
        { "prejab", 35},
        { "jab", 110 },
        { "wk2_sweep_1", 70 }, // 横扫攻击1的伤害
        { "wk2_sweep_8", 40 }, // 横扫攻击8的伤害
        { "wk2_sweep_9", 40 }, // 横扫攻击9的伤害
        { "wk2_slash_1", 50 }, // 砍攻击1的伤害
        { "wk2_slash_4", 25 }, // 砍攻击4的伤害
        { "wk2_upatk_1", 30 }, // 上攻击1的伤害
        { "wk2_upatk_4", 30 }, // 上攻击4的伤害
        { "wk2_jab_2", 20 },
        { "wk2_jab_4", 20 },
        { "wk2_flourish_1", 15 },
        { "wk2_flourish_2", 15 },
        { "wk2_flourish_3", 15 },
        { "wk2_downkick_1", 30 },
        { "wk2_frontkick_1", 20 },
        { "wk2_frontpunch_1", 20 },
        { "wk2_stand_2", 40 },
        { "wk2_distanceatk_1", 30 }
    };  
    // 齐天难度字典
    public Dictionary<string, int> qitian_DamageDict = new Dictionary<string, int>  
    {  
        { "maxHealth", 3000 }, // 最大生命值
        { "maxGuard", 30 }, // 爆防值
        { "slash", 35 }, // 斩的伤害
        { "heavyAttack2", 170 }, // 重击2的伤害
        { "heavyAttack3", 180 },
        { "standGuard1", 45 },
		{ "slashGuard1", 45 },
		{ "normalSlash", 150 },
        { "standGuard2", 150 },
        { "flower", 25 },
        { "prejab", 45},
        { "jab", 150 },
        { "wk2_sweep_1", 110 }, // 横扫攻击1的伤害
        { "wk2_sweep_8", 45 }, // 横扫攻击8的伤害
        { "wk2_sweep_9", 45 }, // 横扫攻击9的伤害
        { "wk2_slash_1", 50 }, // 砍攻击1的伤害
        { "wk2_slash_4", 35 }, // 砍攻击4的伤害
        { "wk2_upatk_1", 40 }, // 上攻击1的伤害
        { "wk2_upatk_4", 40 }, // 上攻击4的伤害
        { "wk2_jab_2", 45 },
        { "wk2_jab_4", 45 },
        { "wk2_flourish_1", 25 },
        { "wk2_flourish_2", 25 },
        { "wk2_flourish_3", 25 },
        { "wk2_downkick_1", 45 },
        { "wk2_frontkick_1", 30},
        { "wk2_frontpunch_1", 35},
        { "wk2_stand_2", 45 },
        { "wk2_distanceatk_1", 40 }
    };  

    //===================
    // 根据难度确定的新数值
    //===================

    public void SetToughLevel_xingzhe() // 确定为行者
    {
	    // Copies the xingzhe table into the fields, so afterwards maxHealth is 1000 and
	    // heavyAttack2 is 80. The indexer throws KeyNotFoundException for any key missing from the
	    // dictionary. A new field therefore needs an entry in all three tables and an assignment
	    // in all three setters.
	    currentToughLevel = ToughLevel.xingzhe;
	    maxHealth = xingzhe_DamageDict["maxHealth"];
	    maxGuard = xingzhe_DamageDict["maxGuard"];
	    slash = xingzhe_DamageDict["slash"];
	    heavyAttack2 = xingzhe_DamageDict["heavyAttack2"];
	    heavyAttack3 = xingzhe_DamageDict["heavyAttack3"];
	    standGuard1 = xingzhe_DamageDict["standGuard1"];
	    slashGuard1 = xingzhe_DamageDict["slashGuard1"];
	    standGuard2 = xingzhe_DamageDict["standGuard2"];
	    flower = xingzhe_DamageDict["flower"];
	    normalSlash = xingzhe_DamageDict["normalSlash"];
	    prejab = xingzhe_DamageDict["prejab"];
	    jab = xingzhe_DamageDict["jab"];
	    wk2_sweep_1 = xingzhe_DamageDict["wk2_sweep_1"];
	    wk2_sweep_8 = xingzhe_DamageDict["wk2_sweep_8"];
	    wk2_sweep_9 = xingzhe_DamageDict["wk2_sweep_9"];
	    wk2_slash_1 = xingzhe_DamageDict["wk2_slash_1"];
	    wk2_slash_4 = xingzhe_DamageDict["wk2_slash_4"];
	    wk2_upatk_1 = xingzhe_DamageDict["wk2_upatk_1"];
	    wk2_upatk_4 = xingzhe_DamageDict["wk2_upatk_4"];
	    wk2_jab_2 = xingzhe_DamageDict["wk2_jab_2"];
	    wk2_jab_4 = xingzhe_DamageDict["wk2_jab_4"];
	    wk2_flourish_1 = xingzhe_DamageDict["wk2_flourish_1"];
	    wk2_flourish_2 = xingzhe_DamageDict["wk2_flourish_2"];
	    wk2_flourish_3 = xingzhe_DamageDict["wk2_flourish_3"];
	    wk2_downkick_1 = xingzhe_DamageDict["wk2_downkick_1"];
	    wk2_frontkick_1 = xingzhe_DamageDict["wk2_frontkick_1"];
	    wk2_frontpunch_1 = xingzhe_DamageDict["wk2_frontpunch_1"];
	    wk2_stand_2 = xingzhe_DamageDict["wk2_stand_2"];
	    wk2_distanceatk_1 = xingzhe_DamageDict["wk2_distanceatk_1"];
    }

    public void SetToughLevel_rusheng() // 确定为入圣
    {
		// Same copy from the rusheng table, giving for example maxHealth 2200, slash 25 and jab
		// 110. The writes change the shared asset, so every object that references it sees the new
		// values.
		currentToughLevel = ToughLevel.rusheng;
		maxHealth = rusheng_DamageDict["maxHealth"];
		maxGuard = rusheng_DamageDict["maxGuard"];
		slash = rusheng_DamageDict["slash"];
		heavyAttack2 = rusheng_DamageDict["heavyAttack2"];
		heavyAttack3 = rusheng_DamageDict["heavyAttack3"];
		standGuard1 = rusheng_DamageDict["standGuard1"];
		slashGuard1 = rusheng_DamageDict["slashGuard1"];
		standGuard2 = rusheng_DamageDict["standGuard2"];
		flower = rusheng_DamageDict["flower"];
		normalSlash = rusheng_DamageDict["normalSlash"];
		prejab = rusheng_DamageDict["prejab"];
		jab = rusheng_DamageDict["jab"];
		wk2_sweep_1 = rusheng_DamageDict["wk2_sweep_1"];
		wk2_sweep_8 = rusheng_DamageDict["wk2_sweep_8"];
		wk2_sweep_9 = rusheng_DamageDict["wk2_sweep_9"];
		wk2_slash_1 = rusheng_DamageDict["wk2_slash_1"];
		wk2_slash_4 = rusheng_DamageDict["wk2_slash_4"];
		wk2_upatk_1 = rusheng_DamageDict["wk2_upatk_1"];
		wk2_upatk_4 = rusheng_DamageDict["wk2_upatk_4"];
		wk2_jab_2 = rusheng_DamageDict["wk2_jab_2"];
		wk2_jab_4 = rusheng_DamageDict["wk2_jab_4"];
		wk2_flourish_1 = rusheng_DamageDict["wk2_flourish_1"];
		wk2_flourish_2 = rusheng_DamageDict["wk2_flourish_2"];
		wk2_flourish_3 = rusheng_DamageDict["wk2_flourish_3"];
		wk2_downkick_1 = rusheng_DamageDict["wk2_downkick_1"];
		wk2_frontkick_1 = rusheng_DamageDict["wk2_frontkick_1"];
		wk2_frontpunch_1 = rusheng_DamageDict["wk2_frontpunch_1"];
		wk2_stand_2 = rusheng_DamageDict["wk2_stand_2"];
		wk2_distanceatk_1 = rusheng_DamageDict["wk2_distanceatk_1"];
    }

    public void SetToughLevel_qitian() // 确定为齐天
    {
		// Same copy from the qitian table, giving for example maxHealth 3000 and maxGuard 30. This
		// is the only level where the guard value rises above 20.
		currentToughLevel = ToughLevel.qitian;
		maxHealth = qitian_DamageDict["maxHealth"];
		maxGuard = qitian_DamageDict["maxGuard"];
		slash = qitian_DamageDict["slash"];
		heavyAttack2 = qitian_DamageDict["heavyAttack2"];
		heavyAttack3 = qitian_DamageDict["heavyAttack3"];
		standGuard1 = qitian_DamageDict["standGuard1"];
		slashGuard1 = qitian_DamageDict["slashGuard1"];
		standGuard2 = qitian_DamageDict["standGuard2"];
		flower = qitian_DamageDict["flower"];
		normalSlash = qitian_DamageDict["normalSlash"];
		prejab = qitian_DamageDict["prejab"];
		jab = qitian_DamageDict["jab"];
		wk2_sweep_1 = qitian_DamageDict["wk2_sweep_1"];
		wk2_sweep_8 = qitian_DamageDict["wk2_sweep_8"];
		wk2_sweep_9 = qitian_DamageDict["wk2_sweep_9"];
		wk2_slash_1 = qitian_DamageDict["wk2_slash_1"];
		wk2_slash_4 = qitian_DamageDict["wk2_slash_4"];
		wk2_upatk_1 = qitian_DamageDict["wk2_upatk_1"];
		wk2_upatk_4 = qitian_DamageDict["wk2_upatk_4"];
		wk2_jab_2 = qitian_DamageDict["wk2_jab_2"];
		wk2_jab_4 = qitian_DamageDict["wk2_jab_4"];
		wk2_flourish_1 = qitian_DamageDict["wk2_flourish_1"];
		wk2_flourish_2 = qitian_DamageDict["wk2_flourish_2"];
		wk2_flourish_3 = qitian_DamageDict["wk2_flourish_3"];
		wk2_downkick_1 = qitian_DamageDict["wk2_downkick_1"];
		wk2_frontkick_1 = qitian_DamageDict["wk2_frontkick_1"];
		wk2_frontpunch_1 = qitian_DamageDict["wk2_frontpunch_1"];
		wk2_stand_2 = qitian_DamageDict["wk2_stand_2"];
		wk2_distanceatk_1 = qitian_DamageDict["wk2_distanceatk_1"];
    }


}
