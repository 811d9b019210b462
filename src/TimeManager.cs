/*
 * Times a boss fight and keeps a best time for each boss and difficulty. StartTimer stamps
 * unscaled time, Update redraws the elapsed time into two text fields each frame, and StopTimer
 * freezes it. On a win it compares against the PlayerPrefs record, saves a faster time and toggles
 * the new-record visuals. Boss and difficulty are read from the CombatRecord asset in Start.
 * Instance is a static singleton.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TimeManager : MonoBehaviour
{
    //单例模式
    public static TimeManager Instance;

    [Header("计时设置")]
    public TMP_Text speedText_1;
    public TMP_Text speedText_2;

    [Header("新纪录提示")]
    public GameObject panel_new;
    public GameObject anim_new;

    public float pointedBestTime;

    private bool _isTimerRunning;
    private float _timerStart;
    private float _finalTime;
    //SO提供的boss额外难度信息
    private string _currentBoss;
    private string _currentDifficulty;

    [Header("SO")]
    public CombatRecord combatRecord;

    private void Awake()
    {
        // 初始化单例
        if (Instance != null && Instance != this)
        {
            // Destroy(this) removes only this component from a second copy; its GameObject stays.
            Destroy(this);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        _currentBoss = combatRecord.boss_name;
        _currentDifficulty = combatRecord.difficulty;
    }

    public void StartTimer()
    {
        // Both start and elapsed time use Time.unscaledTime, so the clock keeps counting while
        // timeScale is 0 during pause.
        _isTimerRunning = true;

        // 记录计时开始的时间
        _timerStart = Time.unscaledTime;
    }
    private void Update()
    {
        if (_isTimerRunning)
        {
            float elapsedTime = Time.unscaledTime - _timerStart;
            UpdateTimer(elapsedTime);
        }
    }

    public void StopTimer(bool isEnemyDie)
    {
        _isTimerRunning = false;
        _finalTime = Time.unscaledTime - _timerStart;
        if (isEnemyDie)
        {
            SaveRecord(_currentBoss, _currentDifficulty, _finalTime);
        }
    }
    void SaveRecord(string boss, string difficulty, float time)
    {
        // A missing key reads as positive infinity, so the first win for a boss and difficulty
        // always sets a record.
        string recordKey = boss + "-" + difficulty;
        float oldRecord = PlayerPrefs.GetFloat(recordKey, float.PositiveInfinity);
        Debug.Log(oldRecord);
        if (time < oldRecord)
        {
            PlayerPrefs.SetFloat(recordKey, time);
            PlayerPrefs.Save();
            panel_new.SetActive(true);
            anim_new.SetActive(true);
            Debug.Log("新纪录");
        }
        else
        {
            panel_new.SetActive(false);
            anim_new.SetActive(false);
            Debug.Log("旧纪录");
        }
    }

    public string LoadBestTime(string bossName, string difficulty)
    {
        string recordKey = bossName + "-" + difficulty;
        float t = PlayerPrefs.GetFloat(recordKey, float.PositiveInfinity);
        // With no record stored the infinity default turns into an empty string.
        return DisplayFormattedTime(t);
    }
    void UpdateTimer(float time)
    {
        speedText_1.text = DisplayFormattedTime(time);
        speedText_2.text = speedText_1.text;
    }

    public string DisplayFormattedTime(float timeInSeconds)
    {
        //不是正无穷大
        if (timeInSeconds != float.PositiveInfinity)
        {
            // The cast binds before the division, so whole seconds are divided as ints: 125.4567 s
            // gives 2 min, 5 s and (int)125456.7 % 1000 = 456 ms, shown as "02:05:456".
            int minutes = (int)timeInSeconds / 60;
            int seconds = (int)timeInSeconds % 60;
            int milliseconds = (int)(timeInSeconds * 1000) % 1000;
            return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
        }
            return "";
    }

    public void ResetRecord(string boss, string difficulty)
    {
        string recordKey = boss + "-" + difficulty;
        // After deletion LoadBestTime returns the empty string again and the next win sets a fresh
        // record.
        PlayerPrefs.DeleteKey(recordKey);
        PlayerPrefs.Save();
    }

    public void DonotDisplayTime()
    {
        speedText_1.text = "";
        speedText_2.text = "";
    }
}
