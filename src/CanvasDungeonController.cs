/*
 * Drives the dungeon scene's UI panels: the between-floor stay-or-leave choice in cursed dungeons,
 * the loot popup, pause and exit. AskFinalFloor opens the choice panel, starts a countdown that
 * FixedUpdate advances, and blocks both choices for half a second. Leave either hands off to
 * CombatGameController with state 3 after a short delay, or, when CheckQuestion allows it, opens
 * the NPC panel. From then on, the countdown display and the timeout go to that panel instead.
 * Pause and exit work through Time.timeScale and the EndDungeon and Paused flags on
 * CombatGameController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class CanvasDungeonController : MonoBehaviour
{
    public GameObject Stay_Leave;
    public GameObject Potions_Stay;
    public GameObject Combat;
    public GameObject Header;

    public GameObject YouDied;
    public GameObject Inventory;
    public GameObject FinishCursed;
    public GameObject NCPCursed;
    public NPCCursed npc;
    public GameObject AreYouSureCursed;
    public TextMeshProUGUI _TextCountdown;
    public TextMeshProUGUI _LVLStay;
    public GameObject Torch_Stay;
    [Header("Stay")]
    public Button GoHomeButton;
    public GameObject CounterStay;
    bool ActiveCD;
    bool inStay;
    bool CooldownStayBool;
    public GameObject ChestGoHome;
    public GameObject ChestGoDepeer;

    bool OpenNPCCursed;

    //Coin & Bag
    [Header("Coin & Bag")]
    public Transform CoinPosition ;
    public Transform EssencePosition ;
    public Transform PotionPosition ;
    public Transform BagHUDPosition ;
    public Transform BagPosition;
    public GameObject PopUpLoot ;
    bool SpamExit = false;

    [Header("Pause")]
    public GameObject PauseGameObject;

    [Header("Failed")]
    public GameObject Failed;
    public GameObject FailedCursed;

    public bool cooldown_cursed_reclaim = false;
    bool timeoutBool = false;
    /// <summary>
    /// Starts at 30 seconds and is set back to 30 only when Leave opens the NPC panel.
    /// </summary>
    float timeLeft = 30f;

    // Start is called before the first frame update
   
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void YoudFailed()
    {
        DungeonListRowModel dungeonM = Database.instance.dungeonModelTemp;
        Failed.SetActive(true);
    }

    void FixedUpdate()
    {
        // Unity reports the fixed step as Time.deltaTime inside FixedUpdate, so the countdown runs
        // in scaled time and freezes while Time.timeScale is 0 during pause.
        if(ActiveCD)
        {
            timeLeft -= Time.deltaTime;
            if(!OpenNPCCursed)
                _TextCountdown.text = Mathf.Round(timeLeft).ToString();
            else
                npc.SetTimeCountdown(Mathf.Round(timeLeft).ToString());
            // Clearing ActiveCD here makes the timeout fire once; the shown text stays at its last
            // rounded value.
            if (timeLeft < 0 && inStay)
            {
                ActiveCD = false;
                if (!OpenNPCCursed)
                    TimeOut();
                else
                    npc.TimeOut();
            }
        }
    }

    public bool CheckQuestion()
    {
        int lastC = DataManager.instance.getCursedDungeonModel.user_cursed_dungeon_status.account_last_cursed_dungeon_floor;
        int currentF = AppController.instance._DInf._Floor;
        int dif = Mathf.Abs(lastC - currentF);
        dif = 0;
        if(dif <= 2 && !DataManager.instance.NPCCursedAppeared)
        {
            // The integer Range excludes its upper bound and yields 0, 1 or 2, so this branch
            // passes one time in three.
            int rand = UnityEngine.Random.Range(0,3);
            if(rand == 0)
            {
                // Setting the flag makes every later call return false while it stays set, so the
                // NPC can appear at most once per flag reset.
                DataManager.instance.NPCCursedAppeared = true;
                return true;
            }
        }
        return false;
    }

    void TimeOut()
    {
        // Once this is set, Leave ignores every later click, and the grey sprite and text show
        // that state.
        timeoutBool = true;
        GoHomeButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
        GoHomeButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        CounterStay.SetActive(false);
    }
    
    public void FinishCursedDungeon()
    {
        FinishCursed.SetActive(true);
    }

    public void AskFinalFloor()
    {
        ActiveAskFinalFloor();
    }

    void ActiveAskFinalFloor()
    {
        inStay = true;
        ActiveCD = true;
        Header.SetActive(true);
        Combat.SetActive(false);
        Stay_Leave.SetActive(true);
        Potions_Stay.SetActive(true);

        // Inventory slot i lights child 4 - i, so slot 0 maps to the last icon and slot 4 to the
        // first; the panel therefore needs at least as many icons as there are slots.
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if (AppController.instance.GetInventoryActive()[i] != null && AppController.instance.GetInventoryActive()[i].IDType != 0)
                Potions_Stay.transform.GetChild(0).transform.GetChild(0).transform.GetChild(4 - i).gameObject.SetActive(true);
            else
                Potions_Stay.transform.GetChild(0).transform.GetChild(0).transform.GetChild(4 - i).gameObject.SetActive(false);

        }
        Inventory.SetActive(false);
        // The floor index is shown plus one, so _Floor 3 reads as floor 4, and the deeper chest
        // shows 5.
        _LVLStay.text = "Your current floor " + (AppController.instance._DInf._Floor + 1).ToString();
        ChestGoHome.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (AppController.instance._DInf._Floor +1).ToString();
        // The torch shows whether a checkpoint exists for the floor the player would stand on if
        // they go home.
        Torch_Stay.SetActive(DataManager.instance.CheckPoints[AppController.instance._DInf._Floor+1]);
        ChestGoDepeer.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = (AppController.instance._DInf._Floor+2).ToString();
        cooldown_cursed_reclaim = true;
        CooldownStayBool = true;

        // Invoke looks the method up by its string name, so renaming cooldowninit silently stops
        // the lock from clearing.
        Invoke("cooldowninit",0.5f);
    }

    void cooldowninit()
    {
        // Releases the half-second lock set in ActiveAskFinalFloor, after which Stay and Leave
        // accept clicks again.
        cooldown_cursed_reclaim = false;
        CooldownStayBool = false;
    }

    public void Stay()
    {
        if(!CooldownStayBool)
        {
            // Stays set after a click, so repeated clicks advance only one floor until the next
            // ActiveAskFinalFloor schedules cooldowninit again.
            CooldownStayBool = true;
            CombatGameController.instance.NextDungeonCursed();
        }
        
    }

    public void Leave()
    {
        if(!timeoutBool && !cooldown_cursed_reclaim)
        {
            if (!CheckQuestion())
            {
                StartCoroutine(CooldownLeave());
            }
            else
            {
                timeLeft = 30f;
                OpenNPCCursed = true;
                NCPCursed.SetActive(true);
            }
            // Set on both branches so a second click cannot trigger the exit or the NPC again.
            cooldown_cursed_reclaim = true;
        }
    }

    IEnumerator CooldownLeave()
    {
        // WaitForSeconds uses scaled time, so this delay does not elapse while the game is paused.
        yield return new WaitForSeconds(0.25f);
        CombatGameController.instance.SetStateDungeon(3);
    }

    public void ActivatePopupLoot(int IDObject)
    {
        PopUpLoot.SetActive(true);
        // IDObject indexes _DropedElements directly; the popup assumes fixed child order: rarity
        // frame, then icon and name, then three stat texts.
        Element element = AppController.instance._DropedElements[IDObject];

        PopUpLoot.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Canvas/LootScreen/" + element._Rarity);
        PopUpLoot.transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + element.GetElementType() + "/Set" + element.SET+"/"+element.IDResources);
        PopUpLoot.transform.GetChild(2).transform.GetChild(1).GetComponent<Text>().text = element.Name;
        PopUpLoot.transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = element.GetSTRAesthetics().ToString();
        PopUpLoot.transform.GetChild(3).transform.GetChild(2).GetComponent<Text>().text = element.getDEFAesthetics().ToString();
        PopUpLoot.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = element.getVTGameplay().ToString();
    }

    public void ClosePopUpLot()
    {
        PopUpLoot.SetActive(false);
    }
    public void ActivePause()
    {
        if (!CombatGameController.instance.EndDungeon)
        {
            // Stopping time also halts FixedUpdate, which pauses the stay countdown.
            Time.timeScale = 0;
            PauseGameObject.SetActive(true);
            CombatGameController.instance.Paused = true;
            FmodDungeonController.instance.PlayPause(true);
        }
    }

    public void ClosePause()
    {
        Time.timeScale = 1;
        PauseGameObject.SetActive(false);
        CombatGameController.instance.Paused = false;
        FmodDungeonController.instance.PlayPause(false);

    }

    public void Escape()
    {
        // Cursed dungeons only open a confirmation; other dungeon types exit at once.
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
            AreYouSureCursed.SetActive(true);
        else if(!SpamExit)
        {
            // SpamExit stays true, so the exit runs once; EndDungeon also makes ActivePause refuse
            // to open.
            SpamExit = true;
            PauseGameObject.SetActive(false);
            CombatGameController.instance.EndDungeon = true;
            CombatGameController.instance.SetStateDungeon(2);
        }
    }

    public void CloseAreYouSure()
    {
        // Goes through ClosePause so Time.timeScale returns to 1 and the pause state and audio
        // resume along with hiding the confirmation.
        ClosePause();
        AreYouSureCursed.SetActive(false);
    }

    public void InitCross()
    {
    }
}
