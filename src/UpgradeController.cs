using UnityEngine;

public class UpgradeController : MonoBehaviour
{
}
