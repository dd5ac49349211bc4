using UnityEngine;

public class EnterDungeonScreen : MonoBehaviour
{
}
