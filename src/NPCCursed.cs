using UnityEngine;

public class NPCCursed : MonoBehaviour
{
}
