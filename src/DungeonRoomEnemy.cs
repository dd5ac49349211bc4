using UnityEngine;

public class DungeonRoomEnemy : DungeonRoom
{
}
