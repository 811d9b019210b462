/*
 * Each time the object is enabled, it plays the named states on the tough, time and background
 * animators and shows the difficulty from the CombatRecord asset. The new-record animation starts
 * half a second later.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Record : MonoBehaviour
{
    [Header("当前boss的难度")]
    public TMP_Text currentBossDifficulty;
    public TMP_Text timeSpeed;

    [Header("动画组件")]
    public Animator toughAnim;
    public Animator timeAnim;
    public Animator newRecordAnim;
    Animator record_background_anim;

    [SerializeField] private string backGroundAnimation;
    [SerializeField] private string toughAnimation;
    [SerializeField] private string timeAnimation;
    [SerializeField] private string newRecordAnimation;

    [Header("战斗数据SO")]
    public CombatRecord combatRecord;
    
    private void Awake()
    {
        // The background animator comes from this same object; the others are assigned, and each
        // is skipped when missing.
        record_background_anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        if (toughAnim != null)
        {
            toughAnim.Play(toughAnimation);
        }
        if (timeAnim != null)
        {
            timeAnim.Play(timeAnimation);
        }
        if (newRecordAnim != null)
        {
            StartCoroutine(NewSignDelay());
        }
        if (record_background_anim != null)
        {
            record_background_anim.Play(backGroundAnimation);
        }

        //显示当前boss战斗难度
        currentBossDifficulty.text = combatRecord.difficulty;
    }

    private IEnumerator NewSignDelay()
    {
        // This is a scaled wait, so the delay stretches or stalls with Time.timeScale.
        yield return new WaitForSeconds(0.5f);
        newRecordAnim.Play(newRecordAnimation);
    }
}
