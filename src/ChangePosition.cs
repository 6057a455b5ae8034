/*
 * On Awake, picks one of four preset local positions from the main camera's width-to-height aspect
 * ratio, testing the widest threshold first.
 */
using UnityEngine;

public class ChangePosition : MonoBehaviour
{
	public Camera cameraObj;
	public Vector3 _3zu4;
	public Vector3 _2zu3;
	public Vector3 _10zu16;
	public Vector3 _9zu16;
	void Awake()
	{
		cameraObj = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		// For example, an aspect of 0.75 takes _3zu4 and 0.5625 takes _9zu16.
		if (cameraObj.aspect > 0.72f) {
		
			Debug.Log("3/4");
			
			gameObject.transform.localPosition = _3zu4;
		} else if (cameraObj.aspect > 0.65f) {
		
			Debug.Log("2/3");
			
			gameObject.transform.localPosition = _2zu3;
		} else if (cameraObj.aspect > 0.61f) {
		
			Debug.Log("10/16");
		
			// A zero _10zu16 counts as unset and falls back to the _2zu3 position.
			if (_10zu16 != Vector3.zero) {
				gameObject.transform.localPosition = _10zu16;
			} else {
				gameObject.transform.localPosition = _2zu3;
			}
		} else if (cameraObj.aspect > 0.54f) {
			Debug.Log("9/16");
			
			gameObject.transform.localPosition = _9zu16;
		}
	}
}
