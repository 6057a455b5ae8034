/*
 * Turns off the object's Animator at start, then turns it back on after a random wait of 0.1 to
 * 4.8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationDelay : MonoBehaviour
{
	IEnumerator Start ()
	{
		float rnd = Random.Range(0.1f,4.8f);
		gameObject.GetComponent<Animator>().enabled = false;
		yield return new WaitForSeconds (rnd);
		gameObject.GetComponent<Animator>().enabled = true;
	}
}
