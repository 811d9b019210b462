/*
 * Drives the URP Vignette override on the first Volume found in the scene. The event handler and
 * the win effect only set the intensity and rounded fields, and Update pushes them into the
 * vignette every frame. Player health below a fifth of maximum gives intensity 0.3, otherwise 0.
 * The win effect sets a rounded 0.35, then after five real seconds fades it to 0 over half a
 * second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class LowHealthVignette : MonoBehaviour
{
    private Volume _volume;
    private Vignette _vignette;
    private float intensity;
    private bool rounded;

    private Coroutine _fadeCoroutine;
    
    [Header("事件监听")]
    public DataEvent dataEvent;

    private void Start()
    {
        _volume = FindObjectOfType<Volume>();
        // 安全获取特效组件
        if (_volume.profile.TryGet(out _vignette))
        {
            rounded = false;
            intensity = 0f;
        }
    }


    private void Update()
    {
        // TryGet leaves the out value null when the profile has no Vignette, so nothing is written
        // in that case.
        if (_vignette == null) return;
        _vignette.intensity.Override(intensity);
        _vignette.rounded.Override(rounded);
    }

    private void OnEnable()
    {
        dataEvent.onEventRaised += LowHealthCameraEffect;
    }
    
    private void OnDisable()
    {
        dataEvent.onEventRaised -= LowHealthCameraEffect;
    }

    
    public void LowHealthCameraEffect(Data data)
    {
        // 低血量时开启暗角效果
        if(data.CompareTag("Player")&&data.currentHealth<data.maxHealth / 5f)
        {
            // The threshold is a fifth of max health; with max 100 it is 20, so health 19 lands
            // here and 20 takes the next branch. Objects not tagged Player change nothing.
            intensity=0.3f;
            rounded = false;
        }
        else if(data.CompareTag("Player")&&data.currentHealth>=data.maxHealth / 5f)
        {
            intensity =  0f;
            rounded =false;
        }
    }


    // 战斗胜利时暗角效果
    public void BattleWinEffect()
    {
        // 先停止可能正在进行的协程
        if (_fadeCoroutine != null)
            StopCoroutine(_fadeCoroutine);
        // The earlier fade was stopped above so two fades never write intensity at once; the full
        // five-second hold starts over.
        intensity = 0.35f;
        rounded = true;
        // 开始渐变
        _fadeCoroutine = StartCoroutine(FadeVignette(0.5f, 0.35f));
    }

    private IEnumerator FadeVignette(float duration, float startIntensity)
    {
        yield return new WaitForSecondsRealtime(5f);
        float timer = 0f;
        while (timer < duration)
        {
            intensity = Mathf.Lerp(startIntensity, 0f, timer / duration);
            // Scaled delta time is used after a real-time wait, so the fade length follows
            // Time.timeScale.
            timer += Time.deltaTime;
            yield return null;
        }
        intensity = 0f;
        rounded = false;
        _fadeCoroutine = null;
    }
}
