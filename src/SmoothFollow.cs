/*
 * Drags the view vertically. A mouse press that raycasts onto this object's own collider starts a
 * drag. Each held frame then moves target on y only, by the pointer's world-space motion times
 * -speed, and release clamps target inside Borders. Every Update this object eases its x and y
 * toward target with SmoothDamp and keeps its own z. Nothing runs while active is false or
 * GameManager reports busy.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Camera cam;
    public Transform target;
    public float smoothTime = 0.3f;
    private Transform thisTransform;
    /// <summary>
    /// Holds SmoothDamp's velocity for each axis between frames; SmoothDamp reads and updates it by
    /// ref.
    /// </summary>
    private Vector2 velocity;
    public bool isClicked;
    private Vector3 basePos;
    private Vector3 lastMousePos;
    private Vector3 currentMousePos;
    public float speed;
    public float[] Borders;
    public bool active = true;

    void Start()
    {
        thisTransform = transform;
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }
	
	
	
	void Update () {

        if (!active)
        {
            return;
        }

        // While busy, neither input nor easing runs, so the view freezes where it is.
        if (GameManager.instance.busy)
        {
            return;
        }

        CheckMouse();
        thisTransform.position = new Vector3(
            Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime),
            Mathf.SmoothDamp(thisTransform.position.y, target.position.y, ref velocity.y, smoothTime),
            thisTransform.position.z);
    }

    void CheckTouch()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (!isClicked)
                {
                    clickCamera();
                }
            }
            // Stationary frames also call dragCamera, which adds no motion while the pointer stays
            // still.
            if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (isClicked) dragCamera();
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended ||
                Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if (isClicked)
                {
                    CheckIfOverBorder();
                    isClicked = false;
                }
            }
        }
    }
    void CheckMouse()
    {
        // Because of the else-if chain, the press frame only starts the drag, and movement begins
        // on the next held frame.
        if (Input.GetMouseButtonDown(0) && !isClicked)
        {
            clickCamera();
        }
        else if (Input.GetMouseButton(0) && isClicked)
        {
            dragCamera();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Release always clamps the target and clears isClicked, even when no drag started.
            CheckIfOverBorder();
            isClicked = false;
        }
    }

    void clickCamera()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z));
        // Only a hit on this object's own collider starts a drag; clicks on other colliders or on
        // empty space do nothing.
        if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
        {
            isClicked = true;
            basePos = this.transform.position;
            // The press point is recorded so the first drag frame measures motion from the press.
            lastMousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    void dragCamera()
    {
        currentMousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        Vector3 diff = currentMousePos - lastMousePos;
        lastMousePos = currentMousePos;
        // The negative factor moves target against the pointer. Example: with speed 2, dragging up
        // 1 world unit moves target down 2.
        diff = diff * -speed;
        target.position += new Vector3(0, diff.y, 0);
    }

    void CheckIfOverBorder()
    {
        // Borders hold max x, min x, max y and min y, in that order. The target may overshoot
        // while dragging and is pulled back only on release.
        if (target.position.x > Borders[0])
        {
            target.position = new Vector3(Borders[0],target.position.y, target.position.z);
        }
        else if (target.position.x < Borders[1])
        {
            target.position = new Vector3(Borders[1], target.position.y, target.position.z);
        }

        if (target.position.y > Borders[2])
        {
            target.position = new Vector3(target.position.x, Borders[2], target.position.z);
        }
        else if (target.position.y < Borders[3])
        {
            target.position = new Vector3(target.position.x, Borders[3], target.position.z);
        }
    }
}
