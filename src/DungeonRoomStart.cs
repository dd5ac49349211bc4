using UnityEngine;

/// <summary>
/// The room a floor starts in. It holds nothing, so arriving brings nothing.
/// </summary>
public class DungeonRoomStart : DungeonRoom
{
    public override void SpawnElement()
    {
    }
}
