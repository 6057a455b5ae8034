/*
 * Abstract base for components that supply a DoAnimation coroutine gated by the animate flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AnimationClass : MonoBehaviour
{
	public bool animate;
	
	public abstract IEnumerator DoAnimation();
}
