/*
 * Moves a UI image: ResetPosition puts it back on its anchor, and MoveToPosition places it at a
 * given world position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticlesDisplayer : MonoBehaviour
{
    public RectTransform imageTransform;

    public ParticlesDisplayer() { }

    public void ResetPosition()
    {
        imageTransform.anchoredPosition = Vector2.zero;
    }

    public void MoveToPosition(Vector3 pos)
    {
        imageTransform.position = pos;
    }
}
