using UnityEngine;

public class ParticleController : MonoBehaviour
{
}
