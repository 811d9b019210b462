/*
 * A component whose trigger-stay handler has an empty body, so overlaps cause no action.
 */
using UnityEngine;

public class PreAttack : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D other)
    {
    }
}
