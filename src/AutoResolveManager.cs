using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Opens the dungeon-entry screen for a dungeon and runs its auto-resolve: the player spends one
/// omamori (loginModel.raid_tickets) and the dungeon's energy per run to get a cleared dungeon's
/// rewards without playing it. A run the player can't pay for, or of a dungeon never cleared, is
/// refused before sending. The reply's loot becomes the drops the auto reward screen shows.
/// </summary>
public class AutoResolveManager : MonoBehaviour
{
    [Header("Omamoris")]
    public GameObject OmamoriPanel;
    public TextMeshProUGUI OmamoriText;
    /// <summary>How many runs to auto-resolve.</summary>
    public int Quantity = 1;

    UnityAction autoListener;

    void Start()
    {
        autoListener = OnAutoFinished;
        EventManager.StartListening("AutoDungeonFinishedWS", autoListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("AutoDungeonFinishedWS", autoListener);
    }

    /// <summary>Fills the entry screen with that dungeon (found in the chapter list), its omamori panel closed.</summary>
    public void OpenDungeonScreen(int id)
    {
        foreach (ChapterListRowModel chapter in Database.instance.chapterListModel.chapter_list)
        {
            DungeonListRowModel row = chapter.dungeon_list.Find(d => d.id == id);
            if (row != null) Database.instance.dungeonModelTemp = row;
        }
        CanvasLobbyController.instance.EDS.Fill(Database.instance.dungeonModelTemp);
        SetOmamoris(false);
    }

    /// <summary>Shows (or hides) the omamori panel, back at one run.</summary>
    public void SetOmamoris(bool open)
    {
        OmamoriPanel.SetActive(open);
        Quantity = 1;
        if (open) ShowOmamoris();
    }

    /// <summary>Auto button: opens the omamori panel.</summary>
    public void OpenOmamoris()
    {
        SetOmamoris(true);
    }

    public void CloseOmamoris()
    {
        SetOmamoris(false);
    }

    public void SetQuantity(int quantity)
    {
        if (quantity < 1) return;
        Quantity = quantity;
        ShowOmamoris();
    }

    public void AddQuantity()
    {
        SetQuantity(Quantity + 1);
    }

    public void SubtractQuantity()
    {
        SetQuantity(Quantity - 1);
    }

    public void AutoResolve()
    {
        DungeonListRowModel dungeon = Database.instance.dungeonModelTemp;
        LoginModel login = DataManager.instance.loginModel;
        if (dungeon.id_status == (int)StatusDungeon.UnExplored)
        {
            Warn("Clear this dungeon first.");
            return;
        }
        if (login.raid_tickets < Quantity)
        {
            Warn("Not enough omamoris: " + Quantity + " needed.");
            return;
        }
        if (dungeon.energy * Quantity > login.current_energy)
        {
            Warn(LocalizationService.Instance.GetTextByKey("Warning_Energy"));
            return;
        }
        if (dungeon.attempts + Quantity > dungeon.total_attempts)
        {
            Warn(LocalizationService.Instance.GetTextByKey("Warning_NoAttempts"));
            return;
        }
        DataManager.instance.TempIDDungeonEnter = dungeon.id;
        ServerController.instance.AutoResolve(dungeon.id, Quantity);
    }

    /// <summary>Back to the map from the entry screen.</summary>
    public void Back()
    {
        SetOmamoris(false);
        CanvasLobbyController.instance.EnterDungeon.SetActive(false);
        CanvasLobbyController.instance.FillLobbyText();
    }

    void ShowOmamoris()
    {
        DungeonListRowModel dungeon = Database.instance.dungeonModelTemp;
        OmamoriText.text = "Auto-resolve x" + Quantity + ": " + Quantity + " omamoris (" + DataManager.instance.loginModel.raid_tickets + " owned), "
            + dungeon.energy * Quantity + " energy (" + DataManager.instance.loginModel.current_energy + " owned)";
    }

    /// <summary>The runs' loot (DataManager._TempAutoData) becomes the drops, then the auto reward screen opens.</summary>
    void OnAutoFinished()
    {
        SetOmamoris(false);
        NewItemsLootModel loot = DataManager.instance._TempAutoData;
        AppController.instance._DropedElements.Clear();
        foreach (EquipmentModel piece in loot.new_reward_equipment_loot)
        {
            AppController.instance._DropedElements.Add(Element.FromEquipment(piece));
        }
        foreach (UsableItemModel item in loot.new_reward_usable_items_loot)
        {
            for (int i = 0; i < Mathf.Max(1, item.quantity); i++)
            {
                Element potion = new Element();
                potion.IDObject = item.id_usable_item;
                potion.IDResources = item.id_usable_item_type.ToString();
                potion.Name = item.name;
                potion.IDType = 6;
                AppController.instance._DropedElements.Add(potion);
            }
        }
        PermanentCanvasController.instance.InitRewardScreen(RewardType.Auto);
    }

    static void Warn(string text)
    {
        PopUpController.instance.ActivatePopUp(PopUpType.Warning, text, 3);
    }
}
