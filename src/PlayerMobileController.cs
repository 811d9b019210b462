/*
 * Subclass of Character that adds no members, so it behaves exactly as Character does.
 */
using UnityEngine;

public class PlayerMobileController : Character
{
}
