/*
 * Drives the end-of-fight panels. On a win, the record object is shown after six real seconds and
 * filled by BattleData, then hidden three seconds later. After that the win panel fades in over
 * fadeTime and becomes interactive. On a loss, the game-over panel fades in after waiting duration
 * seconds. ClosePanel fades the win panel back out and deactivates it.
 */
using System.Collections;
using UnityEngine;

public class GameOver : MonoBehaviour
{
    /// <summary>
    /// Set by the two public entry points; SetUpOverPanel skips its delay only when this is true.
    /// </summary>
    private bool isWin;
    public float duration;

    public GameObject gameWinPanel;
    public GameObject gameOverPanel;
    public GameObject record;

    public BattleData battleData;

    public CanvasGroup gameWinCanvasGroup;
    public CanvasGroup gameOverCanvasGroup;
    public  float fadeTime = 1;

    private void Awake()
    {
        // The win group is looked up from its panel, replacing any inspector value, and starts
        // invisible and non-interactive; gameOverCanvasGroup is used as assigned.
        gameWinCanvasGroup =gameWinPanel.GetComponent<CanvasGroup>();
        gameWinCanvasGroup.alpha = 0;
        gameWinCanvasGroup.interactable = false;
        gameWinCanvasGroup.blocksRaycasts=false;
        gameWinPanel.SetActive(false);
    }

    public void SetUpGameWinPanel()
    {
        isWin = true;
        SetUpRecord();
    }

    public void SetUpGameLosePanel()
    {
        isWin=false;
        StartCoroutine(SetUpOverPanel());
    }

    public void SetUpRecord()
    {
        StartCoroutine(WaitRecordFade());
    }

    private IEnumerator WaitRecordFade()
    {
        yield return new WaitForSecondsRealtime(6f);
        record.SetActive(true);
        battleData.DisplayTimeData();

        yield return new WaitForSecondsRealtime(3f);
        record.SetActive(false);
        StartCoroutine(SetUpWinPanel());
    }

    private IEnumerator SetUpWinPanel()
    {
        gameWinPanel.SetActive(true);

        float elapsed = 0;
        while (elapsed < fadeTime)
        {
            gameWinCanvasGroup.alpha = Mathf.Lerp(0, 1, elapsed / fadeTime);
            // Unscaled time keeps the fade moving even when Time.timeScale is 0 or reduced.
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        // The loop exits with alpha still just below 1, so it is set exactly here before input is
        // enabled.
        gameWinCanvasGroup.alpha = 1;
        gameWinCanvasGroup.interactable = true;
        gameWinCanvasGroup.blocksRaycasts = true;
    }

    private IEnumerator SetUpOverPanel()
    {
        if (!isWin)
        {
            yield return new WaitForSecondsRealtime(duration);
        }

        gameOverPanel.SetActive(true);
        
        float elapsed = 0;
        while (elapsed < fadeTime)
        {
            gameOverCanvasGroup.alpha = Mathf.Lerp(0, 1, elapsed / fadeTime);
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        gameOverCanvasGroup.alpha = 1;
        gameOverCanvasGroup.interactable = true;
        gameOverCanvasGroup.blocksRaycasts = true;
    }

    public void ClosePanel()
    {
        StartCoroutine(ClosePanelRoutine());
    }

    private IEnumerator ClosePanelRoutine()
    {
        // Input is turned off before fading so the panel cannot be clicked while it disappears.
        gameWinCanvasGroup.interactable = false;
        gameWinCanvasGroup.blocksRaycasts = false;
        
        float elapsed = 0;
        // Fading starts from the current alpha, so closing during a fade-in continues from that
        // value instead of jumping to 1.
        float startAlpha = gameWinCanvasGroup.alpha;
        
        while (elapsed < fadeTime)
        {
            gameWinCanvasGroup.alpha = Mathf.Lerp(startAlpha, 0, elapsed / fadeTime);
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        gameWinCanvasGroup.alpha = 0f;
        gameWinPanel.SetActive(false);
    }
}
