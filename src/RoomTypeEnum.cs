/// <summary>A dungeon room's kind; cast from Random.Range(0, 5).</summary>
public enum RoomTypeEnum
{
    BOSS_ROOM, ITEM_ROOM, EMPTY_ROOM, START_ROOM, ENEMY_ROOM
}
