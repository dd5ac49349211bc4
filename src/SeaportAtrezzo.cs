using UnityEngine;

/// <summary>
/// Prop set 5 of the seaport scene (4): the harbour where Ayakashi is fought. Entering its boss
/// room brings out the set's extra dressing.
/// </summary>
public class SeaportAtrezzo : MonoBehaviour
{
    /// <summary>Dressing shown only for the boss fight.</summary>
    public GameObject[] Atrezzo;

    public void ActivateAtrezzo()
    {
        for (int i = 0; i < Atrezzo.Length; i++)
        {
            Atrezzo[i].SetActive(true);
        }
    }
}
