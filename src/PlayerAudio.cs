/*
 * Maps player actions to audio clips and hands each clip to an AudioEvent rather than playing it
 * directly. Most sounds go out on playerAudioEvent. Hurt and death also send a hit sound on
 * uiAudioEvent.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour
{
    [Header("事件监听")]
    public AudioEvent enemyAudioEvent;

    public AudioEvent playerAudioEvent;
    public AudioEvent uiAudioEvent;

    [Header("攻击音效")]
    public AudioClip multi_attack;

    public AudioClip wk_voice_attack;

    [Header("闪避音效")]
    public AudioClip wk_parry;

    public AudioClip wk_perfect_dodge;
    public AudioClip wk_appel;
    public AudioClip wk_jumpup;
    public AudioClip wk_jumpdown;

    [Header("法术音效")]
    public AudioClip wk_fashu_tttb_success;

    [Header("人物声音")]
    public AudioClip wk_drink;

    public AudioClip wk_voice_hurt;
    public AudioClip wk_behit1;
    public AudioClip wk_die;

    public void PlayAttackAudio(int index, int ballCount)
    {
        // Two or more balls always play the multi-attack clip, whatever the index. With fewer
        // balls, only index 3 plays the attack voice, and any other index plays nothing.
        if (ballCount >= 2)
        {
            playerAudioEvent.RaisedEvent(multi_attack);
        }
        else if (index == 3)
        {
            playerAudioEvent.RaisedEvent(wk_voice_attack);
        }
    }

    /// <summary>
    /// 播放完美闪避，没有受伤
    /// </summary>
    public void PlayPerfectDodgeAudio()
    {
        playerAudioEvent.RaisedEvent(wk_perfect_dodge);
    }

    /// <summary>
    /// 播放弹反
    /// </summary>
    public void PlayParryAudio()
    {
        playerAudioEvent.RaisedEvent(wk_parry);
    }

    /// <summary>
    /// 播放天书呼唤音效
    /// </summary>
    public void PlayAppelAudio()
    {
        playerAudioEvent.RaisedEvent(wk_appel);
    }

    /// <summary>
    /// 播放喝药音效
    /// </summary>
    public void PlayDrinkAudio()
    {
        playerAudioEvent.RaisedEvent(wk_drink);
    }

    /// <summary>
    /// 播放天书破怪第三下音效
    /// </summary>
    public void PlayKnockOutAudio()
    {
        playerAudioEvent.RaisedEvent(wk_fashu_tttb_success);
    }

    /// <summary>
    /// 播放起跳音效
    /// </summary>
    public void PlayJumpUpAudio()
    {
        playerAudioEvent.RaisedEvent(wk_jumpup);
    }

    /// <summary>
    /// 播放落地音效
    /// </summary>
    public void PlayJumpDownAudio()
    {
        playerAudioEvent.RaisedEvent(wk_jumpdown);
    }

    /// <summary>
    /// 播放受伤音效
    /// </summary>
    public void PlayHurtAudio()
    {
        playerAudioEvent.RaisedEvent(wk_voice_hurt);
        // The hit clip is sent on the UI event, separately from the voice sent on the player
        // event.
        uiAudioEvent.RaisedEvent(wk_behit1);
    }

    public void PlayDieAudio()
    {
        playerAudioEvent.RaisedEvent(wk_die);
        // Death reuses the same hit clip as hurt on the UI event.
        uiAudioEvent.RaisedEvent(wk_behit1);
    }
}
