using UnityEngine;
using DG.Tweening;

/// <summary>
/// A swipe arrow of the full-counter combo (prefabs Particle/Feedback/Combo/&lt;Dir&gt;, tag
/// "ComboParticle"). ComboSystem pushes the row aside for each new arrow and clears it when a
/// pattern ends or breaks.
/// </summary>
public class ParticleDestroyer : MonoBehaviour
{
    /// <summary>
    /// Shifts the arrow left to make room for the next one.
    /// </summary>
    public void Move(float distance)
    {
        transform.localPosition = new Vector3(transform.localPosition.x - distance, transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// Shrinks the arrow away, then removes it.
    /// </summary>
    public void DestroyParticle()
    {
        transform.DOScale(0f, 0.25f);
        Invoke("Destroy", 0.25f);
    }

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }
}
