/*
 * Connects event channels to audio: slider values set the mixer's exposed MasterVolume, the
 * settings-open event reads it back and broadcasts it, and UI clips play through one AudioSource.
 * Handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MasterAudioManager : MonoBehaviour
{
    public AudioSource UIFXSource;
    public AudioMixer mixer;

    [Header("广播")]
    public FloatEventSO syncVolumeEvent;

    [Header("事件监听")]
    public VoidEvent settingEvent;     // 打开设置菜单按钮的事件监听
    public FloatEventSO volumeEvent;    // 滑动条事件监听
    public AudioEvent UIFXEvent;

    // 监听事件注册
    private void OnEnable()
    {
        UIFXEvent.onEventRaised += OnUIFXEvent;
        volumeEvent.OnEventRaised += OnVolumeEvent;
        settingEvent.OnEventRaised += OnSettingEvent;
    }

    private void OnVolumeEvent(float amount)
    {
        // Maps 0–1 to -80..20 dB: 0 gives -80, 0.8 gives 0, 1 gives 20.
        mixer.SetFloat("MasterVolume", amount * 100 - 80);
    }

    private void OnSettingEvent()
    {
        // 获取当前的音量值（返回的是dB值）
        float currentVolume;
        // The decibel value goes out unchanged; MasterUIManager's listener converts it back with
        // (amount + 80) / 100.
        mixer.GetFloat("MasterVolume", out currentVolume);

        // 同步到滑动条（需要将dB值转换回0-1范围）
        syncVolumeEvent.RaisedEvent(currentVolume);
    }

    // 监听事件取消注册
    private void OnDisable()
    {
        UIFXEvent.onEventRaised -= OnUIFXEvent;
        volumeEvent.OnEventRaised -= OnVolumeEvent;
        settingEvent.OnEventRaised -= OnSettingEvent;
    }

    private void OnUIFXEvent(AudioClip clip)
    {
        UIFXSource.clip = clip;
        UIFXSource.Play();
    }
}
