/*
 * Highlights a menu button while the pointer is over it by enabling its Image, switching its TMP
 * text colour and playing a hover sound. Leaving hides the Image and restores the normal colour.
 * Awake sets the starting text colour from whether the Image is enabled. Selection events are
 * received but take no action, and ClickAudio plays the click sound when called.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ButtonHoverEffect : MonoBehaviour, IPointerEnterHandler, ISelectHandler, IPointerExitHandler, IDeselectHandler
{
    [Header("文字颜色配置")]
    public Color normalTextColor = Color.white; // 未选中时文字颜色

    public Color highlightedTextColor = Color.black; // 选中时文字颜色

    private TMP_Text buttonText; // TMP文本组件引用

    private Image buttonImage;
    public AudioSource audioSource; // 音频源

    public AudioClip chooseSound; // 选择音效

    public AudioClip clickSound; // 点击音效

    void Awake()
    {
        //获取组件引用
        buttonImage = GetComponent<Image>();
        // Replaces any AudioSource assigned in the Inspector with the one on this object.
        audioSource = GetComponent<AudioSource>();
        buttonText = GetComponentInChildren<TMP_Text>();
        //初始状态
        if (buttonImage.enabled == false)
        {
            UpdateTextColor(false);
        }
        else
        {
            UpdateTextColor(true);
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Waits one frame, then shows the highlight only if this button is the EventSystem's selected
    /// object and its Image is still off.
    /// </summary>
    IEnumerator CheckInitialState()
    {
        yield return null; // 等待一帧确保UI初始化完成

        // 检查是否为初始选中元素
        if (EventSystem.current != null
            && EventSystem.current.currentSelectedGameObject == gameObject
            && buttonImage.enabled == false)
        {
            ShowHighlight();
        }
    }

    private void ShowHighlight()
    {
        buttonImage.enabled = true;
        UpdateTextColor(true);
        if (chooseSound != null && audioSource != null)
        {
            // 播放鼠标悬浮音效
            audioSource.PlayOneShot(chooseSound);
        }
        Debug.Log(EventSystem.current.currentSelectedGameObject);
    }

    public void HideHighlight()
    {
        buttonImage.enabled = false;
        UpdateTextColor(false);
    }

    public void OnPointerEnter(PointerEventData eventData) => ShowHighlight();

    public void OnSelect(BaseEventData eventData)
    { }

    public void OnPointerExit(PointerEventData eventData) => HideHighlight();

    public void OnDeselect(BaseEventData eventData)
    { }

    public void ClickAudio()
    {
        if (clickSound != null && audioSource != null)
        {
            // 播放点击音效
            audioSource.PlayOneShot(clickSound);
        }
    }

    // 更新文字颜色
    public void UpdateTextColor(bool isHighlighted)
    {
        // Returns early when no TMP_Text child was found, so no colour is applied.
        if (buttonText == null)
        {
            return;
        }

        buttonText.color = isHighlighted ? highlightedTextColor : normalTextColor;
    }
}
