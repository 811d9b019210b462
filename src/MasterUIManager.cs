/*
 * Runs the settings panel and the saved volume. The slider's 0–1 value is kept in PlayerPrefs,
 * sent out in decibels on syncVolumeEvent, and decibel values that arrive on that same event are
 * written back into the slider. Start loads or seeds the value, then adds a listener that saves
 * every later slider change. Opening and closing fade a black mask in, switch the panel while the
 * screen is black, hold, then fade out; opening also selects the default button for navigation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MasterUIManager : MonoBehaviour
{
    // 分配UI
    public GameObject settingPanel;
    public Slider volumeSlider;
    public Button defaultSettingsButton;
    public Image blackMask;

    // 用于导航
    private EventSystem eventSystem;

    [Header("事件监听")]
    public FloatEventSO syncVolumeEvent;
    // PlayerPrefs的键名常量
    private const string VOLUME_PREF_KEY = "MasterVolume";

    /// <summary>
    /// The save listener is added after InitializeVolumeSettings, so the startup value is not saved
    /// through it.
    /// </summary>
    void Start()
    {
        // 确保我们获取到当前活跃的EventSystem
        eventSystem = EventSystem.current;
        // 初始化音量设置
        InitializeVolumeSettings();
        // 滑动条每次变化都保存音量
        volumeSlider.onValueChanged.AddListener(value => { PlayerPrefs.SetFloat(VOLUME_PREF_KEY, value); PlayerPrefs.Save(); });
    }

    /// <summary>
    /// 初始化音量设置，优先从PlayerPrefs读取，否则使用默认值
    /// </summary>
    private void InitializeVolumeSettings()
    {
        // 如果PlayerPrefs中有保存的值，直接使用
        if (PlayerPrefs.HasKey(VOLUME_PREF_KEY))
        {
            volumeSlider.value = PlayerPrefs.GetFloat(VOLUME_PREF_KEY);
        }
        // 否则使用默认值
        else
        {
            // 设置滑动条的默认值（0到1之间的值）
            volumeSlider.value = 0.8f;
            
            // Seeding the key makes later launches take the stored-value branch.
            PlayerPrefs.SetFloat(VOLUME_PREF_KEY, volumeSlider.value);
        }

        // 手动触发一次以确保初始音量正确
        if (syncVolumeEvent != null)
        {
            // 0.8 goes out as 0 dB. This object subscribed in OnEnable, which runs before Start,
            // so its own OnSyncVolumeEvent receives the value, turns it back into 0.8 and saves
            // it.
            syncVolumeEvent.RaisedEvent(volumeSlider.value * 100 - 80);
        }
    }


    // 同步游戏内音量大小到UI
    private void OnSyncVolumeEvent(float amount)
    {
        // For example, -20 dB becomes 0.6 and 0 dB becomes 0.8.
        float uiValue = (amount + 80) / 100;

        // After Start, changing the slider value also fires onValueChanged, so the listener saves
        // as well.
        volumeSlider.value = uiValue;

        // 保存到PlayerPrefs
        PlayerPrefs.SetFloat(VOLUME_PREF_KEY, uiValue);
        // 强制将数据写入磁盘，确保下次启动时可用
        PlayerPrefs.Save();
    }

    void OnEnable()
    {
        syncVolumeEvent.OnEventRaised += OnSyncVolumeEvent;
    }

    void OnDisable()
    {
        syncVolumeEvent.OnEventRaised -= OnSyncVolumeEvent;
    }

    /// <summary>
    /// 打开设置页面
    /// </summary>
    public void OpenSetting()
    {
        // 开启遮罩显示效果
        StartCoroutine(FadeInOutSequence_open(0.5f, 0.5f, 1f)); // 淡入0.5s，淡出0.5s，维持1s
        
        // 设置选中第一个元素
        StartCoroutine(SelectAfterFrame());
    }


    /// <summary>
    /// 完全遮黑，淡入效果
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    IEnumerator FadeInBlack(float duration = 0.5f)
    {
        float time = 0f;
        blackMask.color = new Color(0, 0, 0, 0);

        while (time < duration)
        {
            time += Time.deltaTime;
            float a = Mathf.Lerp(0, 1, time / duration);
            blackMask.color = new Color(0, 0, 0, a);
            yield return null;
        }

        // Mathf.Lerp clamps t, and this final line sets the alpha to exactly 1 even when duration
        // is 0 and the loop never runs.
        blackMask.color = new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// 从全黑恢复，淡出效果
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    IEnumerator FadeOutBlack(float duration = 0.5f)
    {
        blackMask.color = new Color(0, 0, 0, 1);
        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            float a = Mathf.Lerp(1, 0, time / duration);
            blackMask.color = new Color(0, 0, 0, a);
            yield return null;
        }

        blackMask.color = new Color(0, 0, 0, 0);
    }

    // 统一控制（开箱的setting）
    IEnumerator FadeInOutSequence_open(float fadeInDuration = 0.5f, float fadeOutDuration = 0.5f,
                                                                         float holdDuration = 1f)
    {
        // The panel is switched only after the fade-in completes, while the screen is fully black.
        // With the defaults the whole sequence takes about 2 s of scaled time.
        yield return StartCoroutine(FadeInBlack(fadeInDuration));
        settingPanel.SetActive(true);
        yield return new WaitForSeconds(holdDuration);
        yield return StartCoroutine(FadeOutBlack(fadeOutDuration));
    }

    // 统一控制（关箱的setting）
    IEnumerator FadeInOutSequence_close(float fadeInDuration = 0.5f, float fadeOutDuration = 0.5f,
                                                                          float holdDuration = 1f)
    {
        yield return StartCoroutine(FadeInBlack(fadeInDuration));
        settingPanel.SetActive(false);
        yield return new WaitForSeconds(holdDuration);
        yield return StartCoroutine(FadeOutBlack(fadeOutDuration));
    }


    /// <summary>
    /// 延迟到初始化
    /// </summary>
    /// <returns></returns>
    IEnumerator SelectAfterFrame()
    {
        // 等待到下一帧
        yield return null;

        // 设置选择第一个UI组件
        defaultSettingsButton.Select();

        // 强制令UI导航系统刷新并选中defaultSettingsButton
        if (eventSystem != null)
        {
            // Both selection calls run one frame after OpenSetting. At that point the fade-in is
            // still running and the panel has not yet been set active.
            eventSystem.SetSelectedGameObject(defaultSettingsButton.gameObject);
        }
    }

    /// <summary>
    /// 关闭设置页面
    /// </summary>
    public void CloseSetting()
    {
        // 播放黑屏协程效果
        StartCoroutine(FadeInOutSequence_close(0.5f, 0.5f, 1f));
    }
}
