/*
 * Activates each comet in cometsGrp in array order, each after its own random wait of 0.1 to 1
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class comets : MonoBehaviour
{
	public GameObject[] cometsGrp;

	private IEnumerator Start()
	{
		foreach (GameObject comet in this.cometsGrp)
		{
			float rnd = UnityEngine.Random.Range(0.1f, 1f);
			yield return new WaitForSeconds(rnd);
			comet.SetActive(true);
		}
		yield break;
	}
}
