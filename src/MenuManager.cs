/*
 * Drives the boss-select menu. SetBoss passes the boss index to the three difficulty long-press
 * buttons, swaps from the record view to the difficulty choice, and shows that boss's picture and
 * record object. BackToChooseBoss reverses the swap, and Show_Best_Record_by_menuManager hands a
 * level to whichever record object is active.
 */
using DG.Tweening;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    [Header("长按按钮")]
    public LongPressToBegin xingzhe_longPressToBegin;
    public LongPressToBegin rusheng_longPressToBegin;
    public LongPressToBegin qitian_longPressToBegin;

    [Header("菜单显示")]
    public GameObject chooseDiffculty; // 选择三种LV的难度按钮
    public GameObject repeatBattle;    // 过去战绩显示界面

    [Header("战绩数据")]
    public GameObject daSheng_BossRecord;
    public GameObject hXF_BossRecord;

    [Header("Boss的影神图")]
    public GameObject daShengCanQu_picture;
    public GameObject tigerPioneer_picture;

    // 传递bossIndex
    public void SetBoss(int bossIndex)
    {
        chooseDiffculty.SetActive(true);
        repeatBattle.SetActive(false);

        xingzhe_longPressToBegin.SetBoss(bossIndex);
        rusheng_longPressToBegin.SetBoss(bossIndex);
        qitian_longPressToBegin.SetBoss(bossIndex);

        // Only 1 and 2 change the pictures and records. Any other index still reaches the buttons
        // and opens the difficulty choice, but leaves the pictures and records as they were.
        switch (bossIndex)
        {
            case 1:
                daShengCanQu_picture.SetActive(true);
                tigerPioneer_picture.SetActive(false);
                daSheng_BossRecord.SetActive(true);
                hXF_BossRecord.SetActive(false);
                break;
            case 2:
                tigerPioneer_picture.SetActive(true);
                daShengCanQu_picture.SetActive(false);
                hXF_BossRecord.SetActive(true);
                daSheng_BossRecord.SetActive(false);
                break;
        }
    }

    // 返回选择Boss界面
    public void BackToChooseBoss()
    {
        // The record objects stay as they are, so the next best-record call still goes to the last
        // chosen boss.
        tigerPioneer_picture.SetActive(false);
        daShengCanQu_picture.SetActive(false);
        chooseDiffculty.SetActive(false);
        repeatBattle.SetActive(true);
    }
    /// <summary>
    /// 框选SOS难度后，显示对应难度的最佳信息（布料和文本）
    /// </summary>
    /// <param name="levelIndex"></param>
    public void Show_Best_Record_by_menuManager(int levelIndex)
    {
        BestRecord daSheng_BestRecord = daSheng_BossRecord.GetComponent<BestRecord>();
        BestRecord hXF_BestRecord = hXF_BossRecord.GetComponent<BestRecord>();

        // daSheng is checked first, so it alone is called if both are active. If neither is
        // active, nothing happens.
        if (daSheng_BossRecord.activeSelf)
        {
            daSheng_BestRecord.Show_Best_Record(levelIndex);
        }
        else if (hXF_BossRecord.activeSelf)
        {
            hXF_BestRecord.Show_Best_Record(levelIndex);
        }
    }
}
