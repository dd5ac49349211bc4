using UnityEngine;

public class DungeonRoomStart : DungeonRoom
{
}
