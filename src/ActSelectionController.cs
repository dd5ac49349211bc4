/*
 * Builds the act selection screen. One page per act in DataManager's act list is instantiated into
 * a vertical snap scroll, and the last act is locked unless it sits at index 7. Pagination toggles
 * are shown up to lastPosAct, and the scroll is started at that position. Init runs from Start and
 * then rechecks the campaign, potion and omamori onboarding steps; OnEnable repeats those checks
 * on later enables, once a half-second delay has set Initiated.
 */
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ActSelectionController : MonoBehaviour
{

    [Header("Scroll")]
    public GameObject            Page;
    public List<GameObject>       ListPages;
    public GameObject            Content;
    public GameObject            HSSContent;
    public VerticalScrollSnap    HSS;
    public GameObject            pagination;
    /// <summary>
    /// Index of the page the scroll starts on and of the highest pagination toggle shown; InitPages
    /// sets it and InitPaginator reads it, so InitPages must run first.
    /// </summary>
    int                          lastPosAct = 0;

    /// <summary>
    /// Stays false until half a second after Init, so the OnEnable that Unity runs before Start
    /// does not repeat the onboarding checks that Init already makes.
    /// </summary>
    bool Initiated = false;

    /// <summary>
    /// Number of pagination children that InitPaginator walks; the pagination object needs at least
    /// this many children.
    /// </summary>
    int maxAct = 8;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        InitPages();
        InitPaginator();
        if (OnboardingController.instance.OBState == OnBoardingState.CampaignTutorial)
        {
            OnboardingController.instance.PHC.CheckStateCampaignController();
        }
        if (OnboardingController.instance.OBState == OnBoardingState.TutorialPotion && OnboardingController.instance.PHC.TPS >= TutorialPotionShopState.TutorialPotion3)
        {
            OnboardingController.instance.PHC.CheckPotionTutorialState();
        }
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial && OnboardingController.instance.PHC.OT >= OmamoriTutorialState.OmamoriTutorial3)
        {
            OnboardingController.instance.PHC.CheckOmamoriTutorialState();
        }
        // The target method is named by a string, so renaming cooldowninitiated means changing
        // this literal as well.
        Invoke("cooldowninitiated", 0.5f);
    }

    void cooldowninitiated()
    {
        Initiated = true;
    }

    private void OnEnable()
    {
        if (Initiated)
        {
            if (OnboardingController.instance.OBState == OnBoardingState.CampaignTutorial)
            {
                OnboardingController.instance.PHC.CheckStateCampaignController();
            }
            if (OnboardingController.instance.OBState == OnBoardingState.TutorialPotion && OnboardingController.instance.PHC.TPS >= TutorialPotionShopState.TutorialPotion3)
            {
                OnboardingController.instance.PHC.CheckPotionTutorialState();
            }
            if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial && OnboardingController.instance.PHC.OT >= OmamoriTutorialState.OmamoriTutorial3)
            {
                OnboardingController.instance.PHC.CheckOmamoriTutorialState();
            }
        }
    }

    void InitPages()
    {

        for (int i = 0; i < DataManager.instance.getActListModel.act_list.Count; i++)
        {
            GameObject icon = Instantiate(Page);
            icon.transform.SetParent(Content.transform);
            icon.transform.localPosition = new Vector3(icon.transform.position.x, icon.transform.position.y, 0);
            icon.transform.localScale = new Vector3(1, 1, 1);
            icon.GetComponent<ActSelectionRowController>().actModel = DataManager.instance.getActListModel.act_list[i];
            // The last act is locked unless it is index 7: with 3 acts, index 2 is locked, while
            // with 8 acts index 7 stays active.
            if(i == DataManager.instance.getActListModel.act_list.Count - 1 && i!= 7)
            {
                icon.GetComponent<ActSelectionRowController>().SetActiveChapter(false);
            }
            else
            {
                icon.GetComponent<ActSelectionRowController>().SetActiveChapter(true);
            }
            ListPages.Add(icon);
            // Each pass overwrites the value, so it ends as count minus 2, or 7 once index 7 is
            // reached: 3 acts give 1, 8 acts give 7, and a single act gives -1.
            lastPosAct = i- 1;
            if(i == 7)
            {
                lastPosAct = 7;
            }
        }
        HSSContent.SetActive(true);
        // The position is captured before the omamori reset, so this scroll uses the computed page
        // while InitPaginator, which runs next, sees 0.
        int pos = lastPosAct;
        if(OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial)
        {
            lastPosAct = 0;
        }
        HSS.StartScroll(pos);
    }

    public void DeleteIcons()
    {
       // RemoveAllChildren hands back the detached pages; only the first ListPages.Count of them
       // are destroyed, so the array must hold at least that many.
       GameObject[] childs;
        HSS.RemoveAllChildren(out childs);
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(childs[i]);
        }
        ListPages = new List<GameObject>();
    }


    public void InitPaginator()
    {
            // Toggle i is shown and clickable only when i <= lastPosAct: with lastPosAct 1,
            // toggles 0 and 1 show and toggles 2 to 7 are hidden.
            for(int i = 0 ;i < maxAct ; i++)
            {
            pagination.transform.GetChild(i).gameObject.SetActive(i <= lastPosAct);
            pagination.transform.GetChild(i).GetComponent<Toggle>().interactable = i <= lastPosAct;

            }


            // A value of 0 hides the whole bar, which is always the case during the omamori
            // tutorial because InitPages has already reset it.
            if (lastPosAct == 0)
            {
                pagination.gameObject.SetActive(false);
            }
            else
            {
                pagination.gameObject.SetActive(true);
            }
        int pos = lastPosAct;
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial)
        {
            lastPosAct = 0;
        }
        // This runs after InitPages' own StartScroll, so it sets the final position; during the
        // omamori tutorial that position is 0.
        HSS.StartScroll(pos);
    }
}
