/*
 * Empty MonoBehaviour that adds no behaviour to its GameObject.
 */
using UnityEngine;

public class DownKick : MonoBehaviour
{

}
