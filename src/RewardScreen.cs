/*
 * Shows the end-of-run reward panel for chests, cursed dungeons, auto runs, dungeons and redeemed
 * codes. InitReward resets shared state, fills ListReward from the drop lists held by
 * AppController, and turns on the panel that matches the reward type. It then starts InitButtons,
 * which spawns one button per reward, one at a time. Update keeps culling spawned objects as the
 * content scrolls. Continue or Retry clears the drop lists and icons, hides the panel and picks
 * the next dungeon state before the lobby loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RewardScreen : MonoBehaviour, IPointerClickHandler
{
    [Header("Rewards")]
    public GameObject ChestReward;
    public GameObject CursedReward;
    public GameObject AutoLootReward;
    public GameObject DungeonReward;
    public GameObject CodeReward;
    [Header("Scroll")]
    public GameObject ElementButton;
    public GameObject Page;
    /// <summary>
    /// Holds both the page objects made by InitPages and every reward button spawned by
    /// InitButtons, so culling and Deleteicons act on both kinds.
    /// </summary>
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject HSSContent;

    public UnityEngine.UI.Extensions.VerticalScrollSnap HSS;

    /// <summary>
    /// Set back to 0 on each InitReward call.
    /// </summary>
    int _currpage;

    [Header("BarsExp")]
    public GameObject BarAuto;
    public GameObject BarDungeon;
    public GameObject[] Stars;
    public GameObject RetryButton;
    /// <summary>
    /// Read by the Cursed and Code paths without being set there, so those paths use whatever value
    /// the field already holds. Continue and Retry set it back to true.
    /// </summary>
    public bool Victory = true;

    /// <summary>
    /// True while InitButtons may keep spawning buttons. InitReward sets it and the coroutine
    /// clears it when it ends.
    /// </summary>
    bool spawning;
    /// <summary>
    /// Makes the first click after InitReward the only one that reveals the continue button.
    /// </summary>
    bool onceskip;

    [Header("Cross")]
    public GameObject CrossMon;
    public GameObject CrossEsence;
    /// <summary>
    /// Rewards waiting to be shown. AddedListDroped appends to it and never clears it, so it is
    /// emptied only by Continue and Retry.
    /// </summary>
    public List<RewardElement> ListReward = new List<RewardElement>();

    /// <summary>
    /// Content's anchored Y at the last culling pass. CheckChangePage reruns only when the content
    /// has moved at least 0.25 units from this value.
    /// </summary>
    float LasPosY;


    // Start is called before the first frame update
    void Start()
    {
        // Baseline for the scroll-distance check in CheckChangePage.
        LasPosY = Content.GetComponent<RectTransform>().anchoredPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        CheckChangePage();
    }

    /// <summary>
    /// A click anywhere on the panel reveals the continue button of the auto-run experience bar,
    /// but only once per InitReward.
    /// </summary>
    public void OnPointerClick(PointerEventData p)
    {
        if (onceskip == false)
        {
            BarAuto.GetComponent<PlayerBarExperience>().ButtonContinue.SetActive(true);
            onceskip = true;
        }
    }

    void CheckChangePage()
    {

        // Skips the per-object pass until the content has scrolled a little, so the loop does not
        // run on every frame.
        if (Mathf.Abs(Content.GetComponent<RectTransform>().anchoredPosition.y - LasPosY) >= 0.25f)
        {
            LasPosY = Content.GetComponent<RectTransform>().anchoredPosition.y;
            for (int a = 0; a < ListPages.Count; a++)
            {
                // Compares absolute Y values. With content at -2500 and an object at 300, the gap
                // is |2500 - 300| = 2200, which is 2000 or more, so that object gets
                // CheckPerformance(false). At a gap of 1500 it would get true.
                if (Mathf.Abs(Mathf.Abs(Content.GetComponent<RectTransform>().anchoredPosition.y) - Mathf.Abs(ListPages[a].GetComponent<RectTransform>().anchoredPosition.y)) >= 2000)
                {
                    ListPages[a].GetComponent<GenericShowStats>().CheckPerformance(false);
                }
                else
                {
                    ListPages[a].GetComponent<GenericShowStats>().CheckPerformance(true);
                }
            }
        }
    }

    void RestartCross()
    {
        CrossMon.SetActive(false);
        CrossEsence.SetActive(false);
    }

    /// <summary>
    /// Resets the shared flags before the switch, so spawning must be true and onceskip false
    /// before InitButtons starts. In the Auto and Dungeon cases SumPotions runs before
    /// StartCoroutine because InitButtons reads ListReward.Count as soon as it starts. The default
    /// case leaves every reward panel as it was.
    /// </summary>
    public void InitReward(RewardType type)
    {
        PermanentCanvasController.instance.LoadingScreen.SetActive(false);
        PopUpController.instance.SetLevelUP(false);
        _currpage = 0;
        RestartCross();
        RetryButton.SetActive(false);
        spawning = true;
        onceskip = false;
        switch (type)
        {
            case RewardType.Chest:

                Victory = true;
                // Chest drops go through ReorganizeDropedElements, so the rarest drop is the first
                // button.
                ReorganizeDropedElements(true);
                SetChestReward();                
                StartCoroutine(InitButtons());
                break;

            case RewardType.Cursed:

                // The order matters: on defeat SetElementsLoseCursed first fills
                // _DropedElementsCursed, and InitRewardCursed then appends those entries after the
                // regular drops.
                SetElementsLoseCursed();
                InitRewardCursed();
                SetCursedReward();
                StartCoroutine(InitButtons());
                DataManager.instance.once_cursed_reclaim = false;
                
                break;

            case RewardType.Auto:

                Victory = true;
                // Auto-run drops are marked discovered. Dungeon and code drops are not.
                AddedListDroped(AppController.instance._DropedElements, true);
                SetAutoData();
                SumPotions();
                StartCoroutine(InitButtons());
                ActualizeAuto();
                CanvasLobbyController.instance.FillLobbyText();
                CanvasLobbyController.instance.CloseCampaign();
                CanvasLobbyController.instance.LoadChapterList();
                break;


            case RewardType.Dungeon:
                CombatGameController.instance.HideElements();
                Victory = true;
                AddedListDroped(AppController.instance._DropedElements, false);
                SetDungeonRewardData();
                SumPotions();
                StartCoroutine(InitButtons());
                break;

            case RewardType.Code:
                AddedListDroped(AppController.instance._DropedElements, false);
                SetDataCodeReward();
                StartCoroutine(InitButtons());
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// Scans every chapter's dungeon list for the id in TempIDDungeonEnter. If several match, the
    /// last one is stored; if none match, dungeonModelTemp keeps its previous value. The lobby's
    /// enter-dungeon view then opens for that id.
    /// </summary>
    void ActualizeAuto()
    {
        for (int a=0;a< Database.instance.chapterListModel.chapter_list.Count;a++)
        {
            for (int b = 0; b < Database.instance.chapterListModel.chapter_list[a].dungeon_list.Count; b++)
            {
                if (Database.instance.chapterListModel.chapter_list[a].dungeon_list[b].id == DataManager.instance.TempIDDungeonEnter)
                {
                    Database.instance.dungeonModelTemp = Database.instance.chapterListModel.chapter_list[a].dungeon_list[b];

                }
            }
        }
        CanvasLobbyController.instance.ShowEnterDungeon(DataManager.instance.TempIDDungeonEnter);
    }

    /// <summary>
    /// Child layout of CursedReward: 0 is the title, 1 and 2 hold the essence and mons counts in
    /// their second child, and 3 is the floor line. A win reads the session totals from
    /// reclaimCursedDungeonModel, while a defeat reads _CursedInfo.
    /// </summary>
    void SetCursedReward()
    {
        AutoLootReward.SetActive(false);
        ChestReward.SetActive(false);
        DungeonReward.SetActive(false);
        CodeReward.SetActive(false);

        CursedReward.SetActive(true);
        //Title
        if (Victory == true)
        {
            CursedReward.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "CONGRATULATIONS";
        }
        else
        {
            CursedReward.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "DEFEAT";
        }
        //Extras
        if (Victory == true)
        {
            CursedReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.reclaimCursedDungeonModel.cursed_dungeon_session_essence.ToString();
            CursedReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.reclaimCursedDungeonModel.cursed_dungeon_session_mon.ToString();

        }
        else
        {
            CursedReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance._CursedInfo._Essence.ToString();
            CursedReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance._CursedInfo._Mons.ToString();
        }
        int FloorReached = AppController.instance._DInf._Floor;
        if (FloorReached == 0) FloorReached = 1;

        // Shows the stored floor plus one, so a _Floor of 0 reads "You reached floor 1".
        CursedReward.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "You reached floor " + (AppController.instance._DInf._Floor + 1).ToString();
        
        
        // On defeat the cross markers cover both currency rows and the floor line is blanked.
        if (Victory == false)
        {
            PopUpController.instance.SetLevelUP(true);
            CrossMon.SetActive(true);
            CrossEsence.SetActive(true);
            CursedReward.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "";
        }
        
    }

    void SetChestReward()
    {
        DungeonReward.SetActive(false);
        ChestReward.SetActive(true);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(false);
        CodeReward.SetActive(false);
    }

    /// <summary>
    /// Moves the highest-rarity drop to the front and appends the reordered list to ListReward.
    /// </summary>
    void ReorganizeDropedElements(bool discovered)
    {
        List<Element> reordered = new List<Element>();
        int maxRarityID = 0;
        int maxRarityIndex = -1;
        for (int a = 0; a < AppController.instance._DropedElements.Count; a++)
        {
            // A strict comparison, so on ties the earliest entry wins. Rarities [2, 5, 3, 5] give
            // maxRarityIndex 1, and the list becomes [5 (from index 1), 2, 3, 5].
            if (AppController.instance._DropedElements[a].RarityID > maxRarityID)
            {
                maxRarityID = AppController.instance._DropedElements[a].RarityID;
                maxRarityIndex = a;
            }
        }
        // If the list is empty or every rarity is 0, maxRarityIndex stays -1. In that case
        // _DropedElements is unchanged and nothing is added to ListReward.
        if (maxRarityIndex != -1)
        {
            reordered.Add(AppController.instance._DropedElements[maxRarityIndex]);
        }

        for (int a = 0; a < AppController.instance._DropedElements.Count; a++)
        {
            if (maxRarityIndex != -1 && a != maxRarityIndex)
            {
                reordered.Add(AppController.instance._DropedElements[a]);
            }
        }
        if (maxRarityIndex != -1)
        {
            AppController.instance._DropedElements = reordered;
            AddedListDroped(AppController.instance._DropedElements, discovered);
        }
    }


    /// <summary>
    /// Only on defeat: each dropped bag becomes a bare Element that carries just the bag's
    /// RarityID, and it is added to the cursed drop list.
    /// </summary>
    void SetElementsLoseCursed()
    {
        if (Victory == false)
        {
            for (int a = 0; a < AppController.instance._DropedBags.Count; a++)
            {
                Element element = new Element();
                element.RarityID = AppController.instance._DropedBags[a].RarityID;
                AppController.instance._DropedElementsCursed.Add(element);
                
            }
        }

    }

    void InitRewardCursed()
    {

        // The regular drops are reordered and added as discovered. The cursed placeholders follow
        // as undiscovered.
        ReorganizeDropedElements(true);
        AddedListDroped(AppController.instance._DropedElementsCursed, false);
    }

    /// <summary>
    /// Wraps each element in a new RewardElement with quantity 1 and appends it to ListReward.
    /// </summary>
    void AddedListDroped(List<Element> list, bool discovered)
    {
        for (int a = 0; a < list.Count; a++)
        {
            RewardElement element = new RewardElement();
            element.element = list[a];
            element._discovered = discovered;
            ListReward.Add(element);
        }
    }

    void InitPages()
    {
        if (ListReward.Count > 0)
        {
            // Two rewards per page, rounded up: 5 rewards give 3 pages, and scrolling starts at
            // index 2.
            int numberpages = Mathf.CeilToInt(ListReward.Count / 2f);
            for (int a = 0; a < numberpages; a++)
            {
                GameObject page = Instantiate(Page);
                page.transform.SetParent(Content.transform);
                page.transform.localPosition = new Vector3(page.transform.position.x, page.transform.position.y, 0);
                page.transform.localScale = new Vector3(1, 1, 1);
                ListPages.Add(page);
            }
            HSSContent.SetActive(true);
            HSS.StartScroll(numberpages - 1);
        }
    }

    IEnumerator InitButtons()
    {
        // Spreads spawning over about one second but never waits more than 0.2 s per button. With
        // 10 rewards the wait is 0.1 s; with 3 it would be 0.333 s, capped to 0.2. An empty list
        // gives an infinite value, which the cap also turns into 0.2.
        float timetotal = 1f / ListReward.Count;
        if (timetotal > 0.2f)
        {
            timetotal = 0.2f;
        }
        int addedomamori = 0;
        // Adds one extra slot after the rewards when the first raid-ticket loot entry has a
        // positive quantity.
        if (DataManager.instance.new_items_loot.new_raid_ticket_loot.Count > 0 && DataManager.instance.new_items_loot.new_raid_ticket_loot[0].quantity>0)
        {
            addedomamori = 1;
        }


        if (ListReward.Count + addedomamori > 0)
        {
            int valueMax = Mathf.CeilToInt(ListReward.Count / 2f);
            valueMax--;
            if (valueMax < 0)
            {
                valueMax = 0;
            }

            int position = 0;
            for (int a = 0; a < ListReward.Count + addedomamori; a++)
            {
                // When spawning is false the loop still runs to the end but spawns nothing, and
                // the cleanup below still runs.
                if (spawning == true)
                {

                    int value = (int)Mathf.Floor(position / 2f);
                    value = valueMax - value;
                    GameObject button = Instantiate(ElementButton);
                    button.transform.SetParent(Content.transform);
                    button.transform.position = Content.transform.position;
                    button.transform.localScale = new Vector3(1, 1, 1);
                    button.GetComponent<GenericShowStats>().Victory = Victory;


                    if (addedomamori == 1)
                    {
                        if (a < ListReward.Count)
                        {
                            // Entries of type ID 6, the type SumPotions merges, are always shown
                            // as discovered.
                            if (ListReward[a].element.GetTypeID() == 6)
                            {
                                ListReward[a]._discovered = true;
                            }
                            button.GetComponent<GenericShowStats>().SetData(ListReward[a].element, ListReward[a]._discovered, ListReward[a].quantity);
                        }
                        else
                        {
                            // The extra slot added for raid-ticket loot shows its quantity instead
                            // of a reward.
                            button.GetComponent<GenericShowStats>().FillDataOmamori(DataManager.instance.new_items_loot.new_raid_ticket_loot[0].quantity);
                        }
                    }
                    else
                    {
                        if (ListReward[a].element.GetTypeID() == 6)
                        {
                            ListReward[a]._discovered = true;
                        }
                        button.GetComponent<GenericShowStats>().SetData(ListReward[a].element, ListReward[a]._discovered, ListReward[a].quantity);

                    }


                    position++;
                    // Registered with the pages so culling and Deleteicons also reach the buttons.
                    ListPages.Add(button);
                    yield return new WaitForSeconds(timetotal);
                }
            }
            spawning = false;
            // The drop lists and raid-ticket loot are cleared only after every slot has been
            // handled. The buttons keep their own data from SetData.
            AppController.instance._DropedElements.Clear();
            AppController.instance._DropedElementsCursed.Clear();
            DataManager.instance.new_items_loot.new_raid_ticket_loot.Clear();
        }
    }

    /// <summary>
    /// Collapses rewards of type ID 6 that share an IDObject into the first such entry and raises
    /// its quantity. Other types pass through unchanged and keep their order. Potions with ids [7,
    /// 7, 9] become the id-7 entry with quantity 2 and the id-9 entry with quantity 1.
    /// </summary>
    void SumPotions()
    {
        List<int> potionIds = new List<int>();
        List<RewardElement> merged = new List<RewardElement>();
        for (int a = 0; a < ListReward.Count; a++)
        {
            if (ListReward[a].element.GetTypeID() == 6)
            {
                if (potionIds.Count > 0)
                {
                    int idobject = (int)ListReward[a].element.IDObject;
                    if (potionIds.Contains(idobject))
                    {
                        for (int c = 0; c < merged.Count; c++)
                        {
                            if ((int)merged[c].element.IDObject == idobject)
                            {
                                // Changes the RewardElement object stored in merged, which is the
                                // first one seen with this id.
                                merged[c].quantity++;
                            }
                        }
                    }
                    else
                    {
                        merged.Add(ListReward[a]);
                        potionIds.Add(idobject);
                    }
                }
                else
                {
                    merged.Add(ListReward[a]);
                    potionIds.Add((int)ListReward[a].element.IDObject);                    
                }
            }
            else
            {
                merged.Add(ListReward[a]);
            }
            
        }
        // Clearing the old list does not affect merged, which is a separate list.
        ListReward.Clear();
        ListReward = merged;
    }

    public void Deleteicons()
    {
        for (int a = 0; a < ListPages.Count; a++)
        {
            Destroy(ListPages[a]);
        }
        ListPages.Clear();
        ListPages = new List<GameObject>();
    }

    /// <summary>
    /// Clears drops, icons and rewards and hides the panel, then picks where to go next. Outside
    /// onboarding, a cursed dungeon type falls back to Campaign. Leaving a Dungeon scene after a
    /// win sets the state to Continue, and any other scene outside the lobby sets Normal; both then
    /// load the lobby. Inside the lobby it calls _ARM.Back instead. When OnboardingController.BGW
    /// is set, it resets the combat tabs, flags a repeat and loads the lobby.
    /// </summary>
    public void Continue()
    {
         AppController.instance._DropedBags.Clear();
         PopUpController.instance.SetLevelUP(true);
         PopUpController.instance.CheckListPopUP();
         AppController.instance._DropedElements.Clear();
         AppController.instance._DropedElementsCursed.Clear();
         Deleteicons();
         gameObject.SetActive(false);
         ListReward.Clear();

         if (!OnboardingController.instance.BGW)
         {
             if (DataManager.instance._DungeonType == DungeonType.Cursed)
             {
                 DataManager.instance._DungeonType = DungeonType.Campaign;
             }        
             if (SceneManager.GetActiveScene().name != "Lobby")
             {
                 if (SceneManager.GetActiveScene().name == "Dungeon" && Victory == true)
                 {
                     DataManager.instance._DST = DungeonStateTemp.Continue;
                 }
                 else
                 {
                     DataManager.instance._DST = DungeonStateTemp.Normal;
                 }
                 Victory = true;
                 PermanentCanvasController.instance.LoadLobbyScene();          
             }
             else
             {
                 Victory = true;
                 CanvasLobbyController.instance._ARM.Back();
             }     
         }
         else
         {
            CombatGameController.instance.ResetAllTabs();
            DataManager.instance.RepeatDungeon = true;
            PermanentCanvasController.instance.LoadLobbyScene();
         }
    }

    /// <summary>
    /// Same cleanup as Continue, but a Dungeon-scene win sets the Retry state. Inside the lobby
    /// scene only the cleanup happens.
    /// </summary>
    public void Retry()
    {
        PopUpController.instance.SetLevelUP(true);
        PopUpController.instance.CheckListPopUP();
        AppController.instance._DropedElements.Clear();
        AppController.instance._DropedElementsCursed.Clear();
        Deleteicons();
        gameObject.SetActive(false);
        ListReward.Clear();
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            DataManager.instance._DungeonType = DungeonType.Campaign;
        }
        if (SceneManager.GetActiveScene().name != "Lobby")
        {
            if (SceneManager.GetActiveScene().name == "Dungeon" && Victory == true)
            {
                DataManager.instance._DST = DungeonStateTemp.Retry;
            }
            else
            {
                DataManager.instance._DST = DungeonStateTemp.Normal;
            }
            Victory = true;
            PermanentCanvasController.instance.LoadLobbyScene();
        }
    }    
    
    /// <summary>
    /// Child layout of AutoLootReward: 2 and 3 hold essence and mons in their second child, and
    /// child 0's second child holds the dungeon count.
    /// </summary>
    void SetAutoData()
    {
        RetryButton.SetActive(true);
        BarAuto.GetComponent<PlayerBarExperience>().InitBar();
        Database.instance.FillDataPlayer();
        ChestReward.SetActive(false);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(true);
        DungeonReward.SetActive(false);
        CodeReward.SetActive(false);
               
        AutoLootReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance._TempAutoData.reward_essence.ToString();
        AutoLootReward.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance._TempAutoData.reward_mons.ToString();
        AutoLootReward.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "You've passed " + DataManager.instance.NumberAutoDungeons.ToString() + " dungeons";
    }

    void SetDungeonRewardData()
    {

        RetryButton.SetActive(true);
        BarDungeon.GetComponent<PlayerBarExperience>().InitBar(true);
        Database.instance.FillDataPlayer();
        ChestReward.SetActive(false);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(false);
        DungeonReward.SetActive(true);
        CodeReward.SetActive(false);

        DungeonReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DungeonCombatController.instance.GetTotalEssence().ToString();
        DungeonReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DungeonCombatController.instance.GetTotalMoney().ToString();
        

        // Hides every star and resets its animator speed, so the stars from an earlier run do not
        // stay visible. StarCooldown needs at least three entries in Stars.
        for (int a =0;a<Stars.Length;a++)
        {
            Stars[a].SetActive(false);
            Stars[a].GetComponent<Animator>().speed = 1;

        }
        StartCoroutine(StarCooldown());
    }

    /// <summary>
    /// Reveals the stars 0.55 s apart: the first always, the second for TwoStar or ThreeStar, and
    /// the third only for ThreeStar.
    /// </summary>
    IEnumerator StarCooldown()
    {

        Stars[0].SetActive(true);
        yield return new WaitForSeconds(0.55f);
        if (CombatGameController.instance.StatusD == StatusDungeon.TwoStar
            || CombatGameController.instance.StatusD == StatusDungeon.ThreeStar)
        {
            Stars[1].SetActive(true);
        }
        yield return new WaitForSeconds(0.55f);
        if (CombatGameController.instance.StatusD == StatusDungeon.ThreeStar)
        {
            Stars[2].SetActive(true);
        }
    }

    /// <summary>
    /// Each currency row (1 essence, 2 mons, 3 magatamas) is shown only when its amount is above
    /// zero. Zero or a negative amount hides the row.
    /// </summary>
    void SetDataCodeReward()
    {
        DungeonReward.SetActive(false);
        ChestReward.SetActive(false);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(false);
        CodeReward.SetActive(true);

        if (DataManager.instance.rcm.reward_essence > 0)
        {
            CodeReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.rcm.reward_essence.ToString();
            CodeReward.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            CodeReward.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (DataManager.instance.rcm.reward_mons > 0)
        {
            CodeReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.rcm.reward_mons.ToString();
            CodeReward.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            CodeReward.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (DataManager.instance.rcm.reward_magatamas > 0)
        {
            CodeReward.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.rcm.reward_magatamas.ToString();
            CodeReward.transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            CodeReward.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
}
/// <summary>
/// One reward entry as shown on a button. quantity starts at 1 and only SumPotions raises it.
/// </summary>
[System.Serializable]
public class RewardElement
{
    public Element element;
    public bool _discovered;
    public int quantity = 1;
}
