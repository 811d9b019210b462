/*
 * Only holds inspector references for a best-record display: the combat record asset, two prompt
 * texts and one object per difficulty level.
 */
using TMPro;
using UnityEngine;

public class DaSheng_BestRecord : MonoBehaviour
{
    [Header("存储战绩数据的SO")]
    public CombatRecord combatRecord;

    [Header("提示语")]
    public TMP_Text haveATry;
    public TMP_Text bestRecord;

    [Header("对应难度的记录")]
    public GameObject xingzhe_best_record;
    public GameObject rusheng_best_record;
    public GameObject qitian_best_record;
}
