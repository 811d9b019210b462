/*
 * Fades every child SpriteRenderer toward minAlpha and then back to full, writing alpha through
 * MaterialPropertyBlocks kept in an array parallel to the renderers. StartFade sets canFade, which
 * lets Update launch the fade coroutine. That coroutine ends by calling EndFade, which clears the
 * flag, stops running coroutines and starts the restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlphaController : MonoBehaviour
{
    [Header("透明度设置")]
    public float fadeDuration; // 渐变时间

    public float RestoreFadeDuration;
    public float minAlpha; // 最小透明度
    /// <summary>
    /// Filled in Awake from this object and its children; propBlocks uses the same indices, so the
    /// index given to SetRendererAlpha must match the renderer's position here.
    /// </summary>
    private SpriteRenderer[] characterRenderers; // 所有角色渲染器
    private MaterialPropertyBlock[] propBlocks; // 材质属性块数组
    public bool canFade;

    private void Awake()
    {
        characterRenderers = GetComponentsInChildren<SpriteRenderer>();
        InitializeMaterialBlocks();
    }

    void Start()
    {
        canFade = false;
    }

    private void Update()
    {
        if (canFade)
        {
            StartCoroutine(StartFadeAlpha());
        }
    }

    // 初始化材质属性块
    private void InitializeMaterialBlocks()
    {
        propBlocks = new MaterialPropertyBlock[characterRenderers.Length];
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            propBlocks[i] = new MaterialPropertyBlock();
            characterRenderers[i].GetPropertyBlock(propBlocks[i]);
        }
    }

    public void StartFade()
    {
        canFade = true;
    }

    public void EndFade()
    {
        canFade = false;
        // Stopping the fade coroutines first keeps them from writing alpha at the same time as the
        // restore.
        StopAllCoroutines();
        StartCoroutine(EndFadeAlpha());
    }

    // 逐渐降低透明度
    IEnumerator StartFadeAlpha()
    {
        float time = 0f;
        while (time < fadeDuration)
        {
            time += Time.deltaTime;
            // Interpolates from the renderer's own color alpha, which the property block leaves
            // unchanged; with that alpha 1, minAlpha 0.2 and fadeDuration 2, after 0.5 s the
            // factor is 0.25 and the alpha 0.8.
            float alpha = Mathf.Clamp01(time / fadeDuration);
            for (int i = 0; i < characterRenderers.Length; i++)
            {
                float newAlpha = Mathf.Lerp(characterRenderers[i].color.a, minAlpha, alpha);
                SetRendererAlpha(characterRenderers[i], newAlpha, i);
            }
            yield return null;
        }
        // Holds the faded value for 0.4 real seconds before restoring.
        yield return new WaitForSecondsRealtime(0.4f);
        EndFade();
    }

    // 逐渐恢复透明度
    IEnumerator EndFadeAlpha()
    {
        float time = 0f;

        while (time < RestoreFadeDuration)
        {
            // Unscaled time lets the restore advance even when Time.timeScale is 0.
            time += Time.unscaledDeltaTime;
            // Restores from minAlpha; with minAlpha 0.3, RestoreFadeDuration 1 and 0.5 s elapsed
            // the alpha is 0.65.
            float alpha = Mathf.Lerp(minAlpha, 1f, time / RestoreFadeDuration);
            for (int i = 0; i < characterRenderers.Length; i++)
            {
                SetRendererAlpha(characterRenderers[i], alpha, i);
            }
            yield return null;
        }
    }

    // 设置指定渲染器的透明度（使用材质属性块）
    public void SetRendererAlpha(SpriteRenderer renderer, float alpha, int index)
    {
        // Reads the current block first so its other properties are kept, then replaces only
        // _Color, taking RGB from the renderer's color.
        renderer.GetPropertyBlock(propBlocks[index]);
        propBlocks[index].SetColor("_Color", new Color(renderer.color.r, renderer.color.g, renderer.color.b, alpha));
        renderer.SetPropertyBlock(propBlocks[index]);
    }
}
