/*
 * Supplies an enemy's sounds by pairing each serialized clip with one parameterless method that
 * passes it to the inherited enemyAudioEvent; nothing is played here directly. The clips fall into
 * movement effects, combat impacts, voice lines and battle dialogue. A caller picks a sound only
 * by which method it calls.
 */
using UnityEngine;

public class TigerPioneerAudio : EnemyAudio
{
    [Header("动作音效")]
    [SerializeField] private AudioClip evade1;
    [SerializeField] private AudioClip evade2;
    [SerializeField] private AudioClip water_splash_light_1;
    [SerializeField] private AudioClip water_splash_light_2;
    [SerializeField] private AudioClip body_fall;

    [Header("战斗音效")]
    [SerializeField] private AudioClip water_splash_boom_1;
    [SerializeField] private AudioClip water_splash_boom_baozha_2;
    [SerializeField] private AudioClip xiaza_pengzhuang_1;
    [SerializeField] private AudioClip xiaza_pengzhuang_2;
    [SerializeField] private AudioClip zhongquan_1;
    [SerializeField] private AudioClip zhongquan_2;
    [SerializeField] private AudioClip zhongquan_hit_3;
    [SerializeField] private AudioClip sword_bachu;
    [SerializeField] private AudioClip badao_duanyezhan_1;
    [SerializeField] private AudioClip badao_duanyezhan_2;
    [SerializeField] private AudioClip badaozhan_hit_1;
    [SerializeField] private AudioClip badaozhan_hit_2;


    [Header("虎先锋发出的声音")]
    [SerializeField] private AudioClip voice_short_hurt;
    [SerializeField] private AudioClip voice_light_attack_1;
    [SerializeField] private AudioClip voice_light_attack_2;
    [SerializeField] private AudioClip voice_light_attack_3;
    [SerializeField] private AudioClip voice_light_attack_4;
    [SerializeField] private AudioClip voice_light_attack_end_1;
    [SerializeField] private AudioClip voice_light_attack_end_2;

    [SerializeField] private AudioClip voice_heavy_attack_1;
    [SerializeField] private AudioClip voice_heavy_attack_2;
    [SerializeField] private AudioClip voice_heavy_attack_3;

    [SerializeField] private AudioClip voice_kick_1;
    [SerializeField] private AudioClip voice_kick_2;
    [SerializeField] private AudioClip voice_kick_3;

    [SerializeField] private AudioClip voice_hook_punch;

    [SerializeField] private AudioClip voice_long_attack_zhongquan_after_solidStone;



    [Header("战斗中对话")]
    [SerializeField] private AudioClip dialogue_mid_hurt;
    [SerializeField] private AudioClip dialogue_mock_battle_lose;

    #region Evade

    /// <summary>
    /// Each numbered variant has its own method and no method takes an index, so choosing a variant
    /// means calling a different method.
    /// </summary>
    public void PlayEvadeAudio1()
    {
        enemyAudioEvent.RaisedEvent(evade1);
    }

    public void PlayEvadeAudio2()
    {
        enemyAudioEvent.RaisedEvent(evade2);
    }
    #endregion

    #region Attack

    #region waterfrog

    public void PlayWaterSplashLightAudio1()
    {
        enemyAudioEvent.RaisedEvent(water_splash_light_1);
    }

    public void PlayWaterSplashLightAudio2()
    {
        enemyAudioEvent.RaisedEvent(water_splash_light_2);
    }

    #endregion

    #region bodyfall

    /// <summary>
    /// The body-fall clip is declared under the movement header, not the combat one.
    /// </summary>
    public void PlayBodyFallAudio()
    {
        enemyAudioEvent.RaisedEvent(body_fall);
    }

    #endregion

    #region 水蛙爆炸1

    public void PlayWaterSplashBoomAudio1()
    {
        enemyAudioEvent.RaisedEvent(water_splash_boom_1);
    }

    #endregion

    #region 水蛙爆炸2

    /// <summary>
    /// Despite its numbering, this reads water_splash_boom_baozha_2 rather than a field named
    /// water_splash_boom_2.
    /// </summary>
    public void PlayWaterSplashBoomAudio2()
    {
        enemyAudioEvent.RaisedEvent(water_splash_boom_baozha_2);
    }

    #endregion



    #region 下劈
    public void PlayXiazaPengzhuangAudio1()
    {
        enemyAudioEvent.RaisedEvent(xiaza_pengzhuang_1);
    }
    /// <summary>
    /// 劈地碰撞说明
    /// </summary>
    public void PlayXiazaPengzhuangAudio2()
    {
        enemyAudioEvent.RaisedEvent(xiaza_pengzhuang_2);
    }
    #endregion

    #region 重拳

    public void PlayHeavyPunchAudio1()
    {
        enemyAudioEvent.RaisedEvent(zhongquan_1);
    }
    /// <summary>
    /// 重拳碰撞1说明
    /// </summary>
    public void PlayHeavyPunchAudio2()
    {
        enemyAudioEvent.RaisedEvent(zhongquan_2);
    }

