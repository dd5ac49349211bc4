using UnityEngine;

public class GenericShowStats : MonoBehaviour
{
}
