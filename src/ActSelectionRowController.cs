/*
 * Fills one act row from its ActModel when the row starts, and routes its buttons to the lobby.
 * Both buttons store the act id in DataManager before calling CanvasLobbyController, but only an
 * active row opens the chapter list. ActSelectionController assigns actModel and calls
 * SetActiveChapter right after instantiating the row, before its Start runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActSelectionRowController : MonoBehaviour
{
    public  ActModel    actModel;
    public  TextMeshProUGUI   actText,scenarioText, descriptionText, recommendedLevelText, chapterProgressText, equipmentSetText;
    public Image scenarioImage;
    public GameObject Button;



    /// <summary>
    /// Gates LoadChapterList; it stays false until SetActiveChapter(true) is called.
    /// </summary>
    bool Active = false;
    void Start()
    {
        if (actModel != null)
        {
            scenarioImage.sprite = Resources.Load<Sprite>("Icons/Scenario/" + actModel.act_dungeon_asset_name );
            actText.SetText(actModel.name);
            scenarioText.SetText(actModel.act_dungeon_asset_name);
            descriptionText.SetText(actModel.description);
            recommendedLevelText.SetText(actModel.recommended_level);
            chapterProgressText.SetText(actModel.recommended_level);
            // Shows completed chapters over total chapters: 2 of 5 gives "2/5 Chapter".
            chapterProgressText.SetText(actModel.chapter_completed_count+"/"+actModel.total_chapter_count + " Chapter");
            if (actModel.equipment_base_list.Count >0)
            {
                // The first equipment entry's set id is shown minus one, so id 3 reads "Set 2";
                // with an empty list the text keeps its prefab value.
                equipmentSetText.SetText("Set " + (actModel.equipment_base_list[0].equipment_set_id-1));
            }

        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadChapterList()
    {
        if (Active)
        {
            DataManager.instance.currentActId = actModel.id;
            CanvasLobbyController.instance.LoadChapterList();
        }
    }
    public void Preview()
    {
        // Unlike LoadChapterList, this is not gated by Active, so locked acts can still be
        // previewed.
        DataManager.instance.currentActId = actModel.id;
        CanvasLobbyController.instance.OpenPreview();
    }

    public void SetActiveChapter(bool active)
    {
        Active = active;
        // Only the locked case changes visuals: the button takes the sprite at index 4 of
        // PermanentCanvasController.Buttons, and its label is greyed.
        if (!Active)
        {
            Button.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            Button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color= Color.grey;
        }
    }
}
