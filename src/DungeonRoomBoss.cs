using UnityEngine;

public class DungeonRoomBoss : DungeonRoom
{
}
