using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The cursed dungeon's floor selector: the floors of DataManager.getCursedDungeonModel, two per
/// row (a BlockCursedElement made from BlockPrefab under Content). A floor can be started from when
/// it is the first or a checkpoint (DataManager.CheckPoints) and has been reached; the row's
/// start buttons lead to the potion popup and the dungeon. The summary text shows the highest floor
/// and the session under way.
/// </summary>
public class CursedDungeonScreen : MonoBehaviour
{
    public GameObject BlockPrefab;
    public GameObject Content;
    public TextMeshProUGUI InfoText;
    public List<GameObject> Rows = new List<GameObject>();

    public void OpenCursed()
    {
        ClearList();
        List<CursedDungeonFloorModel> floors = DataManager.instance.getCursedDungeonModel.cursed_dungeon_floor_list;
        for (int i = 0; i < floors.Count; i += 2)
        {
            GameObject row = Instantiate(BlockPrefab);
            row.transform.SetParent(Content.transform, false);
            BlockCursedElement block = row.GetComponent<BlockCursedElement>();
            block.SetIsActual(DataManager.instance._CursedInfo._MaxFloor);
            int second = i + 1 < floors.Count ? i + 1 : i;
            block.SetDataBlock(floors[i].id, floors[second].id, IsStart(i), IsStart(second));
            Rows.Add(row);
        }
        DataManager.CursedInfo info = DataManager.instance._CursedInfo;
        string text = "Highest floor " + info._MaxFloor + "  Floors " + floors.Count;
        if (DataManager.instance.loginModel.has_cursed_dungeon_session)
        {
            text += "\nSession at floor " + info._Floor + ": " + info._Mons + " mons, " + info._Essence + " essence";
        }
        InfoText.text = text;
    }

    public void ClearList()
    {
        foreach (GameObject row in Rows)
        {
            Destroy(row);
        }
        Rows.Clear();
        InfoText.text = "";
    }

    static bool IsStart(int index)
    {
        return index == 0 || (index < DataManager.instance.CheckPoints.Length && DataManager.instance.CheckPoints[index]);
    }
}
