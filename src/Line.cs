/*
 * Controls the colour of one connecting line and its optional arrow sprite. It can hide them
 * instantly by making them transparent, show them instantly, or run a 0.5-second lerp as a
 * coroutine. The LineRenderer is fetched in Awake, so Awake must run before any of these calls.
 */
using System.Collections;
using UnityEngine;

public class Line : MonoBehaviour
{
    private LineRenderer lineRenderer;
    public Color color;
    public Color faded;
    public SpriteRenderer arrow;
    float fadeTime = 0.5f;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    public void FadeInstant()
    {
        // This is the base colour at alpha 0, the same colour FadeIn starts from, so a later
        // fade-in doesn't jump in hue.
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

    public void FadeIn()
    {
        StartCoroutine(Fade(new Color(color.r, color.g, color.b, 0), color));
    }

    public void FadeOut()
    {
        StartCoroutine(Fade(color, faded));
    }

    IEnumerator Fade(Color from, Color to)
    {
        // t counts seconds since the fade began. Color.Lerp clamps t/fadeTime to 1, so the last
        // pass, once t reaches fadeTime, draws exactly the target colour. At 60 fps this takes
        // about 31 frames.
        for (float t = 0; ; t += Time.deltaTime)
        {
            Color curColor = Color.Lerp(from, to, t / fadeTime);
            lineRenderer.SetColors(curColor, curColor);
            if (arrow != null)
            {
                arrow.color = curColor;
            }
            if (t >= fadeTime) yield break;
            yield return null;
        }
    }
}
