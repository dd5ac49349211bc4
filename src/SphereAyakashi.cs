using UnityEngine;

public class SphereAyakashi : MonoBehaviour
{
}
