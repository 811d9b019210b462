/*
 * Runs one difficulty button on a boss challenge screen. Hovering or selecting it shows the
 * challenge prompt, the description and its difficulty name, reports the level number, and writes
 * the difficulty into combatRecord. Releasing before longPressDuration marks it as the shared
 * CurrentlySelected button. Holding until the progress image fills sets the chosen boss's
 * tough-level asset and the combatRecord difficulty, then invokes LongPressCompleted with the boss
 * number. CurrentlySelected is static, so every instance sees the same selection, and a selected
 * button keeps its details on pointer exit or deselect.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LongPressToBegin : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,ISelectHandler,IDeselectHandler
{
    [Header("长按设置")]
    public float longPressDuration = 1.1f;

    /// <summary>
    /// Hold time divided by longPressDuration; a value of 1 or more means the hold is complete.
    /// </summary>
    private float longpress_progress = 0;

    private bool isPointerDown = false;
    private float pressStartTime;

    private AudioSource longPressAudio;
    /// <summary>
    /// Shared by all instances; it is set by a short press or SwitchSelection and cleared when a
    /// long press completes.
    /// </summary>
    public static LongPressToBegin CurrentlySelected;

    public Image progressSlider;

    [Header("难度与Boss")]
    public Boss currentBoss;
    public Difficulty currentSelectedDiffculty;
    

    [Header("难度名字")] // 用于更换显示难度
    public TMP_Text xingzhe_name;
    public TMP_Text rusheng_name;
    public TMP_Text qitian_name;

    [Header("其他文案")]
    public GameObject longpress_to_challenge;
    public GameObject discribe;

    [Header("boss的SO数值配置")]
    public DaSheng_ToughLevel daSheng_ToughLevel;
    public HXF_ToughLevel hXF_ToughLevel;
    public CombatRecord combatRecord;

    [Header("untiy事件")]
    public UnityEvent<int> hoverShowBossRecord;

   /// <summary>
   /// hoverShowBossRecord gets 1, 2 or 3 for xingzhe, rusheng or qitian; LongPressCompleted gets 1
   /// for DaShengCanQu or 2 for TigerPioneer after a completed hold.
   /// </summary>
   public UnityEvent<int> LongPressCompleted;



    private void Awake()
    {
        longPressAudio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Hovering never changes CurrentlySelected; it only hides the selected button's details before
    /// showing this one's.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // 鼠标进入时也触发显示逻辑
        if (CurrentlySelected != null && CurrentlySelected != this)
        {
            // 先取消原来的
            CurrentlySelected.HideButtonDetail();
            // 显示这个
            ShowButtonDetail();
        }
        else
        {
            ShowButtonDetail();
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // 只有当当前按钮不是被选中的按钮时，才隐藏
        if (CurrentlySelected != this)
        {
            HideButtonDetail();
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        // 当手柄/键盘选中时，执行显示逻辑
        ShowButtonDetail();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        // 只有当当前按钮不是被选中的按钮时，才隐藏
        if (CurrentlySelected != this)
        {
            HideButtonDetail();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
        // Time.time is recorded here and compared against it in Update and OnPointerUp.
        pressStartTime = Time.time;
        progressSlider.fillAmount = 0f;
        longPressAudio.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // If Update already completed the hold, ResetPress has cleared isPointerDown, so this
        // release is not counted as a short press.
        if (isPointerDown)
        {
            // 检查是否是短按
            if (Time.time - pressStartTime < longPressDuration)
            {
                // Example: with 1.1 seconds needed, releasing after 0.6 seconds counts as a short
                // press.
                OnShortPress();
            }
            ResetPress();
        }
        // ResetPress leaves the audio playing, so it is stopped here on every release.
        longPressAudio.Stop();
    }

    void Update()
    {
        if (isPointerDown)
        {
            // Example: holding for 0.55 seconds out of 1.1 gives a half-filled progress image.
            longpress_progress = (Time.time - pressStartTime) / longPressDuration;
            progressSlider.fillAmount = longpress_progress;

            if (longpress_progress >= 1)
            {
                // 达到长按时间
                OnLongPressCompleted();
                // Clearing isPointerDown makes the completion fire only once per hold.
                ResetPress();
            }
        }
    }

    private void ShowButtonDetail()
    {
        longpress_to_challenge.SetActive(true);
        discribe.SetActive(true);

        // Each case enables only its own name label, so just showing the details also rewrites the
        // difficulty stored in combatRecord.
        switch (currentSelectedDiffculty)
        {
            case Difficulty.xingzhe:
                xingzhe_name.enabled = true;
                rusheng_name.enabled = false;
                qitian_name.enabled = false;
                hoverShowBossRecord.Invoke(1);

                combatRecord.SetDifficulty_xingzhe();
                break;
            case Difficulty.rusheng:
                rusheng_name.enabled = true;
                xingzhe_name.enabled = false;
                qitian_name.enabled = false;
                hoverShowBossRecord.Invoke(2);

                combatRecord.SetDifficulty_rusheng();
                break;
            case Difficulty.qitian:
                qitian_name.enabled = true;
                xingzhe_name.enabled = false;
                rusheng_name.enabled = false;
                hoverShowBossRecord.Invoke(3);

                combatRecord.SetDifficulty_qitian();
                break;
        }
    }
    

    private void HideButtonDetail()
    {
        longpress_to_challenge.SetActive(false);
        discribe.SetActive(false);
        xingzhe_name.enabled = false;
        rusheng_name.enabled = false;
        qitian_name.enabled = false;
    }

    private void OnShortPress()
    {
        // 设置为当前选中按钮
        CurrentlySelected = this;
        ShowButtonDetail();
    }

    private void OnLongPressCompleted()
    {
        Debug.Log("开始游戏 - 难度: " + currentSelectedDiffculty);
        // Any other boss value matches no case, so neither the assets nor LongPressCompleted are
        // touched.
        switch (currentBoss)
        {
            case Boss.DaShengCanQu:
                switch (currentSelectedDiffculty)
                {
                    case Difficulty.xingzhe:
                        daSheng_ToughLevel.SetToughLevel_xingzhe();
                        combatRecord.SetDifficulty_xingzhe();
                        break;
                    case Difficulty.rusheng:
                        daSheng_ToughLevel.SetToughLevel_rusheng();
                        combatRecord.SetDifficulty_rusheng();
                        break;
                    case Difficulty.qitian:
                        daSheng_ToughLevel.SetToughLevel_qitian();
                        combatRecord.SetDifficulty_qitian();
                        break;
                }
                LongPressCompleted.Invoke(1);
                break;
            case Boss.TigerPioneer:
                switch (currentSelectedDiffculty)
                {
                    case Difficulty.xingzhe:
                        hXF_ToughLevel.SetToughLevel_xingzhe();
                        combatRecord.SetDifficulty_xingzhe();
                        break;
                    case Difficulty.rusheng:
                        hXF_ToughLevel.SetToughLevel_rusheng();
                        combatRecord.SetDifficulty_rusheng();
                        break;
                    case Difficulty.qitian:
                        hXF_ToughLevel.SetToughLevel_qitian();
                        combatRecord.SetDifficulty_qitian();
                        break;
                }
                LongPressCompleted.Invoke(2);
                break;
        }
       

        ShowButtonDetail(); // 刷新UI显示
        // This is cleared after the refresh, so the next pointer exit or deselect hides this
        // button's details.
        CurrentlySelected = null; // 游戏开始，清除选中状态
    }

    void ResetPress()
    {
        isPointerDown = false;
        progressSlider.fillAmount = 0f;
    }

    // 静态方法，用于外部切换选中状态
    public static void SwitchSelection(LongPressToBegin newSelection)
    {
        // Hides the previous selection's details; the new selection's details are not shown here.
        if (CurrentlySelected != null && CurrentlySelected != newSelection)
        {
            CurrentlySelected.HideButtonDetail();
        }
        CurrentlySelected = newSelection;
    }
    public void SetBoss(int bossIndex)
    {
        // Indices other than 1 and 2 leave currentBoss unchanged.
        switch (bossIndex)
        {
            case 1:
                currentBoss = Boss.DaShengCanQu;
                break;
            case 2:
                currentBoss = Boss.TigerPioneer;
                break;
        }
    }
}
