using UnityEngine;

public class AbilityComboController : MonoBehaviour
{
}
