using TMPro;
using UnityEngine;

/// <summary>
/// The gem dungeons' list on the lobby's jewel screen: each dungeon of today with its level and the
/// gems it rewards, from the server's reply (DataManager.gemDungeonListModel).
/// </summary>
public class GemDungeonList : MonoBehaviour
{
    public TextMeshProUGUI ListText;

    void OnEnable()
    {
        string text = "";
        foreach (GemDungeon dungeon in DataManager.instance.gemDungeonListModel.gem_dungeon_list)
        {
            text += dungeon.name + "  Lv " + dungeon.level + (dungeon.its_done ? "  done" : "");
            foreach (RewardGemsListRowModel gem in dungeon.reward_gems_list)
            {
                text += "  " + gem.name + " " + gem.percentage + "%";
            }
            text += "\n";
        }
        ListText.text = text == "" ? "No gem dungeon today" : text;
    }
}
