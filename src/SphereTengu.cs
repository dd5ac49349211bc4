using UnityEngine;

/// <summary>
/// Tengu's orb (Tengu.InstantiateOrb): broken by a slash of its height, or it bursts on its own
/// after 2.5 s when Tengu's illumination strikes.
/// </summary>
public class SphereTengu : MonoBehaviour
{
    public GameObject Model;
    public ParticleSystem ExplosionPS;

    /// <summary>
    /// The orb bursts and goes after the burst plays.
    /// </summary>
    public void DestroyOrb()
    {
        Model.SetActive(false);
        ExplosionPS.Play();
        Destroy(gameObject, 0.75f);
    }
}
