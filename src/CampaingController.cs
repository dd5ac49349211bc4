using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The campaign map's chapter panel: the chapter shown (its name, stars and chest) follows the
/// map's page, and its chest is reclaimed once the server lists it as earned
/// (loginModel.chapter_with_chest_unreclaimed_list); the loot is shown when the reply arrives.
/// </summary>
public class CampaingController : MonoBehaviour
{
    [Header("Chapter")]
    public TextMeshProUGUI ChapterText;
    public GameObject ChestReady;
    public TextMeshProUGUI ResultText;

    /// <summary>The chapter shown, by its place in Database.chapterListModel.chapter_list.</summary>
    public int CurrentChapter;

    UnityAction chapterListListener, chestListener;

    void Start()
    {
        chapterListListener = OnChapterList;
        EventManager.StartListening("FinishChapterListWS", chapterListListener);
        chestListener = OnChestReclaimed;
        EventManager.StartListening("ReclaimChapterChestWS", chestListener);
    }

    /// <summary>Shown with the map, once a chapter list has arrived.</summary>
    void OnEnable()
    {
        if (Database.instance != null && Database.instance.chapterListModel != null) OnChapterList();
    }

    void OnDestroy()
    {
        EventManager.StopListening("FinishChapterListWS", chapterListListener);
        EventManager.StopListening("ReclaimChapterChestWS", chestListener);
    }

    /// <summary>Shows the chapter at that place in the list (the map's page).</summary>
    public void ShowChapter(int index)
    {
        ChapterListModel chapters = Database.instance.chapterListModel;
        if (chapters == null || index < 0 || index >= chapters.chapter_list.Count) return;
        CurrentChapter = index;
        ChapterListRowModel chapter = chapters.chapter_list[index];
        bool chest = HasChest(chapter.id);
        ChestReady.SetActive(chest);
        ChapterText.text = chapter.name + "  stars " + chapter.current_stars + "/" + chapter.total_stars + (chest ? "  [CHEST READY]" : "");
    }

    /// <summary>Reclaims the chest of the chapter at that place in the list, when earned.</summary>
    public void ReclaimChapter(int index)
    {
        ChapterListModel chapters = Database.instance.chapterListModel;
        if (chapters == null || index < 0 || index >= chapters.chapter_list.Count) return;
        ChapterListRowModel chapter = chapters.chapter_list[index];
        if (!HasChest(chapter.id))
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "This chapter's chest isn't available: " + chapter.current_stars + "/" + chapter.total_stars + " stars.", 3);
            return;
        }
        CurrentChapter = index;
        ServerController.instance.ReclaimChapter(chapter.id);
    }

    /// <summary>A new chapter list shows the last chapter the player's level opens.</summary>
    void OnChapterList()
    {
        ResultText.text = "";
        int last = 0;
        for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++)
        {
            if (DataManager.instance.loginModel.level >= Database.instance.chapterListModel.chapter_list[i].min_level) last = i;
        }
        ShowChapter(last);
    }

    void OnChestReclaimed()
    {
        string text = "Chest reclaimed";
        ReclaimChapterChestModel loot = DataManager.instance.reclaimChapterChestModel;
        if (loot.equipment_looted != null)
        {
            foreach (EquipmentModel piece in loot.equipment_looted)
            {
                text += "\n" + TavernScreen.Describe(piece);
            }
        }
        ResultText.text = text;
        ShowChapter(CurrentChapter);
        CanvasLobbyController.instance.FillLobbyText();
    }

    static bool HasChest(int chapterId)
    {
        return DataManager.instance.loginModel.chapter_with_chest_unreclaimed_list.Exists(c => c.chapter_id == chapterId);
    }
}
