using UnityEngine;

public class Marketplace : MonoBehaviour
{
}
