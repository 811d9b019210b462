/*
 * Runs the pre-fight countdown on Start. It raises a prepare sound, waits 0.3 real seconds,
 * freezes time with timeScale 0, and shows 3, 2 and 1 one second apart. It then shows the fight
 * image while the backdrop fades and the BGM clip is raised. A second later all images hide, and
 * unless the pause panel is active in the hierarchy, time resumes and BeginToFight is invoked. All
 * waits use real time because the game is frozen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PrepareToFight : MonoBehaviour
{
    [SerializeField] private float fadeDuration;

    [Header("图片")] 
    [SerializeField] Image three;
    [SerializeField] Image two;
    [SerializeField] Image one;
    [SerializeField] Image fight;
    [SerializeField] Image backGround;
    
    public GameObject pausePanel;
    //图片显示
    private void Start()
    {
        StartCoroutine(WaitSwitchImage());
    }
    
    /// <summary>
    /// Indexes 3, 2 and 1 show the matching number and 0 shows the fight image, each together with
    /// the background; 4 hides all five images, and any other value changes nothing.
    /// </summary>
    private void SwitchImage(int  index)
    {
        switch (index)
        {
            case 0:
                three.enabled = false;
                two.enabled = false;
                one.enabled = false;
                fight.enabled = true;
                backGround.enabled = true;
                break;
            case 1:
                three.enabled = false;
                two.enabled = false;
                one.enabled = true;
                fight.enabled = false;
                backGround.enabled = true;
                break;
            case 2:
                three.enabled = false;
                two.enabled = true;
                one.enabled = false;
                fight.enabled = false;
                backGround.enabled = true;
                break;
            case 3:
                three.enabled = true;
                two.enabled = false;
                one.enabled = false;
                fight.enabled = false;
                backGround.enabled = true;
                break;
            case 4:
                three.enabled = false;
                two.enabled = false;
                one.enabled = false;
                fight.enabled = false;
                backGround.enabled = false;
                break;
        }
    }

    #region 音频

    [Header("事件监听")]
    public AudioEvent UIAudioEvent;
    public AudioEvent BGMAudioEvent;

    [Header("音频")] 
    public AudioClip prepareClip;
    public AudioClip BGM;

    #endregion

    [Header("事件")] public UnityEvent BeginToFight;

    private IEnumerator WaitSwitchImage()
    {
        //等待音频播放
        UIAudioEvent.RaisedEvent(prepareClip);
        yield return new WaitForSecondsRealtime(0.3f);
        
        // With time frozen, only the real-time waits and the unscaled fade below keep running.
        Time.timeScale = 0f;
        SwitchImage(3);
        yield return new WaitForSecondsRealtime(1f);
        SwitchImage(2);
        yield return new WaitForSecondsRealtime(1f);
        SwitchImage(1);
        yield return new WaitForSecondsRealtime(1f);
        SwitchImage(0);
        // The fade runs alongside the rest of this routine and is not awaited.
        StartCoroutine(FadeOut());
        
        BGMAudioEvent.RaisedEvent(BGM);
        
        yield return new WaitForSecondsRealtime(1f);
        SwitchImage(4);
        // If the pause panel is open, time stays at 0 and this routine does not raise
        // BeginToFight.
        if (!pausePanel.activeInHierarchy)
        {
            Time.timeScale = 1f;
            BeginToFight.Invoke();
        }
    }

    private IEnumerator FadeOut()
    {
        float timer = 0;
        while (timer < fadeDuration)
        {
            // Fades the dark grey backdrop from alpha 0.5 toward 0; SwitchImage(4) disables the
            // image one second after the fade starts, whatever fadeDuration is.
            backGround.color = new Color(0.140f, 0.140f, 0.140f, Mathf.Lerp(0.5f, 0f, timer / fadeDuration));
            timer += Time.unscaledDeltaTime;
            yield return null;
        }
    }
}
