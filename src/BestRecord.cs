/*
 * Shows the stored best time for one of three difficulty modes of the boss named in combatRecord.
 * Show_Best_Record maps a level index to a mode label and asks TimeManager.Instance for that boss
 * and mode's best time. An empty result shows the haveATry prompt; any other result shows that
 * mode's record object and the bestRecord text. The two other mode objects are hidden in every
 * case.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BestRecord : MonoBehaviour
{
    [Header("存储战绩数据的SO")]
    public CombatRecord combatRecord;
    [Header("提示语")]
    public TMP_Text haveATry;
    public TMP_Text bestRecord;
    [Header("记录展示")]
    public GameObject xingzhe_record;
    public GameObject rusheng_record;
    public GameObject qitian_record;
    /// <summary>
    /// Index 1, 2 or 3 selects the mode label and its record object; for example, 2 looks up "入圣"
    /// and uses rusheng_record.
    /// </summary>
    public void Show_Best_Record(int levelIndex)
    {
        switch (levelIndex)
        {
            case 1:
                // An empty string is treated as no saved time, so the record object stays hidden
                // and the prompt is shown instead.
                if (TimeManager.Instance.LoadBestTime(combatRecord.boss_name, "行者") == "")
                {
                    xingzhe_record.SetActive(false);
                    haveATry.enabled = true;
                    bestRecord.enabled = false;
                }
                else
                {
                    xingzhe_record.SetActive(true);
                    haveATry.enabled = false;
                    bestRecord.enabled = true;
                    
                }
                // The time is fetched a second time here only to log it.
                Debug.Log(TimeManager.Instance.LoadBestTime(combatRecord.boss_name, "行者"));
                // Hiding the other two mode objects leaves the selected mode's record as the only
                // one that can be visible.
                rusheng_record.SetActive(false);
                qitian_record.SetActive(false);
                break;
                
            case 2:
                if (TimeManager.Instance.LoadBestTime(combatRecord.boss_name, "入圣") == "")
                {
                    rusheng_record.SetActive(false);
                    haveATry.enabled = true;
                    bestRecord.enabled = false;
                }
                else
                {
                    rusheng_record.SetActive(true);
                    haveATry.enabled = false;
                    bestRecord.enabled = true;
                    
                }
                Debug.Log(TimeManager.Instance.LoadBestTime(combatRecord.boss_name, "入圣"));
                xingzhe_record.SetActive(false);
                qitian_record.SetActive(false);
                break;
            case 3:
                if (TimeManager.Instance.LoadBestTime(combatRecord.boss_name, "齐天") == "")
                {
                    qitian_record.SetActive(false);
                    haveATry.enabled = true;
                    bestRecord.enabled = false;
                }
                else
                {
                    qitian_record.SetActive(true);
                    haveATry.enabled = false;
                    bestRecord.enabled = true;
                    
                }
                Debug.Log(TimeManager.Instance.LoadBestTime(combatRecord.boss_name, "齐天"));
                xingzhe_record.SetActive(false);
                rusheng_record.SetActive(false);
                break;
            // Any other index, such as 0, hides all three records but leaves both texts in their
            // previous state.
            default:
                xingzhe_record.SetActive(false);
                rusheng_record.SetActive(false);
                qitian_record.SetActive(false);
                break;
        }
    }
}
