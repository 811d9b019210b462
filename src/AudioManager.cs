/*
 * Routes clips raised on AudioEvent channels to four AudioSources: player, enemy and UI effects,
 * plus background music. It also maps volume events onto the mixer. OnEnable subscribes the
 * handlers and starts a coroutine that, near the end of each BGM clip, fades it out, restarts it
 * and fades it back in. OnDisable removes the same handlers. Fades are coroutines that write
 * BGMSource.volume every frame, so overlapping fades compete for that value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class AudioManager : MonoBehaviour
{
    [Header("事件监听")]
    public AudioEvent PlayerFXEvent;
    public AudioEvent EnemyFXEvent;
    public AudioEvent UIFXEvent;

    public AudioEvent BGMEvent;
    public FloatEventSO volumeEvent;
    public VoidEvent pauseEvent;

    [Header("广播")]
    public FloatEventSO syncVolumeEvent;

    [Header("组件")]
    public AudioSource BGMSource;
    public AudioSource PlayerFXSource;
    public AudioSource EnemyFXSource;
    public AudioSource UIFXSource;
    public AudioMixer mixer;

    private void OnEnable()
    {
        PlayerFXEvent.onEventRaised += OnPlayerFXEvent;
        EnemyFXEvent.onEventRaised += OnEnemyFXEvent;
        UIFXEvent.onEventRaised += OnUIFXEvent;

        BGMEvent.onEventRaised += OnPlayBGMEvent;

        volumeEvent.OnEventRaised += OnVolumeEvent;
        pauseEvent.OnEventRaised += OnPauseEvent;

        StartCoroutine(ManageBGM()); // 开始循环检测BGM播放进度
    }

    private void OnPauseEvent()
    {
        // Sends the mixer value as stored, which is the mapped number from OnVolumeEvent, not the
        // original 0 to 1 amount.
        mixer.GetFloat("MasterVolume", out var amount);
        syncVolumeEvent.RaisedEvent(amount);
    }

    private void OnVolumeEvent(float amount)
    {
        // Maps amount linearly: 0 gives -80, 0.8 gives 0 and 1 gives 20.
        mixer.SetFloat("MasterVolume", amount * 100 - 80);
    }

    private void OnDisable()
    {
        PlayerFXEvent.onEventRaised -= OnPlayerFXEvent;
        EnemyFXEvent.onEventRaised -= OnEnemyFXEvent;
        UIFXEvent.onEventRaised -= OnUIFXEvent;

        BGMEvent.onEventRaised -= OnPlayBGMEvent;

        volumeEvent.OnEventRaised -= OnVolumeEvent;
        pauseEvent.OnEventRaised -= OnPauseEvent;
    }

    /// <summary>
    /// 玩家死亡停止BGM（淡出）
    /// </summary>
    public void PlayerStopBGM()
    {
        StartCoroutine(FadeOutMusic(2));
    }

    /// <summary>
    /// Boss死亡停止BGM（淡出）
    /// </summary>
    public void EnemyStopBGM()
    {
        // A 0.1 second fade, much shorter than the 2 seconds used on player death.
        StartCoroutine(FadeOutMusic(0.1f));
    }

    // 淡出协程
    IEnumerator FadeOutMusic(float fadeDuration)
    {
        float timer = 0;
        // Starts from whatever volume is current, so a fade begun during a fade-in continues
        // downward from there.
        float startVolume = BGMSource.volume;

        while (timer < fadeDuration)
        {
            // Unscaled time keeps the fade running while the game time scale is zero.
            timer += Time.unscaledDeltaTime;
            BGMSource.volume = Mathf.Lerp(startVolume, 0f, timer / fadeDuration);
            yield return null;
        }
        BGMSource.Stop(); // 完全淡出后停止
    }

    IEnumerator ManageBGM()
    {
        // Each frame checks the remaining time. For a 120 second clip at 119.2 seconds, 0.8 is at
        // most 1, so it fades out over one second, plays from the start and fades back in.
        while (true)
        {
            // 检查BGM是否在末尾
            if (BGMSource.clip.length - BGMSource.time <= 1)
            {
                // 开始淡出
                // 等待淡出完成
                yield return StartCoroutine(FadeOutMusic(1f));
                // 重置并开始新的播放
                BGMSource.Play();
                StartCoroutine(FadeInMusic(1f));
            }

            yield return null;
        }
    }

    // 播放BGM（平滑过渡）
    private void OnPlayBGMEvent(AudioClip clip)
    {
        BGMSource.clip = clip;
        BGMSource.Play();
        StartCoroutine(FadeInMusic(0.3f));
    }

    // 渐入协程
    IEnumerator FadeInMusic(float fadeDuration)
    {
        float timer = 0;
        // The fade-in always begins at 0.1 and ends at 0.5, whatever the volume was before.
        float startVolume = 0.1f;

        while (timer < fadeDuration)
        {
            // Scaled time means this fade advances with the game time scale.
            timer += Time.deltaTime;

            BGMSource.volume = Mathf.Lerp(startVolume, 0.5f, timer / fadeDuration);
            yield return null;
        }
        BGMSource.volume = 0.5f;
    }

    private void OnPlayerFXEvent(AudioClip clip)
    {
        PlayerFXSource.clip = clip;
        PlayerFXSource.Play();
    }

    private void OnEnemyFXEvent(AudioClip clip)
    {
        EnemyFXSource.clip = clip;
        EnemyFXSource.Play();
    }

    //按键点击音效
    private void OnUIFXEvent(AudioClip clip)
    {
        UIFXSource.clip = clip;
        UIFXSource.Play();
    }
}
