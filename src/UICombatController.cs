using UnityEngine;

public class UICombatController : MonoBehaviour
{
}
