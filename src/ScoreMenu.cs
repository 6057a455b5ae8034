/*
 * Holds the text fields of the end-of-run score panel and tints every listed button sprite and
 * text with one color, as ModeSelect.ShowScore does when the panel is spawned.
 */
using DG.Tweening;
using UnityEngine;

public class ScoreMenu : MonoBehaviour
{
    public TextMesh Best;
    public TextMesh Current;
    public SpriteRenderer[] Buttons;
    public TextMesh[] TextMeshes;

    public void ChangeColors(Color color)
    {
        foreach (SpriteRenderer s in Buttons)
        {
            s.color = color;
        }

        foreach (TextMesh t in TextMeshes)
        {
            t.color = color;
        }
    }
}
