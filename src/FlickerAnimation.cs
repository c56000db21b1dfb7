/*
 * Base type for UI effects that a caller starts through RunAnimation.
 */
using UnityEngine;

public abstract class FlickerAnimation : MonoBehaviour
{
    public abstract void RunAnimation();
}
