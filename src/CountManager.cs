using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 记录玩家战斗过程中每场战斗期间击发子弹数、累计伤害、单发最大伤害和暴击伤害
/// </summary>
public class CountManager : MonoBehaviour
{
    /// <summary>
    /// A single instance is kept across scenes, and the first one created wins.
    /// </summary>
    public static CountManager Instance { get; private set; }
    public UIManager uIManager;

    [Header("第一列数据")]
    /// <summary>
    /// 子弹数
    /// </summary>
    public int ballCount;
    /// <summary>
    /// 累计伤害
    /// </summary>
    public int cumulativeHarm;
    /// <summary>
    /// 单发最大伤害
    /// </summary>
    public int maximumDamagePerShot;
    /// <summary>
    /// 暴击伤害
    /// </summary>
    public int criticalHitDamage;
    /// <summary>
    /// 累计受损
    /// </summary>
    public int cumulativeInjury;

    [Header("第二列数据")]
    /// <summary>
    /// 回复药剂计数
    /// </summary>
    public int medicineCount;
    /// <summary>
    /// 药剂计数
    /// </summary>
    public int drinkCount;
    /// <summary>
    /// 完美闪避计数
    /// </summary>
    public int perfectDodgeCount;
    /// <summary>
    /// 弹刀计数
    /// </summary>
    public int parryCount;
    /// <summary>
    /// 四球蓄力攻击计数
    /// </summary>
    public int fourBallHeavyATKCount;

    [Header("法术数据")]
    // 法术计数
    public int fashu1_Count;
    public int fashu2_Count;
    public int fashu3_Count;
    public int fashu4_Count;

    [Header("精魄数据")]
    // 精魄计数
    public int jingPoCount;

    private void Awake()
    {
        // 初始化实例
        if (Instance != null && Instance != this)
        {
            // A later copy destroys itself, so its values never replace the live instance.
            Destroy(gameObject); // 防止场景中出现多个实例
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject); // 使其在场景切换时不被销毁
        }
    }

    void Start()
    {
        // Start runs once for the persisting instance, so these zeroes apply only on first load.
        // The spell counts and jingPoCount are not cleared here.
        ballCount = 0;
        cumulativeHarm = 0;
        maximumDamagePerShot = 0;
        criticalHitDamage = 0;
        cumulativeInjury = 0;
        medicineCount = 0;
        drinkCount = 0;
        perfectDodgeCount = 0;
        parryCount = 0;
        fourBallHeavyATKCount = 0;
    }
}
