/*
 * Acts as a single afterimage. SetUp activates it at the player's position and scale, then it
 * fades its renderer's _Color alpha to zero over fadeDuration and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowEffect : MonoBehaviour
{
    public float fadeDuration;
    private Renderer _renderer;
    private MaterialPropertyBlock _propBlock;

    private void Awake()
    {
        // A property block changes the colour on this renderer alone without creating a material
        // copy.
        _propBlock = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();
    }

    private void OnEnable()
    {
        _renderer.GetPropertyBlock(_propBlock);
        // Each activation resets the colour to white at alpha 0.8 before any fade runs.
        _propBlock.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
        _renderer.SetPropertyBlock(_propBlock);
    }

    public void SetUp(Transform player)
    {
        gameObject.SetActive(true);
        gameObject.transform.position = player.transform.position;
        gameObject.transform.localScale = player.transform.localScale;
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        float timer = 0;
        while (timer < fadeDuration)
        {
            // The timer advances before the lerp, and Lerp clamps its factor, so the last frame
            // writes alpha 0 exactly.
            timer += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, timer / fadeDuration);
            
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
            _renderer.SetPropertyBlock(_propBlock);

            yield return null;
        }
        gameObject.SetActive(false);
    }
}
