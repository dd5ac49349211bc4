/*
 * Drives the tavern's improve and fuse panels for one chosen piece. The piece is held by id in
 * PieceID, and every read goes back to the current inventory through Piece(), so the panels always
 * show the copy the last reply put there. Each action has two steps: an Open method asks for a
 * preview, and the handler for the matching WS event draws the panel from what DataManager then
 * holds. The confirm methods check locally before sending, and their result handlers refresh the
 * tavern and redraw. PieceID, LevelDesired and Sacrifices carry the choices between those calls,
 * and Close clears them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Improve and fuse, on the piece selected in the tavern (TavernScreen.GetSelectedPiece).
/// Improve: the server's preview lists the stats at each level above the piece's; the player picks
/// the level, whose cost is the essence of every level on the way (loginModel.improve_cost: the
/// price of reaching each level), paid in essence or in magatamas at the server's rate
/// (loginModel.value_conversion_essence_to_magatama); the improve is refused before sending when
/// the essence or the magatamas fall short. Fuse: the preview lists the possible results; the
/// player picks two other pieces (not worn) to sacrifice; after a fuse it shows the fused piece's.
/// </summary>
public class UpgradeController : MonoBehaviour
{
    [Header("Screens")]
    public GameObject ImproveScreen;
    public GameObject FuseScreen;

    [Header("Texts")]
    public TextMeshProUGUI ImproveText;
    public TextMeshProUGUI FuseText;
    public TextMeshProUGUI ResultText;

    [Header("State")]
    public double PieceID = -1;
    /// <summary>
    /// Set to one above the piece's level when a preview or improve lands; SelectLevel only takes
    /// values above the current level and up to the rarity's highest level.
    /// </summary>
    public int LevelDesired;
    /// <summary>
    /// Ids, not list indexes, so they still name the same pieces after the inventory changes.
    /// SelectSacrifice keeps it at two at most, and OpenFuse, OnFuse and Close empty it.
    /// </summary>
    public List<double> Sacrifices = new List<double>();

    /// <summary>
    /// Kept in fields so that OnDestroy hands EventManager the same delegates that Start
    /// registered.
    /// </summary>
    UnityAction previewImproveListener, improveListener, previewFuseListener, fuseListener;

    void Start()
    {
        previewImproveListener = OnPreviewImprove;
        EventManager.StartListening("PreviewImproveWS", previewImproveListener);
        improveListener = OnImprove;
        EventManager.StartListening("ImproveWS", improveListener);
        previewFuseListener = OnPreviewFuse;
        EventManager.StartListening("PreviewFuseWS", previewFuseListener);
        fuseListener = OnFuse;
        EventManager.StartListening("FuseWS", fuseListener);
    }

    void OnDestroy()
    {
        EventManager.StopListening("PreviewImproveWS", previewImproveListener);
        EventManager.StopListening("ImproveWS", improveListener);
        EventManager.StopListening("PreviewFuseWS", previewFuseListener);
        EventManager.StopListening("FuseWS", fuseListener);
    }

    #region Improve
    /// <summary>Asks the improve preview of the selected piece.</summary>
    public void OpenImprove()
    {
        // The tavern's current selection is used only here; later steps find the piece by PieceID.
        EquipmentModel piece = CanvasLobbyController.instance.TS.GetSelectedPiece();
        if (piece == null) { Warn("Select a piece first."); return; }
        if (piece.equipment_level >= piece.equipment_rarity_max_level_improve) { Warn("This piece is at its highest level."); return; }
        PieceID = piece.equipment_id;
        ImproveScreen.SetActive(true);
        FuseScreen.SetActive(false);
        ResultText.text = "";
        // The panel is drawn by OnPreviewImprove once the preview reply raises PreviewImproveWS,
        // not here.
        ServerController.instance.PreviewImprove(PieceID);
    }

    /// <summary>Picks the level to improve to (above the piece's, up to its rarity's highest).</summary>
    public void SelectLevel(int level)
    {
        EquipmentModel piece = Piece();
        // Example: a piece at lv 3 whose rarity allows lv 6 accepts 4, 5 or 6; 3 or 7 is ignored
        // without a warning.
        if (piece == null || level <= piece.equipment_level || level > piece.equipment_rarity_max_level_improve) return;
        LevelDesired = level;
        ShowImprove();
    }

    public void Improve()
    {
        SendImprove(0);
    }

    public void ImproveWithMagatamas()
    {
        SendImprove(1);
    }

    void SendImprove(int ismagatama)
    {
        EquipmentModel piece = Piece();
        if (piece == null) { Warn("Select a piece first."); return; }
        if (LevelDesired <= piece.equipment_level) { Warn("This piece is at its highest level."); return; }
        // The cost is recomputed from the price table at send time, so it matches the line
        // ShowImprove marked for LevelDesired.
        double cost = GetImproveCost(piece, LevelDesired);
        int magatamas = GetMagatamaCost(cost);
        // Only the currency the player chose is checked. The magatama price is derived from the
        // same essence cost.
        if (ismagatama == 1 && DataManager.instance.loginModel.magatamas < magatamas)
        {
            Warn("Not enough magatamas: " + magatamas + " needed.");
            return;
        }
        if (ismagatama == 0 && DataManager.instance.loginModel.essence < cost)
        {
            Warn("Not enough essence: " + cost + " needed.");
            return;
        }
        // PieceID is sent rather than piece.equipment_id; they are equal because Piece() found the
        // piece by PieceID.
        ServerController.instance.Improve(PieceID, LevelDesired, cost, ismagatama);
    }

    /// <summary>The magatamas that pay for that essence, rounded up.</summary>
    static int GetMagatamaCost(double essence)
    {
        // The product is taken in float and rounded up. Example: 125 essence at a rate of 0.1
        // gives 12.5, which becomes 13 magatamas.
        return Mathf.CeilToInt((float)essence * DataManager.instance.loginModel.value_conversion_essence_to_magatama);
    }

    /// <summary>The essence to take a piece from its level to that one: the price of each level on the way.</summary>
    public static double GetImproveCost(EquipmentModel piece, int level)
    {
        // Sums every row whose level lies in (current, target]. The order of the rows does not
        // matter, and a target at or below the current level gives 0. Example: from lv 3 to lv 5,
        // the prices of the lv 4 and lv 5 rows are added.
        double cost = 0;
        foreach (ImproveCostModel row in DataManager.instance.loginModel.improve_cost)
        {
            if (row.level > piece.equipment_level && row.level <= level) cost += row.price;
        }
        return cost;
    }

    void OnPreviewImprove()
    {
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        // Starts the highlight one step above the piece's level.
        LevelDesired = Piece().equipment_level + 1;
        ShowImprove();
    }

    void OnImprove()
    {
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        // By the time ImproveWS fires, the reply's copy of the piece has replaced the old one in
        // the inventory, so this reads the new level.
        EquipmentModel piece = Piece();
        ResultText.text = "Improved to lv " + piece.equipment_level;
        // At the highest level this stays at the maximum. No preview row lies above it, so
        // ShowImprove then marks no line.
        LevelDesired = Mathf.Min(piece.equipment_level + 1, piece.equipment_rarity_max_level_improve);
        Database.instance.FillDataPlayer();
        CanvasLobbyController.instance.TS.Refresh();
        CanvasLobbyController.instance.FillLobbyText();
        // The preview is not asked for again. Rows at or below the new level are skipped in
        // ShowImprove, so only the remaining levels show, each priced from the new level.
        ShowImprove();
    }

    void ShowImprove()
    {
        EquipmentModel piece = Piece();
        string text = TavernScreen.Describe(piece) + "\nEssence " + DataManager.instance.loginModel.essence + "  Magatamas " + DataManager.instance.loginModel.magatamas + "\n";
        foreach (PreviewEquipmentImproveModel row in DataManager.instance.previewImproveModel.preview_equipment_improve_list)
        {
            // Rows at or below the current level are skipped, so after an improve the old preview
            // stays usable.
            if (row.level <= piece.equipment_level) continue;
            double cost = GetImproveCost(piece, row.level);
            // "> " marks the row equal to LevelDesired. Each row's cost covers every step from the
            // current level, not just the one before it.
            text += (row.level == LevelDesired ? "> " : "  ") + "lv " + row.level + ": STR " + row.equipment_strength + " VIT " + row.equipment_vitality
                + " DEF " + row.equipment_defense + " - " + cost + " essence or " + GetMagatamaCost(cost) + " magatamas\n";
        }
        ImproveText.text = text;
    }
    #endregion

    #region Fuse
    /// <summary>Asks the fuse preview of the selected piece.</summary>
    public void OpenFuse()
    {
        EquipmentModel piece = CanvasLobbyController.instance.TS.GetSelectedPiece();
        if (piece == null) { Warn("Select a piece first."); return; }
        PieceID = piece.equipment_id;
        // Sacrifices chosen for an earlier target would otherwise carry over to this one.
        Sacrifices.Clear();
        FuseScreen.SetActive(true);
        ImproveScreen.SetActive(false);
        ResultText.text = "";
        ServerController.instance.PreviewFuse(PieceID);
    }

    /// <summary>Marks (or unmarks) the piece at that place in the inventory as one of the two to sacrifice.</summary>
    public void SelectSacrifice(int index)
    {
        // The index is a position in this list: the same number ShowFuse prints in front of each
        // candidate.
        List<EquipmentModel> inventory = DataManager.instance.loginModel.inventory_equipment;
        if (index < 0 || index >= inventory.Count) return;
        EquipmentModel piece = inventory[index];
        // Unmarking is checked first, so a chosen piece can always be dropped, even when two are
        // already chosen.
        if (Sacrifices.Contains(piece.equipment_id))
        {
            Sacrifices.Remove(piece.equipment_id);
        }
        else if (piece.equipment_id == PieceID || TavernScreen.IsEquipped(piece))
        {
            Warn("This piece can't be sacrificed.");
            return;
        }
        else if (Sacrifices.Count >= 2)
        {
            Warn("Two pieces are already chosen.");
            return;
        }
        else
        {
            Sacrifices.Add(piece.equipment_id);
        }
        ShowFuse();
    }

    public void Fuse()
    {
        if (Piece() == null) { Warn("Select a piece first."); return; }
        if (Sacrifices.Count < 2) { Warn("Choose two pieces to sacrifice."); return; }
        // The order of the two sacrifices is the order in which they were marked.
        ServerController.instance.Fuse(PieceID, Sacrifices[0], Sacrifices[1]);
    }

    void OnPreviewFuse()
    {
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        ShowFuse();
    }

    void OnFuse()
    {
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        // The sacrificed pieces have already left the inventory when FuseWS fires, so their ids
        // are dropped here.
        Sacrifices.Clear();
        EquipmentModel piece = Piece();
        // Piece() now returns the fused copy that the reply put in place under the same id.
        ResultText.text = piece != null ? "Fused: " + TavernScreen.Describe(piece) : "Fused";
        Database.instance.FillDataPlayer();
        CanvasLobbyController.instance.TS.Refresh();
        CanvasLobbyController.instance.FillLobbyText();
        // The result sets change with the fused piece, so a fresh preview is asked for. It comes
        // back through PreviewFuseWS to OnPreviewFuse, which redraws the panel.
        if (piece != null) ServerController.instance.PreviewFuse(PieceID);
    }

    void ShowFuse()
    {
        EquipmentModel target = Piece();
        PreviewFuseModel preview = DataManager.instance.previewFuseModel;
        string text = TavernScreen.Describe(target) + "\nResults at this level:\n";
        // First the results for the piece's current level, then those for its rarity's highest
        // level, as the preview reply lists them.
        foreach (PreviewEquipmentFuseModel row in preview.preview_equipment_with_current_level.preview_equipment_fuse_list)
        {
            text += "  " + DescribeResult(row) + "\n";
        }
        text += "Results at the highest level:\n";
        foreach (PreviewEquipmentFuseModel row in preview.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list)
        {
            text += "  " + DescribeResult(row) + "\n";
        }
        text += "Sacrifice two:\n";
        List<EquipmentModel> inventory = DataManager.instance.loginModel.inventory_equipment;
        for (int i = 0; i < inventory.Count; i++)
        {
            // Skipped entries keep their inventory index, so the printed numbers can have gaps but
            // always match what SelectSacrifice expects.
            if (inventory[i].equipment_id == PieceID || TavernScreen.IsEquipped(inventory[i])) continue;
            text += (Sacrifices.Contains(inventory[i].equipment_id) ? "[X] " : "[ ] ") + i + ": " + TavernScreen.Describe(inventory[i]) + "\n";
        }
        FuseText.text = text;
    }

    static string DescribeResult(PreviewEquipmentFuseModel row)
    {
        return row.rarity_name + " lv " + row.level + ": STR " + row.equipment_strength + " VIT " + row.equipment_vitality + " DEF " + row.equipment_defense;
    }
    #endregion

    public void Close()
    {
        ImproveScreen.SetActive(false);
        FuseScreen.SetActive(false);
        Sacrifices.Clear();
        PieceID = -1;
    }

    EquipmentModel Piece()
    {
        // Returns null when no piece has PieceID, as after Close or once the piece is gone from
        // the inventory.
        return DataManager.instance.loginModel.inventory_equipment.Find(p => p.equipment_id == PieceID);
    }

    static void Warn(string text)
    {
        // The popup gets a warning type and a duration argument of 3.
        PopUpController.instance.ActivatePopUp(PopUpType.Warning, text, 3);
    }
}
