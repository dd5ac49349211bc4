// The start's DemoStore scene, the crate shop: the chest list and the player's currencies
// (DemoStoreController, DemoStoreCanvasController), and the crate that is dropped, opened and
// dissolved (ShopCrateController) with its three reward slots, each revealed by its button.
// References left out are blank placeholders the engine fills.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class DemoStoreScene
{
    public static void Build()
    {
        MainCamera(new Vector3(0, 2, -10));
        GameObject canvas = Obj("CanvasStore");
        LobbyScene.Tutorial(canvas);

        var dscc = canvas.AddComponent<DemoStoreCanvasController>();
        dscc.StoreScreen = Obj("StoreScreen", canvas);
        dscc.ChestListText = Label("Chests", dscc.StoreScreen);
        dscc.MonsText = Label("Mons", canvas);
        dscc.MagatamasText = Label("Magatamas", canvas);

        var store = Add<DemoStoreController>("Store", canvas);
        store.DSCC = dscc;
        store.SKIP = Button("SkipButton", canvas, "Skip", false);
        store.SCC = Crate(canvas, dscc);
    }

    /// <summary>
    /// The crate (a model of twelve planks), its effects by rarity, and three reward slots: a card
    /// with the piece's name, an icon, a glow and the slot's reveal button.
    /// </summary>
    static ShopCrateController Crate(GameObject canvas, DemoStoreCanvasController dscc)
    {
        var crate = Add<ShopCrateController>("ShopCrate", canvas);
        crate.DSCC = dscc;
        crate.chest = Obj("Crate", null, false);
        crate.chest.AddComponent<Animator>();
        GameObject model = Obj("Model", crate.chest);
        model.AddComponent<Animator>();
        model.AddComponent<MeshRenderer>();
        foreach (GameObject part in Objects("Plank", model, 12)) part.AddComponent<MeshRenderer>();
        GameObject effects = Obj("Effects", null, false);
        crate.rarityGems = Objects("Gem", effects, 6);
        crate.rarityReleasePS = Objects("Release", effects, 6);
        crate.rarityRevealExplosion = Objects("Explosion", effects, 6);
        crate.chestOpenPS = Obj("OpenParticles", crate.chest);
        crate.chestOpenPS.AddComponent<ParticleSystem>();
        crate.releaseItemSpawnPos = new Transform[3];
        crate.gemsSpawnPos = new Transform[3];
        crate.items = new GameObject[3];
        crate.icons = new GameObject[3];
        crate.glow = new GameObject[3];
        crate.revealItemsBT = new GameObject[3];
        dscc.RewardNames = new TextMeshProUGUI[3];
        GameObject reveal = Obj("ItemReveal", canvas);
        crate.ItemRevealCanvas = new[] { reveal };
        for (int i = 0; i < 3; i++)
        {
            crate.releaseItemSpawnPos[i] = Obj("Release " + i, crate.chest).transform;
            (crate.gemsSpawnPos[i] = Obj("GemSpot " + i, null).transform).position = new Vector3(i - 1, 1, 0);
            crate.items[i] = Obj("Item " + i, reveal, false);
            crate.items[i].AddComponent<Image>();
            crate.items[i].AddComponent<Animator>();
            dscc.RewardNames[i] = Label("Name", crate.items[i]);
            crate.icons[i] = Obj("Icon " + i, reveal, false);
            crate.icons[i].AddComponent<Image>();
            crate.icons[i].AddComponent<Animator>();
            crate.glow[i] = Obj("Glow " + i, reveal, false);
            crate.glow[i].AddComponent<ParticleSystem>();
            crate.revealItemsBT[i] = Button("RevealButton " + i, reveal, "Reveal", false);
        }
        crate.buyBT = Obj("BuyButton", canvas);
        crate.openChestBT = Button("OpenButton", canvas, "Open", false);
        crate.continueBT = Button("ContinueButton", canvas, "Continue", false);
        return crate;
    }
}
