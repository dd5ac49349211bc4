using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One room of a floor, shown as an Image on the minimap. Children 0-3 are its doors on the left,
/// top, right and bottom sides, the order DungeonController.GetAdjecentsIdRooms uses. Subclasses
/// say what entering the room for the first time brings (SpawnElement).
/// </summary>
public class DungeonRoom : MonoBehaviour
{
    /// <summary>Equals the room's index in Dungeon.roomList.</summary>
    public int id;
    /// <summary>10 for the boss room; an enemy room keeps its RoomTypeEnum value.</summary>
    public int IDType;
    /// <summary>The enemy's (or boss's) asset name under Resources/Enemies.</summary>
    public string Element;
    /// <summary>Which prop set (child of each scenario's child 3) the room shows: 0-5.</summary>
    public int Assets;
    public bool Clean;
    public bool Passed;
    /// <summary>
    /// Edge markers: 0 and 2 give the room's width, 1 and 3 its height, which space the rooms on the
    /// map. Left unset, they are the doors.
    /// </summary>
    public Transform[] transformList = new Transform[4];
    /// <summary>The sprite the room shows on the map once cleared.</summary>
    public Sprite RoomSprite;

    void Awake()
    {
        for (int i = 0; i < transformList.Length; i++)
        {
            if (transformList[i] == null)
            {
                transformList[i] = transform.GetChild(i);
            }
        }
    }

    /// <summary>
    /// Picks one of the six prop sets, 0 to 5.
    /// </summary>
    public void AddAssets()
    {
        Assets = Random.Range(0, 6);
    }

    /// <summary>
    /// In the seaport scene (4) against Ayakashi, set 5 is the boss's seaport, so the other rooms
    /// pick from 0 to 4.
    /// </summary>
    public void AddAssetsEspecial()
    {
        Assets = Random.Range(0, 5);
    }

    /// <summary>
    /// Opens the door on the given side, where a neighbouring room lies.
    /// </summary>
    public void OpenDoor(RoomTransformEnum side)
    {
        switch (side)
        {
            case RoomTransformEnum.LEFT_TRANS:
                transform.GetChild(0).gameObject.SetActive(true);
                break;
            case RoomTransformEnum.TOP_TRANS:
                transform.GetChild(1).gameObject.SetActive(true);
                break;
            case RoomTransformEnum.RIGHT_TRANS:
                transform.GetChild(2).gameObject.SetActive(true);
                break;
            case RoomTransformEnum.BOTTOM_TRANS:
                transform.GetChild(3).gameObject.SetActive(true);
                break;
        }
    }

    public bool IsBoss()
    {
        return IDType == 10;
    }

    /// <summary>
    /// Runs when the player first arrives in the room, before it is clean.
    /// </summary>
    public virtual void SpawnElement()
    {
    }

    public virtual bool isPassed()
    {
        return Passed;
    }
}
