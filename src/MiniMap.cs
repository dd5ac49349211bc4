using UnityEngine;

public class MiniMap : MonoBehaviour
{
}
