/// <summary>The side of a room a new room is placed on; cast from Random.Range(0, 4).</summary>
public enum RoomTransformEnum
{
    TOP_TRANS, BOTTOM_TRANS, LEFT_TRANS, RIGHT_TRANS
}
