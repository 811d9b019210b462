/*
 * Plays enemy sound effects by raising clips on AudioEvent channels, mostly the enemy channel. The
 * frozen sequence plays a hit sound, then starts a coroutine that polls the Data component's
 * isFrozen every 0.1 real seconds. The coroutine plays a break sound if freezing ends early, plays
 * a continue sound after two seconds, and keeps polling until five seconds. PlayBreakFrozenAudio
 * also stops that coroutine when called from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAudio : MonoBehaviour
{
    private Data data;
    private Coroutine frozenRoutine;

    [Header("事件监听")]
    public AudioEvent enemyAudioEvent;
    public AudioEvent playerAudioEvent;
    public AudioEvent uiAudioEvent;

    [Header("闪避音效")]
    [SerializeField]
    private AudioClip wk_parry;
    [SerializeField]
    private AudioClip wk_dodge;
    [SerializeField]
    private AudioClip wk_appel;

    [Header("受击音效")]
    [SerializeField]
    private AudioClip behit1;
    [SerializeField]
    private AudioClip behit2;

    [Header("法术音效")]
    [SerializeField]
    private AudioClip fashu_tttb_success;
    [SerializeField]
    private AudioClip fashu_tttb;
    [SerializeField]
    private AudioClip fashu_dss_hit;
    [SerializeField]
    private AudioClip fashu_dss_continue;
    [SerializeField]
    private AudioClip fashu_dss_break;

    void Awake()
    {
        data = GetComponent<Data>();
    }

    public void PlayParryAudio()
    {
        enemyAudioEvent.RaisedEvent(wk_parry);
    }

    public void PlayDodgeAudio()
    {
        enemyAudioEvent.RaisedEvent(wk_dodge);
    }

    public void PlayAppelAudio()
    {
        enemyAudioEvent.RaisedEvent(wk_appel);
    }

    public void PlayOnFrozenAudio()
    {
        enemyAudioEvent.RaisedEvent(fashu_dss_hit);
        // The handle is kept so PlayBreakFrozenAudio can stop the polling.
        frozenRoutine = StartCoroutine(WaitFrozenContinue());
    }

    public void PlayBreakFrozenAudio()
    {
        Debug.Log("破定音效");
        enemyAudioEvent.RaisedEvent(fashu_dss_break);
        // The null check lets this run when no frozen sequence is active.
        if (frozenRoutine != null)
        {
            StopCoroutine(frozenRoutine);
            frozenRoutine = null;
        }
    }

    IEnumerator WaitFrozenContinue()
    {
        float timer = 0f;
        while (timer < 2f)
        {
            // Realtime waits keep polling while the game time scale is zero; twenty steps of 0.1
            // make up the two seconds.
            yield return new WaitForSecondsRealtime(0.1f);
            timer += 0.1f;
            if (!data.isFrozen)
            {
                PlayBreakFrozenAudio();
                yield break; // 提前终止协程
            }
        }
        enemyAudioEvent.RaisedEvent(fashu_dss_continue);

        while (timer < 5f)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            timer += 0.1f;
            if (!data.isFrozen)
            {
                PlayBreakFrozenAudio();
                yield break; // 提前终止协程
            }
        }
    }

    public void PlayKnockOutAudio()
    {
        Debug.Log("触发铜头音效");
        enemyAudioEvent.RaisedEvent(fashu_tttb_success);
    }

    public void PlayHurtAudio()
    {
        // A hit plays one clip on the player channel and another on the enemy channel, so each
        // lands on its own AudioSource.
        playerAudioEvent.RaisedEvent(behit2);
        enemyAudioEvent.RaisedEvent(behit1);
    }

    public void PlayDieAudio()
    {

    }

}
