/*
 * Loads and saves which Prefab value is current. GetBallPrefab reads a saved name from PlayerPrefs
 * and calls the matching setter. Each setter sets currentPrefab and currentPrefabName together and
 * writes that same name back, so the stored key always holds one of four fixed names. With no
 * saved key, it falls back to the first setter, which also saves the default.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Setting/ChosenBallPrefab")]
public class ChosenBallPrefab : ScriptableObject
{
    public Prefab currentPrefab;
    /// <summary>
    /// PlayerPrefs key read by the loader and written by all four setters.
    /// </summary>
    private const string CURRENT_CHOSEN_SKILL_PREFAB = "current_chosen_skill_prefab";
    public string currentPrefabName;

    public void GetBallPrefab()
    {
        // 检查本地存储中是否有当前选中技能的记录
        if (PlayerPrefs.HasKey(CURRENT_CHOSEN_SKILL_PREFAB))
        {
            //根据记录更新当前选中技能
            string skillName = PlayerPrefs.GetString(CURRENT_CHOSEN_SKILL_PREFAB);
            // A saved name that matches no case leaves currentPrefab, currentPrefabName and the
            // stored key unchanged.
            switch (skillName)
            {
                case "三棍合一":
                    SetThreeRandomBall();
                    break;
                case "全劈棍":
                    SetSlashOnlyBall();
                    break;
                case "全立棍":
                    SetStandOnlyBall();
                    break;
                case "全戳棍":
                    SetJabOnlyBall();
                    break;
            }
        }
        else
        {
            // 如果没有记录，使用默认技能
            SetThreeRandomBall();
        }
    }

    public void SetThreeRandomBall()
    {
        currentPrefab = Prefab.prefab1;
        currentPrefabName = "三棍合一";
        PlayerPrefs.SetString(CURRENT_CHOSEN_SKILL_PREFAB, "三棍合一");
        PlayerPrefs.Save();
    }

    public void SetSlashOnlyBall()
    {
        currentPrefab = Prefab.prefab2;
        currentPrefabName = "全劈棍";
        PlayerPrefs.SetString(CURRENT_CHOSEN_SKILL_PREFAB, "全劈棍");
        PlayerPrefs.Save();
    }

    public void SetStandOnlyBall()
    {
        currentPrefab = Prefab.prefab3;
        currentPrefabName = "全立棍";
        PlayerPrefs.SetString(CURRENT_CHOSEN_SKILL_PREFAB, "全立棍");
        PlayerPrefs.Save();
    }

    public void SetJabOnlyBall()
    {
        currentPrefab = Prefab.prefab4;
        currentPrefabName = "全戳棍";
        PlayerPrefs.SetString(CURRENT_CHOSEN_SKILL_PREFAB, "全戳棍");
        PlayerPrefs.Save();
    }
}
