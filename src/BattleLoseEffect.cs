/*
 * Plays the defeat sequence. After a two-second real-time pause, a full-screen panel fades to
 * black and a sound is raised through an AudioEvent. A game-over image appears 1.2 real seconds
 * later. Both images start hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleLoseEffect : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Image fadePanel;
    [SerializeField] Image gameOverImage;

    [Header("Settings")]
    public float fadeDuration;

    public AudioEvent audioEvent;
    public AudioClip baizhenClip;
    
    private void Awake()
    {
    }

    private void Start()
    {
        fadePanel.enabled = false;
        gameOverImage.enabled = false;
    }

    public void TriggerGameOver()
    {
        // 2.启动协程
        if (!fadePanel.enabled)
        {
            // The routine enables the panel at its start, so repeat calls while it runs, or after
            // it ends, do nothing.
            StartCoroutine(GameOverRoutine());
        }
    }

    private IEnumerator GameOverRoutine()
    {
        fadePanel.color = Color.clear;
        fadePanel.enabled = true;
        // 1.等待2秒
        yield return new WaitForSecondsRealtime(2f);

        // 2. 淡入黑幕效果
        float timer = 0f;
        while (timer < fadeDuration)
        {
            fadePanel.color = new Color(0f, 0f, 0f, Mathf.Lerp(0f, 1f, timer / fadeDuration));
            // The fade advances by scaled Time.deltaTime, unlike the real-time waits, so its speed
            // follows Time.timeScale.
            timer += Time.deltaTime;
            yield return null;
        }

        audioEvent.RaisedEvent(baizhenClip);
        // 3. 显示GAME OVER文字
        // 3.1等待1.2秒
        yield return new WaitForSecondsRealtime(1.2f);
        gameOverImage.enabled = true;
    }
}
