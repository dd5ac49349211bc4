using UnityEngine;

public class StoreMagatamaScreen : MonoBehaviour
{
}
