/*
 * Fades this object's Image once, from transparent to fully opaque over fadeDuration seconds,
 * starting in Start and changing only the alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFadeIn : MonoBehaviour
{
    [Header("淡入设置")]
    public float fadeDuration;

    private Image targetImage;

    void Start()
    {
        targetImage = GetComponent<Image>();

        // Without an Image, the script logs an error and never starts the fade.
        if (targetImage == null)
        {
            Debug.LogError("未找到Image组件！请将脚本挂在有Image组件的对象上");
            return;
        }
        // 设置初始透明度为0
        targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 0);
        // 开始淡入
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn()
    {
        float elapsedTime = 0f;

        while (elapsedTime < fadeDuration)
        {
            // 计算当前透明度（从0到1）
            float alpha = Mathf.Lerp(0f, 1f, elapsedTime / fadeDuration);
            targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, alpha);

            // elapsedTime advances after the alpha is set, so the first frame shows 0; with
            // fadeDuration 2, the frame at 0.5 s shows 0.25.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // 确保最终完全不透明
        targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, 1f);
    }
}
