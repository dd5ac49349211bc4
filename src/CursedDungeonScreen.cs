using UnityEngine;

public class CursedDungeonScreen : MonoBehaviour
{
}
