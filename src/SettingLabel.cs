/*
 * Runs one settings tab. Start hides its content panel and hooks the button click, which hands
 * this tab to ContentManager.Instance so that any previously open tab is closed first. The manager
 * then calls SetUpSettingContent to show the panel and background image, and later calls
 * DeactivateContent to hide them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingLabel : MonoBehaviour, IPointerExitHandler
{
    public GameObject content; // 引用需要显示/隐藏的内容

    private Button button; // 自身的Button组件
    public Image buttonBackImage;

    private ButtonHoverEffect buttonHoverEffect;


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

    private void OnDestroy()
    {
        
    }

    private void OnButtonClicked()
    {
        // 如果有已激活的设置，关闭它
        if (ContentManager.Instance != null)
        {
            ContentManager.Instance.OpenSettingContent(this);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        
        // Opens the panel directly without going through ContentManager, so activeSetting is not
        // updated and another open tab stays open.
        SetUpSettingContent();
        
    }

    public void SetUpSettingContent()
    {
        if (content != null)
        {
            content.SetActive(true);
            buttonBackImage.enabled= true;
        }
    }
    public void DeactivateContent()
    {
        if(content != null)
        {
            content.SetActive(false);
            buttonHoverEffect.HideHighlight();
            buttonBackImage.enabled= false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {

        // 通知按钮不再被选中
        if (buttonBackImage.enabled == true)
        {
            buttonHoverEffect.UpdateTextColor(true);
        }
        else
        {
            buttonHoverEffect.UpdateTextColor(false);
        }
    }
  
}
