using UnityEngine;

/// <summary>
/// The room a floor starts in. It holds nothing: arriving marks it cleared and gives the map (and
/// the moves between rooms) back.
/// </summary>
public class DungeonRoomStart : DungeonRoom
{
    public override void SpawnElement()
    {
        Clean = true;
        if (DungeonController.instance != null)
        {
            DungeonController.instance.ChangeNextSprites();
            DungeonController.instance.ShowMiniMap(true);
        }
    }
}
