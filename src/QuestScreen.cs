using UnityEngine;

public class QuestScreen : MonoBehaviour
{
}
