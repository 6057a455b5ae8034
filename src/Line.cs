using UnityEngine;

public class Line : MonoBehaviour
{
    private LineRenderer lineRenderer;
    public Color color;
    public Color faded;
    public SpriteRenderer arrow;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Sets alpha to zero but keeps the line's own colour.
    /// </summary>
    public void FadeInstant()
    {
        Color curColor = new Color(color.r,color.g,color.b,0);
        lineRenderer.SetColors(curColor, curColor);
        if (arrow != null)
        {
            arrow.color = curColor;
        }
    }

    public void Show()
    {
        lineRenderer.SetColors(color, color);
        if (arrow != null)
        {
            arrow.color = color;
        }
    }
}
