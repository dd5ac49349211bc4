using UnityEngine;

public class ParticleDestroyer : MonoBehaviour
{
}
