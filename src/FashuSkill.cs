/*
 * Drives two spell cooldown overlays through Image fill amounts. CoolDown(index) starts a cooldown
 * only when that slot is idle, loading its counter with the full duration. Update then counts the
 * counter down each frame, writes counter/duration as the fillAmount, and lets CleanUpMask end the
 * cooldown once the counter reaches zero. Start and MaskAppear choose which pair of Images,
 * desktop or mobile, Mask1 and Mask2 point at.
 */
using UnityEngine;
using UnityEngine.UI;

public class FashuSkill : MonoBehaviour
{
    public bool isWindows;  //是否是电脑端


    [Header("电脑端")]
    [Header("法术1")]
    public Image Mask1_Windows; //遮罩1
    public bool isCoolDownMask1;  //是否冷却
    public float CoolDownDuration1; //冷却时间
    public float CoolDownCounter1;  //冷却计时器
    private float value1;   //遮罩值

    [Header("法术2")]
    public Image Mask2_Windows; //遮罩2
    public bool isCoolDownMask2;  //是否冷却
    public float CoolDownDuration2; //冷却时间
    public float CoolDownCounter2;  //冷却计时器
    private float value2;   //遮罩值

    [Header("手机端")]
    [Header("法术1")]
    public Image Mask1_Mobile; //遮罩1
    [Header("法术2")]
    public Image Mask2_Mobile; //遮罩2

    [Header("当前的遮罩")]
    private Image Mask1;
    private Image Mask2;

    private void Awake()
    {
        // Because this forces isWindows false, Start picks the mobile Images unless isWindows is
        // set again between Awake and Start; MaskAppear can switch the pair later.
        isWindows = false;
    }

    private void Start()
    {
        if (isWindows)
        {
            Mask1 = Mask1_Windows;
            Mask2 = Mask2_Windows;
        }
        else
        {
            Mask1 = Mask1_Mobile;
            Mask2 = Mask2_Mobile;
        }

        CoolDownCounter1 = 0;
        CoolDownCounter2 = 0;

        // With both counters at 0, these calls clear both flags, set both fills to 0 and reload
        // each counter with its full duration.
        CleanUpMask(1);
        CleanUpMask(2);
    }

    /// <summary>
    /// Only swaps the Image references: a running cooldown continues on the newly chosen Image,
    /// while the previous Image keeps its last fill.
    /// </summary>
    public void MaskAppear(bool onComputer)
    {
        if (onComputer)
        {
            Mask1 = Mask1_Windows;
            Mask2 = Mask2_Windows;
        }
        else
        {
            Mask1 = Mask1_Mobile;
            Mask2 = Mask2_Mobile;
        }
    }

    public void CoolDown(int index)
    {
        switch (index)
        {
            case 1:
                if (!isCoolDownMask1)
                    Mask1CoolDown();
                break;
            case 2:
                if (!isCoolDownMask2)
                    Mask2CoolDown();
                break;
        }
    }

    private void Mask1CoolDown()
    {
        isCoolDownMask1 = true;
        value1 = 1;
        CoolDownCounter1 = CoolDownDuration1;
    }

    private void Mask2CoolDown()
    {
        isCoolDownMask2 = true;
        value2 = 1;
        CoolDownCounter2 = CoolDownDuration2;
    }

    private void Update()
    {
        if (isCoolDownMask1)
        {
            CoolDownCounter1 -= Time.deltaTime;
            // Example: a duration of 5 with 2.5 seconds left gives a fill of 0.5.
            value1 = CoolDownCounter1 / CoolDownDuration1;
            UpdateMaskValue(value1, Mask1);
            CleanUpMask(1);
        }
        if (isCoolDownMask2)
        {
            CoolDownCounter2 -= Time.deltaTime;
            value2 = CoolDownCounter2 / CoolDownDuration2;
            UpdateMaskValue(value2, Mask2);
            CleanUpMask(2);
        }
    }

    private void UpdateMaskValue(float value, Image Mask)
    {
        if (Mask != null)
        {
            Mask.fillAmount = value;
        }
    }

    /// <summary>
    /// Resets a slot only once its counter is at or below zero and otherwise does nothing, so
    /// Update can call it every frame.
    /// </summary>
    private void CleanUpMask(int index)
    {
        switch (index)
        {
            case 1:
                if (CoolDownCounter1 <= 0f)
                {
                    isCoolDownMask1 = false;
                    value1 = 0f;
                    UpdateMaskValue(value1, Mask1);
                    CoolDownCounter1 = CoolDownDuration1;
                }
                break;
            case 2:
                if (CoolDownCounter2 <= 0f)
                {
                    isCoolDownMask2 = false;
                    value2 = 0f;
                    UpdateMaskValue(value2, Mask2);
                    CoolDownCounter2 = CoolDownDuration2;
                }
                break;
        }
    }
}
