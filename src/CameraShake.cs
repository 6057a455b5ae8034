using DG.Tweening;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public GameObject camGroup;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	public float shake = 4f;
	private int shaking;
	
    void Start()
	{
		
	}

    void Update()
	{
		// Jitters while shake is positive; it drains by deltaTime times decreaseFactor.
		if(shake > 0){
			shaking = 1;
			transform.localPosition += Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime*decreaseFactor;
		}
		else{
			Reset();
		}
	}
	
	void Reset()
	{
		// shaking records whether a shake ran, so the position is reset once and not every frame.
		if (shaking == 0)
		{
			return;
		}
		shake = 0.0f;
		transform.localPosition = Vector3.zero;
		shaking = 0;
	}
}
