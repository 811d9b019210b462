/*
 * Keeps one shared instance that tracks the open SettingLabel and closes the previous one before
 * opening another, so only one settings panel is open through it at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ContentManager : MonoBehaviour
{
    public static ContentManager Instance;
    public SettingLabel activeSetting;

    private void Awake()
    {
        // 单例模式
        if (Instance != null && Instance != this)
        {
            // Destroys only this duplicate component; its GameObject stays.
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }

    public void OpenSettingContent(SettingLabel setting)
    {
        // 如果已经有激活的设置，先关闭它
        if (activeSetting != null && activeSetting != setting)
        {
            activeSetting.DeactivateContent();
            Debug.Log("activeSetting.DeactivateContent()");
        }

        // 激活新的设置
        if (setting != null)
        {
            activeSetting = setting;
            activeSetting.SetUpSettingContent();       
        }
    }
    public void CloseActiveSetting()
    {
        if (activeSetting != null)
        {
            activeSetting.DeactivateContent();
            activeSetting = null;
        }
    }
}
