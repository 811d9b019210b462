/*
 * Drives a charge glow on the weapon sprite's material. Start gives the sprite its own copy of the
 * material, with the effect keyword off and progress at 0. QuickCharge turns the keyword on, sets
 * a colour mode and ramps _ChargeProgress from 0 to 1 over 0.2 s. EndCharge fades progress from
 * its current value to 0 over 0.3 s, then turns the keyword off. Each entry point stops the
 * tracked routine before starting its own, so only one of the two runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponEffectController : MonoBehaviour
{
    public Material weaponMat;  //兵器材质
    public SpriteRenderer weaponSprite; //兵器渲染组件

    private Coroutine currentRoutine;   //当前正在进行的协程

    //初始化
    private void Start()
    {
        // The copy keeps keyword and property changes on this renderer instead of every renderer
        // that shares the material; OnDestroy destroys it.
        weaponMat = new Material(weaponSprite.sharedMaterial);    //获取共享的兵器材质
        weaponSprite.material = weaponMat;    //设置兵器材质
        weaponMat.DisableKeyword("ENABLE_EFFECT");    //禁用shader正式功能
        weaponMat.SetFloat("_ChargeProgress", 0f);  //设置进度
    }


    //快速连接颜色
    public void QuickCharge(int targetColorMode)
    {
        if (currentRoutine != null) StopCoroutine(currentRoutine);  //停止协程
        Debug.LogWarning("启动shader特效");
        weaponMat.EnableKeyword("ENABLE_EFFECT");   //启动shader特效
        SetColorModeImmediately(targetColorMode);   //设置颜色
        currentRoutine = StartCoroutine(QuickChargeRoutine());  //启动新的协程
    }

    //立即设置颜色
    public void SetColorModeImmediately(int targetMode)
    {
        // Modes outside 0–3 are clamped: 5 becomes 3 and -1 becomes 0.
        weaponMat.SetFloat("_ColorMode", Mathf.Clamp(targetMode, 0, 3));    //设置颜色模式
    }

    public void EndCharge()
    {
        if (currentRoutine != null) StopCoroutine(currentRoutine);  //停止协程
        currentRoutine = StartCoroutine(FadeOutEffect());   //启动渐隐效果
    }

    //快速充能协程
    IEnumerator QuickChargeRoutine()
    {
        float duration = 0.2f;  //持续时间
        float currentTime = 0f; //当前时间
        weaponMat.SetFloat("_ChargeProgress", 0f);  //设置进度

        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;  //更新时间
            float progress = Mathf.Clamp01(currentTime / duration); //计算进度
            weaponMat.SetFloat("_ChargeProgress", progress);    //设置进度
            yield return null;
        }

        weaponMat.SetFloat("_ChargeProgress", 1f);  //设置进度
    }

    IEnumerator FadeOutEffect() //效果渐隐协程
    {
        float fadeDuration = 0.3f;  //渐隐持续时间
        float startProgress = weaponMat.GetFloat("_ChargeProgress");    //获取当前进度
        float currentTime = 0f; //当前时间
        while (currentTime < fadeDuration)
        {
            currentTime += Time.deltaTime;  //更新时间
            float progress = Mathf.Clamp01(1f - (currentTime / fadeDuration)); //计算进度
            // The fade scales from wherever the charge stood, so ending at progress 0.5 fades from
            // 0.5 to 0 instead of jumping to 1 first.
            weaponMat.SetFloat("_ChargeProgress", startProgress * progress);
            yield return null;
        }

        weaponMat.DisableKeyword("ENABLE_EFFECT");  //禁用shader正式功能
        weaponMat.SetFloat("_ChargeProgress", 0f);  //设置进度
    }

    private void OnDestroy()
    {
        if (weaponMat != null) Destroy(weaponMat);  //销毁兵器材质
    }
}
