/*
 * Stores one boss's health, guard and per-attack damage for three difficulty levels as a
 * ScriptableObject asset. Each SetToughLevel method records the level and copies every entry of
 * one hard-coded dictionary into the matching int field. The fields therefore hold the table of
 * the last setter called, or their serialized values if none has run. The dictionary keys drop the
 * _damage suffix that the fields use; for example, "kick" fills kick_damage.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "BossToughLevel/HXF_ToughLevel")]
public class HXF_ToughLevel : ScriptableObject 
{
    [Header("根据难度确定的新数值")]
    public int maxHealth; // 最大生命值
    /// <summary>
    /// 20 on the first two levels and 30 on qitian.
    /// </summary>
    public int maxGuard; // 爆防值
    /// <summary>
    /// Both fall attacks share one value per level: 60, 90 and 120.
    /// </summary>
    public int fallAttack1_damage; // 天降攻击1的伤害
    public int fallAttack2_damage; // 天降攻击2的伤害
    public int gouQuan_damage; // 勾拳的伤害
    public int kick_damage; // 踢腿的伤害
    public int baDaoZhan_damage; // 霸刀战的伤害
    public int duanYeZhan_damage; // 断业战的伤害
    public int zhongCai_damage; // 终裁的伤害
    public int zhiQuan_damage; // 直拳的伤害
    public int huXiao1_damage; // 虎啸1的伤害
    public int huXiao2_damage; // 虎啸2的伤害
    public int xiaPiZhan_damage; // 虾劈战的伤害
    public int shangLiaoZhan_damage; // 上撩战的伤害
    
    /// <summary>
    /// Unity saves the enum as its integer, so reordering the members would change the level stored
    /// on existing assets.
    /// </summary>
    public enum ToughLevel
    {
        xingzhe,
        rusheng,
        qitian
    }

    /// <summary>
    /// Only records which table was applied last. Editing it in the inspector does not copy the
    /// matching numbers into the fields.
    /// </summary>
    public ToughLevel currentToughLevel; // 当前的难度等级
    
    // 行者难度字典
    public Dictionary<string, int> xingzhe_DamageDict = new Dictionary<string, int>  
    {  
        { "maxHealth", 800 }, // 最大生命值
        { "maxGuard", 20 }, // 爆防值
        { "fallAttack1", 60 }, // 天降攻击1的伤害
        { "fallAttack2", 60 }, // 天降攻击2的伤害
        { "gouQuan", 20 }, // 勾拳的伤害
        { "kick", 10 }, // 踢腿的伤害
        { "baDaoZhan", 90 }, // 霸刀战的伤害
        { "duanYeZhan", 50 }, // 断业战的伤害
        { "zhongCai", 50 }, // 终裁的伤害
        { "zhiQuan", 50 }, // 直拳的伤害
        { "huXiao1", 20 }, // 虎啸1的伤害
        { "huXiao2", 20 }, // 虎啸2的伤害
        { "xiaPiZhan", 46 }, // 虾劈战的伤害
        { "shangLiaoZhan", 50 } // 上撩战的伤害
    };  
    // 入圣难度字典
    public Dictionary<string, int> rusheng_DamageDict = new Dictionary<string, int>  
    {  
        { "maxHealth", 1600 }, // 最大生命值
        { "maxGuard", 20 }, // 爆防值
        { "fallAttack1", 90 }, // 天降攻击1的伤害
        { "fallAttack2", 90 }, // 天降攻击2的伤害
        { "gouQuan", 30 }, // 勾拳的伤害
        { "kick", 15 }, // 踢腿的伤害
        { "baDaoZhan", 120 }, // 霸刀战的伤害
        { "duanYeZhan", 80 }, // 断业战的伤害
        { "zhongCai", 70 }, // 终裁的伤害
        { "zhiQuan", 90 }, // 直拳的伤害
        { "huXiao1", 30 }, // 虎啸1的伤害
        { "huXiao2", 30 }, // 虎啸2的伤害
        { "xiaPiZhan", 60 }, // 虾劈战的伤害
        { "shangLiaoZhan", 70 } // 上撩战的伤害
    };  
    // 齐天难度字典
    public Dictionary<string, int> qitian_DamageDict = new Dictionary<string, int>  
    {  
        { "maxHealth", 2600 }, // 最大生命值
        { "maxGuard", 30 }, // 爆防值
        { "fallAttack1", 120 }, // 天降攻击1的伤害
        { "fallAttack2", 120 }, // 天降攻击2的伤害
        { "gouQuan", 45 }, // 勾拳的伤害
        { "kick", 19 }, // 踢腿的伤害
        { "baDaoZhan", 150 }, // 霸刀战的伤害
        { "duanYeZhan", 110 }, // 断业战的伤害
        { "zhongCai", 100 }, // 终裁的伤害
        { "zhiQuan", 120 }, // 直拳的伤害
        { "huXiao1", 45 }, // 虎啸1的伤害
        { "huXiao2", 45 }, // 虎啸2的伤害
        { "xiaPiZhan", 80 }, // 虾劈战的伤害
        { "shangLiaoZhan", 90 } // 上撩战的伤害
    };  

    //===================
    // 根据难度确定的新数值
    //===================

    public void SetToughLevel_xingzhe() // 确定为行者
    {
        // Copies all fourteen xingzhe entries, so no field keeps a value from an earlier level.
        // Afterwards kick_damage is 10 and baDaoZhan_damage is 90. A key missing from the
        // dictionary would throw KeyNotFoundException.
        currentToughLevel = ToughLevel.xingzhe;
	    maxHealth = xingzhe_DamageDict["maxHealth"];
	    maxGuard = xingzhe_DamageDict["maxGuard"];
	    fallAttack1_damage = xingzhe_DamageDict["fallAttack1"];
	    fallAttack2_damage = xingzhe_DamageDict["fallAttack2"];
	    gouQuan_damage = xingzhe_DamageDict["gouQuan"];
	    kick_damage = xingzhe_DamageDict["kick"];
	    baDaoZhan_damage = xingzhe_DamageDict["baDaoZhan"];
	    duanYeZhan_damage = xingzhe_DamageDict["duanYeZhan"];
	    zhongCai_damage = xingzhe_DamageDict["zhongCai"];
	    zhiQuan_damage = xingzhe_DamageDict["zhiQuan"];
	    huXiao1_damage = xingzhe_DamageDict["huXiao1"];
	    huXiao2_damage = xingzhe_DamageDict["huXiao2"];
	    xiaPiZhan_damage = xingzhe_DamageDict["xiaPiZhan"];
	    shangLiaoZhan_damage = xingzhe_DamageDict["shangLiaoZhan"];
    }

    public void SetToughLevel_rusheng() // 确定为入圣
    {
        // The rusheng copy doubles maxHealth from 800 to 1600 and sets zhiQuan_damage to 90.
        currentToughLevel = ToughLevel.rusheng;
		maxHealth = rusheng_DamageDict["maxHealth"];
		maxGuard = rusheng_DamageDict["maxGuard"];
		fallAttack1_damage = rusheng_DamageDict["fallAttack1"];
		fallAttack2_damage = rusheng_DamageDict["fallAttack2"];
		gouQuan_damage = rusheng_DamageDict["gouQuan"];
		kick_damage = rusheng_DamageDict["kick"];
		baDaoZhan_damage = rusheng_DamageDict["baDaoZhan"];
		duanYeZhan_damage = rusheng_DamageDict["duanYeZhan"];
		zhongCai_damage = rusheng_DamageDict["zhongCai"];
		zhiQuan_damage = rusheng_DamageDict["zhiQuan"];
		huXiao1_damage = rusheng_DamageDict["huXiao1"];
		huXiao2_damage = rusheng_DamageDict["huXiao2"];
		xiaPiZhan_damage = rusheng_DamageDict["xiaPiZhan"];
		shangLiaoZhan_damage = rusheng_DamageDict["shangLiaoZhan"];
    }

    public void SetToughLevel_qitian() // 确定为齐天
    {
        // The qitian copy gives for example maxHealth 2600 and kick_damage 19. Writing to the
        // asset changes the values for every object that references it.
        currentToughLevel = ToughLevel.qitian;
		maxHealth = qitian_DamageDict["maxHealth"];
		maxGuard = qitian_DamageDict["maxGuard"];
		fallAttack1_damage = qitian_DamageDict["fallAttack1"];
		fallAttack2_damage = qitian_DamageDict["fallAttack2"];
		gouQuan_damage = qitian_DamageDict["gouQuan"];
		kick_damage = qitian_DamageDict["kick"];
		baDaoZhan_damage = qitian_DamageDict["baDaoZhan"];
		duanYeZhan_damage = qitian_DamageDict["duanYeZhan"];
		zhongCai_damage = qitian_DamageDict["zhongCai"];
		zhiQuan_damage = qitian_DamageDict["zhiQuan"];
		huXiao1_damage = qitian_DamageDict["huXiao1"];
		huXiao2_damage = qitian_DamageDict["huXiao2"];
		xiaPiZhan_damage = qitian_DamageDict["xiaPiZhan"];
		shangLiaoZhan_damage = qitian_DamageDict["shangLiaoZhan"];
    } 


}
