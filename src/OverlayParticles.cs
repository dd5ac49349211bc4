using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Particles drawn over the HUD: the full counter's combo slashes and the tutorial's tap hints.
/// Each is a child ParticleSystem named as its callers call it ("ComboSlashCenter", "TapMap"...);
/// a name the scene lacks plays nothing. The methods are static, for the one overlay in the scene.
/// </summary>
public class OverlayParticles : MonoBehaviour
{
    public static OverlayParticles instance;

    /// <summary>Full-counter particles playing, stopped together by FinishFC.</summary>
    readonly List<ParticleSystem> fullCounter = new List<ParticleSystem>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Plays a full-counter particle at position, until FinishFC.
    /// </summary>
    public static void FC(string name, Vector3 position)
    {
        ParticleSystem particle = Get(name);
        if (particle != null)
        {
            particle.transform.position = position;
            particle.Play();
            instance.fullCounter.Add(particle);
        }
    }

    public static void FinishFC()
    {
        if (instance == null)
        {
            return;
        }
        for (int i = 0; i < instance.fullCounter.Count; i++)
        {
            instance.fullCounter[i].Stop();
        }
        instance.fullCounter.Clear();
    }

    public static void ShowParticles(string name, Vector3 position)
    {
        ParticleSystem particle = Get(name);
        if (particle != null)
        {
            particle.transform.position = position;
            particle.Play();
        }
    }

    public static void Stop(string name)
    {
        ParticleSystem particle = Get(name);
        if (particle != null)
        {
            particle.Stop();
        }
    }

    static ParticleSystem Get(string name)
    {
        if (instance == null)
        {
            return null;
        }
        Transform child = instance.transform.Find(name);
        return child == null ? null : child.GetComponent<ParticleSystem>();
    }
}
