/*
 * Shows the saved best time for the boss and difficulty held in combatRecord: each time the object
 * is enabled, a coroutine waits two frames, reads boss_name and difficulty, and asks TimeManager
 * for the matching record.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EachLevel_Record : MonoBehaviour
{
    public CombatRecord combatRecord;
    public TMP_Text TimeSpend;
    public void OnEnable()
    {
        StartCoroutine(WaitFor2Frames());
    }
    /// <summary>
    /// The two-frame delay lets values written into combatRecord in the same frame this object is
    /// enabled be read, rather than the earlier ones.
    /// </summary>
    private IEnumerator WaitFor2Frames()
    {
        // 等待当前帧结束
        yield return null;
        
        // 等待下一帧结束
        yield return null;
        
        string level = combatRecord.boss_name;
        string dif = combatRecord.difficulty;
        // Only the two boss names and three difficulty strings below are matched; any other pair
        // leaves TimeSpend showing its previous text.
        switch (level)
        {
            case "大圣残躯":
                switch (dif)
                {
                    case "行者":
                        TimeSpend.text = TimeManager.Instance.LoadBestTime("大圣残躯", "行者");
                        break;
                    case "入圣":
                        TimeSpend.text = TimeManager.Instance.LoadBestTime("大圣残躯", "入圣");
                        break;
                    case "齐天":
                        TimeSpend.text = TimeManager.Instance.LoadBestTime("大圣残躯", "齐天");
                        break;
                }
                break;
            case "虎先锋":
                switch (dif)
                {
                    case "行者":
                        TimeSpend.text = TimeManager.Instance.LoadBestTime("虎先锋", "行者");
                        break;
                    case "入圣":
                        TimeSpend.text = TimeManager.Instance.LoadBestTime("虎先锋", "入圣");
                        break;
                    case "齐天":
                        TimeSpend.text = TimeManager.Instance.LoadBestTime("虎先锋", "齐天");
                        break;
                }
                break;
        }
    }
}