    /// <summary>
    /// 重拳碰撞2说明
    /// </summary>
    public void PlayHeavyPunchAudio3()
    {
        // The third heavy-punch method plays the hit variant zhongquan_hit_3, while the first two
        // play zhongquan_1 and zhongquan_2.
        enemyAudioEvent.RaisedEvent(zhongquan_hit_3);
    }

    #endregion

    #region 拔刀

    /// <summary>
    /// There is one draw clip, so this method has no numbered variant.
    /// </summary>
    public void PlaySwordBachuAudio()
    {
        enemyAudioEvent.RaisedEvent(sword_bachu);
    }

    #endregion

    #region 斩击
    public void PlayBadaoDuanyezhanAudio1()
    {
        enemyAudioEvent.RaisedEvent(badao_duanyezhan_1);
    }

    public void PlayBadaoDuanyezhanAudio2()
    {
        enemyAudioEvent.RaisedEvent(badao_duanyezhan_2);
    }

    #endregion

    #region 斩击碰撞
    /// <summary>
    /// Slash hit sounds come from the badaozhan_hit fields, which are separate from the
    /// badao_duanyezhan swing clips above.
    /// </summary>
    public void PlayBadaozhanHitAudio1()
    {
        enemyAudioEvent.RaisedEvent(badaozhan_hit_1);
    }

    public void PlayBadaozhanHitAudio2()
    {
        enemyAudioEvent.RaisedEvent(badaozhan_hit_2);
    }

    #endregion

    #endregion

    #region Voice

    /// <summary>
    /// This short hurt voice is separate from PlayDialogueMidHurtAudio, which plays the
    /// dialogue_mid_hurt line.
    /// </summary>
    public void PlayShortHurtAudio()
    {
        enemyAudioEvent.RaisedEvent(voice_short_hurt);
    }

    #region 轻攻击

    public void PlayLightAttackAudio1()
    {
        enemyAudioEvent.RaisedEvent(voice_light_attack_1);
    }
    public void PlayLightAttackAudio2()
    {
        enemyAudioEvent.RaisedEvent(voice_light_attack_2);
    }
    public void PlayLightAttackAudio3()
    {
        enemyAudioEvent.RaisedEvent(voice_light_attack_3);
    }
    public void PlayLightAttackAudio4()
    {
        enemyAudioEvent.RaisedEvent(voice_light_attack_4);
    }
    /// <summary>
    /// The end voices are separate fields from the four light-attack voices, and each needs its own
    /// call.
    /// </summary>
    public void PlayLightAttackEndAudio1()
    {
        enemyAudioEvent.RaisedEvent(voice_light_attack_end_1);
    }
    public void PlayLightAttackEndAudio2()
    {
        enemyAudioEvent.RaisedEvent(voice_light_attack_end_2);
    }

    #endregion

    #region 重攻击

    public void PlayHeavyAttackAudio1()
    {
        enemyAudioEvent.RaisedEvent(voice_heavy_attack_1);
    }
    public void PlayHeavyAttackAudio2()
    {
        enemyAudioEvent.RaisedEvent(voice_heavy_attack_2);
    }
    public void PlayHeavyAttackAudio3()
    {
        enemyAudioEvent.RaisedEvent(voice_heavy_attack_3);
    }
    #endregion

    #region 踢腿音效

    public void PlayKickAudio1()
    {
        enemyAudioEvent.RaisedEvent(voice_kick_1);
    }
    public void PlayKickAudio2()
    {
        enemyAudioEvent.RaisedEvent(voice_kick_2);
    }
    public void PlayKickAudio3()
    {
        enemyAudioEvent.RaisedEvent(voice_kick_3);
    }
    #endregion

    #region 出拳音效

    /// <summary>
    /// The hook punch has a single voice clip and sits in the voice region, not with the combat
    /// impacts.
    /// </summary>
    public void PlayHookPunchAudio()
    {
        enemyAudioEvent.RaisedEvent(voice_hook_punch);
    }
    #endregion

    #region 身前直拳音效
    /// <summary>
    /// Plays voice_long_attack_zhongquan_after_solidStone; because the method name does not match
    /// the field, search by field name when reassigning this clip.
    /// </summary>
    public void PlayVoiceStraightPunchAudio()
    {
        enemyAudioEvent.RaisedEvent(voice_long_attack_zhongquan_after_solidStone);
    }
    #endregion

    #endregion

    #region Dialogue

    #region 战斗中受伤
    public void PlayDialogueMidHurtAudio()
    {
        enemyAudioEvent.RaisedEvent(dialogue_mid_hurt);
    }
    #endregion

    #region 虎先锋战斗失败
    /// <summary>
    /// Reads dialogue_mock_battle_lose, the last clip field declared.
    /// </summary>
    public void PlayDialogueBattleLoseAudio()
    {
        enemyAudioEvent.RaisedEvent(dialogue_mock_battle_lose);
    }
    #endregion

    #endregion
}
