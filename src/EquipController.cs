using UnityEngine;

public class EquipController : MonoBehaviour
{
}
