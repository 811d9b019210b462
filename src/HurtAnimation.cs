/*
 * Empty animator state behaviour; attaching it to a state adds no callbacks.
 */
using UnityEngine;

public class HurtAnimation : StateMachineBehaviour
{

}
