/*
 * Collects the AnimationClass children in Start. Animate then starts each one's DoAnimation in
 * turn, with a random 0.1 to 0.6 s pause between them, and Stop turns every animation off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Doodads : MonoBehaviour {
	public colorType color;
	public bool doAnimate;

	public List<AnimationClass> objects = new List<AnimationClass>();

	public void Start() {
		name = color + " Doodad";
		foreach(AnimationClass animation in GetComponentsInChildren<AnimationClass>()) {
			objects.Add(animation);
		}
	}

	public IEnumerator Animate() {
		doAnimate = true;
		foreach(AnimationClass animObj in objects) {
			if(doAnimate) {
				animObj.animate = true;
				StartCoroutine(animObj.DoAnimation());
			}else{
				doAnimate = false;
				break;
			}

			float random = Random.Range(0.1f,0.6f); 
			yield return new WaitForSeconds(random);
		}
	}

	public void Stop() {
		doAnimate = false;
		foreach(AnimationClass animObj in objects) {
			animObj.animate = false;
		}
	}
}
