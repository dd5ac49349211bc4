// The start's prefab table: the Resources prefabs that carry the game's behaviour, built with the
// project's components on them (any other prefab is blank).
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Registers builders for the prefabs that the scenes ask EngineHost for by path.
/// </summary>
static class Prefabs
{
    public static void Register()
    {
        // Registers three chapter pages with three markers each. The lambda calls CampaignPage
        // every time the builder runs, so each call yields a fresh page.
        for (int i = 0; i < 3; i++) EngineHost.RegisterPrefab("Campaign/" + i, () => CampaignPage(3));
        EngineHost.RegisterPrefab("Canvas/ActPage", ActPage);
        EngineHost.RegisterPrefab("Canvas/RewardButton", RewardButton);
        // A cursed row is a bare BlockCursedElement object with no children.
        EngineHost.RegisterPrefab("Canvas/CursedRow", () => Add<BlockCursedElement>("CursedRow").gameObject);
    }

    /// <summary>A chapter's page of the map: child 0 holds its markers.</summary>
    static GameObject CampaignPage(int markers)
    {
        GameObject page = Obj("CampaignPage");
        // Markers is created before anything else on the page, which makes it child 0, as the
        // summary states.
        GameObject holder = Obj("Markers", page);
        for (int i = 0; i < markers; i++)
        {
            // Each marker holds a MapMarker, a button with a hidden "current" label, and a Stars
            // object with three toggles.
            GameObject marker = Obj("Marker " + i, holder);
            marker.AddComponent<MapMarker>();
            GameObject button = Button("Button", marker, "");
            Build.Label("Current", button, "current").gameObject.SetActive(false);
            GameObject stars = Obj("Stars", marker);
            for (int s = 0; s < 3; s++) Add<Toggle>("Star " + s, stars);
        }
        return page;
    }

    static GameObject ActPage()
    {
        // The row controller keeps four labels and a Play button in its fields.
        var row = Add<ActSelectionRowController>("ActPage");
        row.actText = Build.Label("Act", row.gameObject);
        row.descriptionText = Build.Label("Description", row.gameObject);
        row.recommendedLevelText = Build.Label("RecommendedLevel", row.gameObject);
        row.chapterProgressText = Build.Label("Chapters", row.gameObject);
        row.Button = Button("Button", row.gameObject, "Play");
        return row.gameObject;
    }

    static GameObject RewardButton()
    {
        // The reward button keeps its Name and Stats labels in its fields.
        var button = Add<GenericShowStats>("RewardButton");
        button.NameText = Build.Label("Name", button.gameObject);
        button.StatsText = Build.Label("Stats", button.gameObject);
        return button.gameObject;
    }
}
