using UnityEngine;

public class OverlayParticles : MonoBehaviour
{
}
