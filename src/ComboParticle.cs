/*
 * Plays this object's ParticleSystem, then destroys the whole object 0.25 seconds later through a
 * coroutine started by ActivateFinishParticle.
 */
using System;
using UnityEngine;

public class ComboParticle : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ActivateFinishParticle()
    {
        base.StartCoroutine(this.CooldownParticle());
    }

    private System.Collections.IEnumerator CooldownParticle()
    {
        base.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(0.25f);
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }
}
