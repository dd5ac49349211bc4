using UnityEngine;

public class SphereTengu : MonoBehaviour
{
}
