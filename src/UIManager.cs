/*
 * Sets the scene up for the mobile layout, routes health data to the player and boss bars, handles
 * pausing, and keeps the volume slider, PlayerPrefs and a volume event in step. Awake enables the
 * mobile spawner, hides the Windows-only objects and creates the input actions that OnEnable then
 * enables. The slider stores 0 to 1 while the volume event carries -80 to 20, converted as value *
 * 100 - 80 and back. Pausing sets Time.timeScale to 0 and unpausing sets it to 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/*
主要功能
1.主界面：关联角色生命值UI
2.禅定界面：关联Boss生命值UI
3.事件驱动：TogglePausePanel
*/
public class UIManager : MonoBehaviour
{
    public PlayerInputControl inputControl;

    public PlayerStatBar playerStatBar;
    public EnemyStatBar enemyStatBar;

    public GameObject pausePanel;
    public GameObject guidePanel;

    public Slider volumeSlider;

    [Header("平台切换")]
    public MobileUIController mobileUIController;
    public GameObject spawnerMobile;
    public GameObject spawnerWin;
    public GameObject skillNumOnWindows;
    public GameObject spellBtnOnWindows;

    public bool onComputer;
    public bool onMobilePhone;

    public UnityEvent<bool> maskAppear;
    [Header("广播")]
    public VoidEvent pauseEvent;

    [Header("事件监听")]
    public DataEvent dataEvent;
    public FloatEventSO syncVolumeEvent;

    //本地保存参数
    private const string VOLUME_PREF_KEY = "MasterVolume";

    void Awake()
    {
        // Created here because OnEnable, which runs after Awake, enables it and subscribes the Esc
        // action.
        inputControl = new PlayerInputControl();
        inputControl.PlayerInput.Esc.started += Pause;

        spawnerMobile.SetActive(true);
        spawnerWin.SetActive(false);
        skillNumOnWindows.SetActive(false);
        spellBtnOnWindows.SetActive(false);
        onComputer = false;
        onMobilePhone = true;

        Application.targetFrameRate = 200;
        // Always true at this point, since the flags were fixed to the mobile layout just above.
        mobileUIController.InMobile(onMobilePhone);
    }

    private void Start()
    {
        InitializeVolumeSettings();//首次加载时同步系统音量与UI滑动条
        // The save listener is attached after initialization, so assigning the stored or default
        // value does not trigger a save through it.
        volumeSlider.onValueChanged.AddListener(value => { PlayerPrefs.SetFloat(VOLUME_PREF_KEY, value); PlayerPrefs.Save(); });//滑动条每次变化都保存音量
    }
    //不要在BGM的脚本里加载音量，因为这会导致滑动条滑动时滑杆出现故障
    private void InitializeVolumeSettings()
    {
        // A stored value is used as is; otherwise the default 0.8 maps to 0 on the event's -80 to
        // 20 scale.
        if (PlayerPrefs.HasKey(VOLUME_PREF_KEY))
        {
            // 从持久化存储加载并同步到滑动条和系统
            volumeSlider.value = PlayerPrefs.GetFloat(VOLUME_PREF_KEY);
        }
        else
        {
            // 首次启动设置默认音量
            volumeSlider.value = 0.8f;
            PlayerPrefs.SetFloat(VOLUME_PREF_KEY, volumeSlider.value);
        }

        if (syncVolumeEvent != null)
        {
            syncVolumeEvent.RaisedEvent(volumeSlider.value*100-80);//滑块[0,1]*100 => [0,100] - 80 => [-80,20]
        }
    }


    private void OnSyncVolumeEvent(float amount)
    {
        // Inverse of the mapping in InitializeVolumeSettings: -20 gives 0.6, -80 gives 0 and 20
        // gives 1.
        float newTargetValue= (amount + 80) / 100;
        volumeSlider.value = newTargetValue;

        //保存音量信息
        PlayerPrefs.SetFloat(VOLUME_PREF_KEY, newTargetValue);
        PlayerPrefs.Save();

    }
    private void OnEnable()
    {
        // Both handlers receive every Data event and each filters by tag, so one raised event
        // updates at most the bar whose tag matches.
        dataEvent.onEventRaised += OnPlayerHealthEvent;
        dataEvent.onEventRaised += OnEnemyHealthEvent;
        syncVolumeEvent.OnEventRaised += OnSyncVolumeEvent;

        inputControl.Enable();
        if (onComputer)
        {
            maskAppear?.Invoke(true);
        }
        else
        {
            maskAppear?.Invoke(false);
        }
    }

    void Pause(InputAction.CallbackContext context)
    {
        Debug.Log("暂停");
        TogglePausePanel();
    }

    private void OnDisable()
    {
        dataEvent.onEventRaised -= OnPlayerHealthEvent;
        dataEvent.onEventRaised -= OnEnemyHealthEvent;
        syncVolumeEvent.OnEventRaised -= OnSyncVolumeEvent;
        inputControl.Disable();
    }

    //只有角色有数据时才更新角色信息
    private void OnPlayerHealthEvent(Data data)
    {
        // Only Data tagged Player reaches the player bar, as the fraction current over max health.
        if (data.CompareTag("Player"))
        {
            playerStatBar.OnHealthChange(data.currentHealth / data.maxHealth);
        }
    }
    //只有Boss有数据时才更新角色信息
    private void OnEnemyHealthEvent(Data data)
    {
        // Only Data tagged Enemy reaches the boss bar, as the same current over max fraction.
        if (data.CompareTag("Enemy"))
        {
            enemyStatBar.OnHealthChange(data.currentHealth / data.maxHealth);
        }
    }

    void Update()
    {
        // Escape is polled here with the legacy Input class, alongside the Esc input action
        // subscribed in Awake.
        if (Input.GetKeyDown(KeyCode.Escape))
            TogglePausePanel();
    }

    public void TurnOffGuide()
    {
        guidePanel.SetActive(false);
        pausePanel.SetActive(true);
    }

    public void ViewGuideWhenPause()
    {
        // The guide opens only from an open pause panel and keeps timeScale at 0; TurnOffGuide
        // returns to the pause panel.
        if (pausePanel.activeInHierarchy)
        {
            pausePanel.SetActive(false);
            guidePanel.SetActive(true);
            Time.timeScale = 0;
        }
    }

    public void TogglePausePanel()
    {
        if (pausePanel.activeInHierarchy)
        {
            pausePanel.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            // pauseEvent is raised only when the panel opens, not when it closes.
            pauseEvent.RaisedEvent();
            pausePanel.SetActive(true);
            Time.timeScale = 0;
        }

    }
}
