using UnityEngine;

public class DungeonRoomItem : DungeonRoom
{
}
