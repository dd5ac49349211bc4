/*
 * Selection and breakdown marks are kept as equipment_id values, not list positions, and every
 * text is rebuilt from DataManager.instance.loginModel by Refresh. A player action checks the
 * login model locally, warns through a popup when it can't proceed, and otherwise hands the
 * request to ServerController. The answers come back as EventManager events registered in Start,
 * and each handler updates the avatar and texts. Whether a piece is worn is always decided by
 * matching its equipment_id against loginModel.equipment_equipped.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The tavern's equipment screen: the avatar dressed in what the player wears, the inventory
/// (DataManager.loginModel.inventory_equipment) and the gems. The player selects a piece by its
/// place in the inventory, then equips it, compares it, adds a gem to it, engraves one of its
/// gems, or marks pieces to break down. Improve and fuse are UpgradeController's, on the selected
/// piece. Each reply refreshes the lists and turns the footer back on.
/// </summary>
public class TavernScreen : MonoBehaviour
{
    public EquipController EC;

    [Header("Texts")]
    public TextMeshProUGUI InventoryText;
    public TextMeshProUGUI EquippedText;
    public TextMeshProUGUI SelectedText;
    public TextMeshProUGUI GemsText;
    public TextMeshProUGUI BreakdownText;

    /// <summary>The equipment_id of the selected piece, -1 when none.</summary>
    [Header("State")]
    public double SelectedID = -1;
    /// <summary>
    /// ToggleBreakdown removes an id that is already present, so each id appears at most once.
    /// </summary>
    public List<double> BreakdownList = new List<double>();

    /// <summary>
    /// gemListener is shared because adding and engraving a gem are answered the same way, by
    /// OnGem.
    /// </summary>
    UnityAction equipListener, breakdownListener, gemListener, compareListener;

    void Start()
    {
        // The delegates are stored in fields so OnDestroy can unregister the very same instances.
        equipListener = OnEquip;
        EventManager.StartListening("EquipWS", equipListener);
        breakdownListener = OnBreakdown;
        EventManager.StartListening("BreakdownWS", breakdownListener);
        gemListener = OnGem;
        EventManager.StartListening("AddGemWS", gemListener);
        EventManager.StartListening("EngraveWS", gemListener);
        compareListener = OnCompare;
        EventManager.StartListening("CompareEquipmentWS", compareListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("EquipWS", equipListener);
        EventManager.StopListening("BreakdownWS", breakdownListener);
        EventManager.StopListening("AddGemWS", gemListener);
        EventManager.StopListening("EngraveWS", gemListener);
        EventManager.StopListening("CompareEquipmentWS", compareListener);
    }

    /// <summary>Opens the equipment screen: nothing selected, the avatar dressed, the lists filled.</summary>
    public void Equipment()
    {
        // Clearing here keeps a selection or marks from a previous visit out of the fresh lists.
        SelectedID = -1;
        BreakdownList.Clear();
        Dress();
        Refresh();
    }

    public void CloseTavern()
    {
        EC.ClearAllElements();
        CanvasLobbyController.instance.TavernScreen.SetActive(false);
        CanvasLobbyController.instance.TavernCanvasScreen.SetActive(false);
        CanvasLobbyController.instance.LobbyScreen.SetActive(true);
        CanvasLobbyController.instance.FillLobbyText();
    }

    #region Player actions
    public void SelectItem(int index)
    {
        EquipmentModel piece = PieceAt(index);
        // An index outside the inventory is ignored without a warning.
        if (piece == null) return;
        SelectedID = piece.equipment_id;
        Refresh();
    }

    public void EquipSelected()
    {
        EquipmentModel piece = GetSelectedPiece();
        if (piece == null) { Warn("Select a piece first."); return; }
        // Stops a request that would equip what is already worn.
        if (IsEquipped(piece)) { Warn("This piece is already equipped."); return; }
        ServerController.instance.Equip(piece.equipment_id, piece.equipment_type_id);
    }

    /// <summary>Compares the selected piece with the one worn in its slot (PermanentCanvasController shows it).</summary>
    public void CompareSelected()
    {
        EquipmentModel piece = GetSelectedPiece();
        if (piece == null) { Warn("Select a piece first."); return; }
        // Compare expects an inventory position, so the piece found by id is turned back into its
        // current index.
        PermanentCanvasController.instance.Compare(DataManager.instance.loginModel.inventory_equipment.IndexOf(piece));
    }

    /// <summary>Sets the gem at that place in the gem inventory into the selected piece.</summary>
    public void AddGem(int gemIndex)
    {
        EquipmentModel piece = GetSelectedPiece();
        List<GemModel> gems = DataManager.instance.loginModel.inventory_gem;
        if (piece == null) { Warn("Select a piece first."); return; }
        // A gem index out of range returns quietly, without a popup.
        if (gemIndex < 0 || gemIndex >= gems.Count) return;
        // A piece has a socket for each point of potential, and at least one.
        if (piece.gem.Count >= Mathf.Max(1, piece.potential))
        {
            // Reached when the sockets are full: potential 0 or 1 with one gem, or potential 3
            // with three gems; potential 3 with two gems goes on to the request.
            Warn("This piece has no free gem socket.");
            return;
        }
        ServerController.instance.AddGem(piece.equipment_id, gems[gemIndex].gem_id);
    }

    /// <summary>Engraves the selected piece's gem in that socket one level up.</summary>
    public void EngraveGem(int socket)
    {
        EquipmentModel piece = GetSelectedPiece();
        if (piece == null) { Warn("Select a piece first."); return; }
        if (socket < 0 || socket >= piece.gem.Count) return;
        // The level asked for is the socket's current level plus one; a level 2 gem in socket 0
        // asks for level 3.
        ServerController.instance.EngraveGem(piece.equipment_id, piece.gem[socket].gem_id, piece.gem[socket].gem_level + 1);
    }

    /// <summary>Marks (or unmarks) the piece at that place to be broken down; worn pieces can't be.</summary>
    public void ToggleBreakdown(int index)
    {
        EquipmentModel piece = PieceAt(index);
        if (piece == null) return;
        // The unmark branch comes first, so a marked piece can always be unmarked even if it has
        // since been equipped.
        if (BreakdownList.Contains(piece.equipment_id))
        {
            BreakdownList.Remove(piece.equipment_id);
        }
        else if (IsEquipped(piece))
        {
            Warn("An equipped piece can't be broken down.");
            return;
        }
        else
        {
            // New marks are refused for worn pieces by the branch above, so only unworn pieces are
            // added here.
            BreakdownList.Add(piece.equipment_id);
        }
        Refresh();
    }

    public void BreakdownSelected()
    {
        if (BreakdownList.Count == 0) { Warn("Mark the pieces to break down first."); return; }
        // A copy is sent, so OnBreakdown clearing BreakdownList, or later toggles, leave the list
        // passed to the request untouched.
        ServerController.instance.Breakdown(new List<double>(BreakdownList));
    }
    #endregion

    #region Replies
    void OnEquip()
    {
        Database.instance.FillDataPlayer();
        // The worn set may have changed, so the avatar is dressed again before the texts are
        // refreshed.
        Dress();
        Refresh();
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        CanvasLobbyController.instance.CheckQuestIcon();
    }

    void OnBreakdown()
    {
        BreakdownList.Clear();
        // The selected piece may have been among those broken down; if it is gone, the selection
        // is reset so no stale id stays.
        if (GetSelectedPiece() == null) SelectedID = -1;
        Refresh();
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        CanvasLobbyController.instance.FillLobbyText();
    }

    void OnGem()
    {
        Database.instance.FillDataPlayer();
        Refresh();
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        CanvasLobbyController.instance.FillLobbyText();
    }

    void OnCompare()
    {
        // Nothing else here changes, so only the footer input is restored.
        CanvasLobbyController.instance._footer.SetInputFooter(true);
    }
    #endregion

    /// <summary>Puts the worn pieces on the avatar (armour by base id with its colour, then the weapon).</summary>
    void Dress()
    {
        EC.ClearAllElements();
        EC.InitEquip("Tavern");
        // EquippedPieces already skips worn ids that have no inventory piece.
        foreach (EquipmentModel piece in EquippedPieces())
        {
            int slot = DataManager.instance.GetIDTypeEquipmentLocal(piece.equipment_type_id);
            // Slots 0 to 4 are dressed as armour by base id and set colour; any higher slot is
            // left to EquipWeapon below.
            if (slot < 5)
            {
                Element element = Element.FromEquipment(piece);
                EC.EquipElement(slot, piece.equipment_base_id, element.SET);
                // The material slot name is the EquipType enum name of the slot number.
                EC.ChangeMaterialArmour(slot, ((EquipType)slot).ToString(), element.IDResources, element.SET);
            }
        }
        EC.EquipWeapon();
    }

    /// <summary>Fills the texts from the login model: inventory, worn pieces, gems, selection, breakdown.</summary>
    public void Refresh()
    {
        LoginModel login = DataManager.instance.loginModel;
        // The header reads like "Inventory 12/50  Essence 300".
        string list = "Inventory " + login.inventory_equipment.Count + "/" + login.max_inventory_equipment + "  Essence " + login.essence + "\n";
        for (int i = 0; i < login.inventory_equipment.Count; i++)
        {
            EquipmentModel piece = login.inventory_equipment[i];
            // The numbers printed are the same indices SelectItem and ToggleBreakdown take; "> "
            // marks the selection, [E] a worn piece and [B] a piece marked for breakdown.
            list += (piece.equipment_id == SelectedID ? "> " : "  ") + i + ": " + Describe(piece)
                + (IsEquipped(piece) ? " [E]" : "") + (BreakdownList.Contains(piece.equipment_id) ? " [B]" : "") + "\n";
        }
        InventoryText.text = list;

        string worn = "";
        // Six slots, 0 to 5, each shown with its EquipType name.
        for (int slot = 0; slot < 6; slot++)
        {
            // The first worn piece that maps to this slot is shown; with none the slot shows "-".
            EquipmentModel piece = EquippedPieces().Find(p => DataManager.instance.GetIDTypeEquipmentLocal(p.equipment_type_id) == slot);
            worn += (EquipType)slot + ": " + (piece != null ? Describe(piece) : "-") + "\n";
        }
        EquippedText.text = worn;

        string gems = "Gems\n";
        for (int i = 0; i < login.inventory_gem.Count; i++)
        {
            GemModel gem = login.inventory_gem[i];
            gems += i + ": " + gem.gem_type_name + " lv " + gem.gem_level + " x" + gem.gem_quantity + "\n";
        }
        GemsText.text = gems;

        EquipmentModel selected = GetSelectedPiece();
        string details = "";
        if (selected != null)
        {
            // Text for the selected piece: its one-line description, whether it is worn,
            // experience, max level, set and colour, followed by one line per socket.
            details = Describe(selected) + (IsEquipped(selected) ? "\nEquipped" : "") + "\nExp " + selected.equipment_current_experience
                + "  max lv " + selected.equipment_rarity_max_level_improve + "  set " + selected.equipment_set_name + "  colour " + selected.equipment_color_type_name;
            for (int i = 0; i < selected.gem.Count; i++)
            {
                details += "\nSocket " + i + ": " + selected.gem[i].gem_type_name + " lv " + selected.gem[i].gem_level;
            }
            foreach (MagicSecondaryModel magic in selected.magic_secondary_stats)
            {
                // Magic secondary stats that are not enabled are left out.
                if (magic.is_enable) details += "\n" + magic.magic_secondary_stat_description + " " + magic.quantity;
            }
        }
        SelectedText.text = details;

        // The text is left empty when nothing is marked.
        BreakdownText.text = BreakdownList.Count > 0 ? "Break down " + BreakdownList.Count + " pieces" : "";
    }

    public EquipmentModel GetSelectedPiece()
    {
        // Returns null when SelectedID is -1 or no longer matches an inventory piece; every action
        // checks for that.
        return DataManager.instance.loginModel.inventory_equipment.Find(p => p.equipment_id == SelectedID);
    }

    EquipmentModel PieceAt(int index)
    {
        List<EquipmentModel> inventory = DataManager.instance.loginModel.inventory_equipment;
        // Gives null instead of throwing for any index outside the list.
        return index >= 0 && index < inventory.Count ? inventory[index] : null;
    }

    static List<EquipmentModel> EquippedPieces()
    {
        LoginModel login = DataManager.instance.loginModel;
        List<EquipmentModel> pieces = new List<EquipmentModel>();
        // Built in the order of equipment_equipped, not inventory order.
        foreach (EquipmentEquippedModel equipped in login.equipment_equipped)
        {
            EquipmentModel piece = login.inventory_equipment.Find(p => p.equipment_id == equipped.id_equipment);
            if (piece != null) pieces.Add(piece);
        }
        return pieces;
    }

    public static bool IsEquipped(EquipmentModel piece)
    {
        // Matches by id alone, so it agrees with EquippedPieces for any piece still in the
        // inventory.
        return DataManager.instance.loginModel.equipment_equipped.Exists(e => e.id_equipment == piece.equipment_id);
    }

    /// <summary>One line for a piece: name, slot, rarity, level, main stats and gems.</summary>
    public static string Describe(EquipmentModel piece)
    {
        // A result looks like "Name (slot, rarity) lv 3  STR 10 VIT 20 DEF 5  gems 1"; the gem
        // count is left off when the piece has none.
        return piece.equipment_base_name + " (" + (EquipType)DataManager.instance.GetIDTypeEquipmentLocal(piece.equipment_type_id) + ", "
            + piece.equipment_rarity_name + ") lv " + piece.equipment_level + "  STR " + piece.equipment_strength
            + " VIT " + piece.equipment_vitality + " DEF " + piece.equipment_defense + (piece.gem.Count > 0 ? "  gems " + piece.gem.Count : "");
    }

    static void Warn(string text)
    {
        PopUpController.instance.ActivatePopUp(PopUpType.Warning, text, 3);
    }
}
