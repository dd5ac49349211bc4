using UnityEngine;

/// <summary>
/// 地下城
/// </summary>
public class Dungeon : MonoBehaviour
{
    public DungeonRoom[] roomList;
    public int currentRoomId;
    public int currentRoomSize;

    public int dungeonRoomMaxSize;
    public int bossRoomSize;
    public int itemRoomSize;
    public int enemyRoomSize;
    public int startRoomSize;
    public int EmptyRoomSize;
    
    
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    /// <summary>
    /// Judge whether the position has already had a room.
    /// </summary>
    public bool HaveIRoomInThisPosition(Vector3 position)
    {
        // Only the first currentRoomSize entries of roomList are checked, so currentRoomSize must
        // not exceed roomList.Length.
        for (int i = 0; i < currentRoomSize; i++)
        {
            DungeonRoom dungeonRoom = roomList[i];
            // Uses localPosition, so the position passed in must be in the same parent space as
            // the rooms.
            Vector3 roomPos = dungeonRoom.transform.localPosition;
            float range = (position - roomPos).magnitude;
            // Positions within 0.1 units count as the same spot, which absorbs float error; a
            // point 0.05 away still matches.
            if (range <= 0.1)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Return the room at the position, or null if there is none.
    /// </summary>
    public DungeonRoom GetRoomInThisPosition(Vector3 position)
    {
        // Returns the first matching room in list order.
        for (int i = 0; i < currentRoomSize; i++)
        {
            DungeonRoom dungeonRoom = roomList[i];
            Vector3 roomPos = dungeonRoom.transform.localPosition;
            float range = (position - roomPos).magnitude;
            if (range <= 0.1)
            {
                return dungeonRoom;
            }
        }
        return null;
    }
}
