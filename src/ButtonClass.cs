/*
 * Base for clickable 3D objects. Each frame it raycasts from the main camera on mouse press and on
 * mouse release. DoButton runs only when both rays hit this object's own collider. The press sets
 * clicked, plays a sound and a dip animation. Any release after such a press clears clicked and,
 * with doAnimation, tweens back to the height recorded in Start.
 */
using UnityEngine;
using DG.Tweening;

public abstract class ButtonClass : MonoBehaviour
{
	private Vector3 orgPos;
	
	private bool clicked;
	public bool doSound;
	
	public bool doAnimation = true;
	public float AnimationFloat = -0.1f;
	
	void Start()
	{
		orgPos = transform.localPosition;
	}
	public abstract void DoButton();

	void Update()
	{
		CheckMouse();
	}

	private void CheckMouse()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if(!clicked)
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray,out hit))
				{
					if (hit.collider.gameObject == this.gameObject)
					{
						clicked = true;
						// With doAnimation the sound plays whatever doSound says, because
						// OnClickAnimation plays it itself.
						if (doAnimation) {
							OnClickAnimation();
						}
						else if (doSound)
						{
							SoundEffects.instance.PlayButtonSound();
						}
					}
				}
			}			
		}
		else if (Input.GetMouseButtonUp(0) && clicked)
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit))
			{
				if (hit.collider.gameObject == this.gameObject)
				{
					DoButton();
				}
			}
			clicked = false;
			if (doAnimation) {
				OnReleaseAnimation();
			}
		}
	}
	
	private void OnClickAnimation()
	{
		SoundEffects.instance.PlayButtonSound();
		// The dip is relative: 1.35 × AnimationFloat, so the default -0.1 moves the object 0.135
		// units down.
		transform.DOLocalMoveY(AnimationFloat*1.35f,0.35f).SetRelative();
	}
	
	private void OnReleaseAnimation()
	{
		transform.DOLocalMoveY(orgPos.y,0.30f).SetRelative(false);
	}
}
