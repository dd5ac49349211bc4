/*
 * A dungeon marker on the map that opens the enter-dungeon view for its dungeon id and displays a
 * level number.
 */
using UnityEngine;

public class MapMarker : MonoBehaviour
{
	public bool Completed;
	public bool Actual;
    public int idDungeon = -1;
	public void OnClickMarkerLobby(){
        // With the default id of -1, or with 0, a click does nothing.
        if (idDungeon > 0)
        {
            CanvasLobbyController.instance.ShowEnterDungeon(idDungeon);
        }
        

	}
    public void SetLevel(int level)
    {
        // Expects a TextMeshProUGUI on the first child of the first child.
        transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = "" + level;

    }
    public void GotoCampaign()
    {
		if (Completed || Actual) {
			// Scans every chapter. If several dungeons share the id, the last one wins. If none
			// match, dungeonModelTemp keeps its earlier value, but the view still opens.
			for (int j = 0; j < Database.instance.chapterListModel.chapter_list.Count; j++)
			{
				for (int i = 0; i < Database.instance.chapterListModel.chapter_list[j].dungeon_list.Count; i++)
				{
					if (Database.instance.chapterListModel.chapter_list[j].dungeon_list[i].id == idDungeon)
					{
						Database.instance.dungeonModelTemp = Database.instance.chapterListModel.chapter_list[j].dungeon_list[i];
					}
				}
			}

			CanvasLobbyController.instance.ShowEnterDungeon(idDungeon);
		}
    }
}
