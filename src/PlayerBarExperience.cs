using UnityEngine;

public class PlayerBarExperience : MonoBehaviour
{
}
