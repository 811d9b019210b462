/*
 * Toggles a content panel and a background image for one button: Start hides the panel and hooks
 * the click, ActivateContent shows both, DeactivateContent hides both and clears the highlight
 * through ButtonHoverEffect, and a click stores this instance in a static field shared by all
 * instances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HoverShowRecord : MonoBehaviour, IPointerExitHandler
{
    public GameObject content; // 引用需要显示/隐藏的内容

    private Button button; // 自身的Button组件
    public Image buttonBackImage;

    private ButtonHoverEffect buttonHoverEffect;

    private static HoverShowRecord hoverShowRecord;
    void Start()
    {
        // 检查content是否存在，并将其设为不可见
        if (content != null)
        {
            content.SetActive(false);
        }

        button = GetComponent<Button>();
        buttonHoverEffect = GetComponent<ButtonHoverEffect>();
        button.onClick.AddListener(OnButtonClicked);



    }

    public void ActivateContent()
    {
        // With content unassigned, neither method touches the background image either.
        if (content != null)
        {
            content.SetActive(true);
            buttonBackImage.enabled = true;
        }
    }
    public void DeactivateContent()
    {
        if (content != null)
        {
            content.SetActive(false);
            buttonHoverEffect.HideHighlight();
            buttonBackImage.enabled = false;
        }
    }

    private void OnButtonClicked()
    {
        if (hoverShowRecord != this)
        {
            hoverShowRecord = this;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // 通知按钮不再被选中
        if (buttonBackImage.enabled==true)
        {
            buttonHoverEffect.UpdateTextColor(true);
        }
        else
        {
            buttonHoverEffect.UpdateTextColor(false);
        }
    }

}
