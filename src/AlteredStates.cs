using UnityEngine;

public class AlteredStates : MonoBehaviour
{
}
