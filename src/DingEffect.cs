/*
 * Hides itself on start; when shown, it sits at the owner's position plus Offset until HideDing
 * hides it.
 */
using UnityEngine;

public class DingEffect : MonoBehaviour
{
    public Vector3 Offset;

    void Start()
    {
        gameObject.SetActive(false);
    }
    public void ShowDing(Transform owner)
    {
        gameObject.SetActive(true);
        transform.position = owner.position + Offset;
    }

    public void HideDing()
    {
        gameObject.SetActive(false);
    }
}
