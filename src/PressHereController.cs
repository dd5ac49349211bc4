using UnityEngine;

public class PressHereController : MonoBehaviour
{
}
