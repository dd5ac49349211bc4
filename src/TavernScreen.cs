using UnityEngine;

public class TavernScreen : MonoBehaviour
{
}
