using UnityEngine;

public class ChestController : MonoBehaviour
{
}
