/*
 * Copies the finished fight's counters from the CountManager singleton, and the difficulty from
 * the CombatRecord asset, into TextMeshPro labels. It does this only when DisplayTimeData is
 * called; nothing here refreshes on its own.
 */
using TMPro;
using UnityEngine;

public class BattleData : MonoBehaviour
{
    [Header("当前boss的难度")]
    public TMP_Text currentBossDifficulty;

    [Header("记录的战斗数据")]
    public TMP_Text ballCount;
    public TMP_Text cumulativeHarm;             //累计造成伤害
    public TMP_Text maximumDamagePerShot;
    public TMP_Text cumulativeInjury;          //累计受到伤害
    public TMP_Text medicineCount;          //吃药次数
    public TMP_Text drinkCount;            //喝酒次数
    public TMP_Text perfectDodgeCount;
    public TMP_Text parryCount;            //弹反次数
    public TMP_Text fourBallCount;          //四段攻击次数

    [Header("战斗数据SO")]
    public CombatRecord combatRecord;

    /// <summary>
    /// Every label, combatRecord and CountManager.Instance must be assigned before this runs,
    /// because each is dereferenced without a check.
    /// </summary>
    public void DisplayTimeData()
    {
        currentBossDifficulty.text = combatRecord.difficulty;

        ballCount.text = CountManager.Instance.ballCount.ToString();
        cumulativeHarm.text = CountManager.Instance.cumulativeHarm.ToString();
        maximumDamagePerShot.text = CountManager.Instance.maximumDamagePerShot.ToString();
        cumulativeInjury.text = CountManager.Instance.cumulativeInjury.ToString();
        medicineCount.text = CountManager.Instance.medicineCount.ToString();
        drinkCount.text = CountManager.Instance.drinkCount.ToString();
        perfectDodgeCount.text = CountManager.Instance.perfectDodgeCount.ToString();
        parryCount.text = CountManager.Instance.parryCount.ToString();
        // The stored heavy-attack count is split into groups of four with integer division, so 10
        // becomes 2 and any remainder short of a full group is dropped.
        fourBallCount.text = (CountManager.Instance.fourBallHeavyATKCount / 4).ToString();
    }
}
