/*
 * Keeps one instance across scene loads. A later copy destroys its own GameObject in Awake, and
 * the first is stored in the static field and marked DontDestroyOnLoad.
 */
using UnityEngine;

/// <summary>
/// 存储最危险的关卡，保证MediumEvent期间数据是永久键值对，即过场景不会被销毁
/// </summary>
public class ToughLevelManager : MonoBehaviour
{
    public static ToughLevelManager toughLevelManager;

    private int toughLevel;

    private void Awake()
    {
        // 初始化实例
        if (toughLevelManager != null && toughLevelManager != this)
        {
            Destroy(gameObject); // 防止场景中出现多个实例
        }
        else
        {
            toughLevelManager = this;
            DontDestroyOnLoad(gameObject); // 使其在场景切换时不被销毁
        }
    }


}
