using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The dungeon-entry screen's information: the dungeon about to be entered
/// (Database.dungeonModelTemp) with its level, energy cost, attempts used and rewards. Its attempts
/// can be reset (ServerController.ResetAttempts); entering goes through the potion popup
/// (CanvasLobbyController.OpenPotionsPopup), auto-resolving through AutoResolveManager.
/// </summary>
public class EnterDungeonScreen : MonoBehaviour
{
    [Header("Texts")]
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI InfoText;
    public TextMeshProUGUI RewardsText;

    UnityAction resetListener;

    void Start()
    {
        resetListener = OnAttemptsReset;
        EventManager.StartListening("ResetDungeonAttempsWS", resetListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("ResetDungeonAttempsWS", resetListener);
    }

    public void Fill(DungeonListRowModel dungeon)
    {
        NameText.text = dungeon.name + (dungeon.is_elite ? " [ELITE]" : "");
        InfoText.text = "Lv " + dungeon.level + "  Energy " + dungeon.energy + "  Attempts " + dungeon.attempts + "/" + (dungeon.total_attempts > 0 ? dungeon.total_attempts : 3)
            + "  Stars " + (dungeon.id_status <= 3 ? dungeon.id_status : 0) + "\n" + dungeon.description;
        string rewards = dungeon.reward_mon + " mons, " + dungeon.reward_essence + " essence, " + dungeon.reward_experience + " exp";
        foreach (RewardEquipmentListRowModel piece in dungeon.reward_equipment_list)
        {
            rewards += "\n" + piece.equipment_base_name + " (" + piece.equipment_type_name + ")";
        }
        foreach (RewardUsableItemListRowModel item in dungeon.reward_usable_item_list)
        {
            rewards += "\n" + item.name + " " + item.percentage + "%";
        }
        foreach (RewardGemsListRowModel gem in dungeon.reward_gems_list)
        {
            rewards += "\n" + gem.name + " " + gem.percentage + "%";
        }
        RewardsText.text = rewards;
    }

    /// <summary>Resets the attempts used on the dungeon shown.</summary>
    public void ResetAttempts()
    {
        DungeonListRowModel dungeon = Database.instance.dungeonModelTemp;
        if (dungeon.attempts == 0)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "No attempts to reset.", 3);
            return;
        }
        // The price goes by the attempts used (dungeon_reset_price_list's num_attemps).
        if (PermanentCanvasController.CanPay(DataManager.instance.loginModel.dungeon_reset_price_list.Find(p => p.num_attemps == dungeon.attempts)?.price))
        {
            ServerController.instance.ResetAttempts(dungeon.id);
        }
    }

    void OnAttemptsReset()
    {
        Fill(Database.instance.dungeonModelTemp);
        CanvasLobbyController.instance.FillLobbyText();
    }
}
