using UnityEngine;

public class TrapDoor : MonoBehaviour
{
}
