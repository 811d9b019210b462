/*
 * Tints a full-screen fade image whenever the FadeEvent asset is raised, tweening the image's
 * colour with DOTween to the requested target over the given duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadeCanvas : MonoBehaviour // 场景渐变UI画布
{
    public Image fadeImage;

    [Header("事件监听")]
    public FadeEvent fadeEvent; // 场景渐变的广播监听

    private void OnEnable()
    {
        fadeEvent.OnEventRaised += OnFadeEvent; // 事件监听绑定
    }

    private void OnDisable()
    {
        fadeEvent.OnEventRaised -= OnFadeEvent; // 取消事件监听绑定
    }

    private void OnFadeEvent(Color targetColor, float duration, bool fadeIn) // 输入要淡出的颜色
    {
        fadeImage.DOBlendableColor(targetColor, duration); // 通过动画调用来实现淡出效果
    }
}
