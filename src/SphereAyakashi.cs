using UnityEngine;

/// <summary>
/// One of the water spheres Ayakashi charges its ultimate with (Ayakashi.AddSphere). A slash of
/// its height breaks it; the ones left are spent when the ultimate is released.
/// </summary>
public class SphereAyakashi : MonoBehaviour
{
    /// <summary>The slash height that breaks it; Ayakashi keeps it alongside (AyakashiSphere).</summary>
    public SlashType TypeAttack;
    public GameObject Model;
    public ParticleSystem BreakPS;

    /// <summary>
    /// Broken by the player's slash: it bursts and goes after half a second.
    /// </summary>
    public void DestroySphere()
    {
        Model.SetActive(false);
        BreakPS.Play();
        Destroy(gameObject, 0.5f);
    }

    /// <summary>
    /// Spent into Ayakashi's ultimate wave.
    /// </summary>
    public void DestroySphereUlti()
    {
        Destroy(gameObject);
    }
}
