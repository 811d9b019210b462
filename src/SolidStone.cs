/*
 * Tints every child SpriteRenderer through its own MaterialPropertyBlock. StartChange sets a flag,
 * and on frames when the flag is set, Update starts a coroutine that sets each renderer's _Color
 * to black. EndChange clears the flag, stops this component's coroutines and starts one that sets
 * the colour back to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolidStone : MonoBehaviour
{
    private SpriteRenderer[] characterRenderers;
    private MaterialPropertyBlock[] propBlocks;
    public bool changeColor;

    private void Awake()
    {
        // 自动获取所有SpriteRenderer
        characterRenderers = GetComponentsInChildren<SpriteRenderer>();
        InitializeMaterialBlocks();
    }

    private void InitializeMaterialBlocks()
    {
        // Creates one block per renderer, in the same order as characterRenderers;
        // SetRendererColor relies on this index pairing.
        propBlocks = new MaterialPropertyBlock[characterRenderers.Length];
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            propBlocks[i] = new MaterialPropertyBlock();
            characterRenderers[i].GetPropertyBlock(propBlocks[i]);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        changeColor = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (changeColor)
            StartCoroutine(StartChangeColor());
    }

    public void StartChange()
    {
        changeColor = true;
    }

    public void EndChange()
    {
        changeColor = false;
        StopAllCoroutines();
        StartCoroutine(EndChangeColor());
    }

    private IEnumerator StartChangeColor()
    {
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            SetRendererColor(characterRenderers[i], 0f, i);
        }

        // 等待直到changeColor变为false
        yield return new WaitUntil(() => changeColor == false);
        EndChange();
    }

    private IEnumerator EndChangeColor()
    {
        changeColor = false;
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            SetRendererColor(characterRenderers[i], 1f, i);
        }

        yield return new WaitForSecondsRealtime(0.1f); // 使用实时等待
    }

    private void SetRendererColor(SpriteRenderer renderer, float color, int index)
    {
        // Reading the renderer's current block first keeps any other properties already set and
        // replaces only _Color. The colour uses the same gray level for R, G and B with full
        // alpha: 0 gives black and 1 gives white.
        renderer.GetPropertyBlock(propBlocks[index]);
        propBlocks[index].SetColor("_Color", new Color(color, color, color, 1f));
        renderer.SetPropertyBlock(propBlocks[index]);
    }
}
