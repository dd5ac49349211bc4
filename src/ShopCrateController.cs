/*
 * Runs the purchase sequence for a crate of three rewarded items. BuyChest resets the per-purchase
 * state, turns each Element's RarityID into a rarity index in rarityItems, and drops the chest.
 * OpenChest then schedules ReleaseItem and ShowGem through Invoke, and each of these walks slots 0
 * to 2 with its own counter. RevealReward opens one slot at a time. After the third reveal,
 * Continue or EndShop sets fading so that FixedUpdate dissolves the chest, and CleanChestAndItems
 * restores it and asks DemoStoreController whether another purchase follows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCrateController : MonoBehaviour
{
    public DemoStoreCanvasController DSCC;

    public GameObject chest;

    /// <summary>
    /// Indexed by the rarity index 0 to 5 from rarityItems, like rarityReleasePS and
    /// rarityRevealExplosion, so each of these arrays needs six entries.
    /// </summary>
    public GameObject[] rarityGems;
    /// <summary>
    /// Holds the gem that ShowGem spawns for each slot. OpenChest allocates it with three entries,
    /// RevealReward destroys one slot's gem, and DestroyGems destroys them all.
    /// </summary>
    public GameObject[] instantiatedGems;

    [Header("PS")]
    public GameObject landPs;

    public GameObject openPs;

    public GameObject[] rarityReleasePS;

    public GameObject[] rarityRevealExplosion;

    public GameObject chestOpenPS;

    public GameObject[] ItemRevealCanvas;

    [Header("SpawnPos")]
    public Transform[] releaseItemSpawnPos;

    public Transform[] gemsSpawnPos;

    /// <summary>
    /// BuyChest resets all three counters. itemReleaseCounter advances in ReleaseItem and
    /// itemShowCounter in ShowGem. itemsRevealedCounter advances in RevealReward, and when it
    /// reaches 3 the continue button appears.
    /// </summary>
    private int itemReleaseCounter = 0;
    private int itemShowCounter = 0;
    private int itemsRevealedCounter = 0;
    /// <summary>
    /// Rarity index for each slot. SetImagesAndBackgrounds writes it, and ReleaseItem, ShowGem and
    /// RevealReward read it to pick effects and the glow colour.
    /// </summary>
    public int[] rarityItems;

    [Header("Renders")]
    public Sprite[] itemsSprites;

    public Sprite[] backgroundsSprites;
    public GameObject[] items;
    public GameObject[] icons;
    public GameObject[] glow;

    [Header("Buttons")]
    public GameObject buyBT;

    public GameObject continueBT;
    public GameObject openChestBT;
    public GameObject[] revealItemsBT;

    [Header("Fade Out")]
    private bool fading = false;

    /// <summary>
    /// During the fade, sliceAmount drives the _SliceAmount shader property and glowAmount the
    /// alpha of the slot glows. BuyChest resets them to 0 and 0.2.
    /// </summary>
    public float sliceAmount;
    public float glowAmount;
    /// <summary>
    /// Set by EndShop. While it is true, ShowGem spawns nothing, and CheckEndShop clears it after
    /// closing the reveal canvases.
    /// </summary>
    public bool EndShopBool;

    [Header("Shaders")]
    public Shader dissolve;

    public Texture burnMapTex;
    public Texture sliceGuideTex;

    public Sprite ProvaSprite;

    // Start is called before the first frame update
    private void Start()
    {
        // PlayBox runs when this controller starts and PlayBase runs in OnDestroy, so the two
        // audio calls bracket its lifetime.
        FmodLobbyController.instance.PlayBox();

        PermanentCanvasController.instance.EndLoadingScreen();
    }

    private void OnDestroy()
    {
        FmodLobbyController.instance.PlayBase();
    }

    private void FixedUpdate()
    {
        if (fading)
        {
            FadeOutChestScene();
        }
    }

    /// <summary>
    /// Elements must hold at least three entries, one per slot. The counters are reset first so
    /// that the Invoke chains started later begin at slot 0.
    /// </summary>
    public void BuyChest(Element[] Elements)
    {
        TutorialController.instance.CheckBuyTutorial();
        itemReleaseCounter = 0;
        itemShowCounter = 0;
        itemsRevealedCounter = 0;
        sliceAmount = 0;
        glowAmount = 0.2f;

        chest.gameObject.SetActive(true);
        Invoke("DropChest", 0.2f);

        // The animator is frozen on the first frame of CrateEnter until DropChest restores speed 1
        // at 0.2 s. The landing particles follow at 0.22 s.
        chest.gameObject.GetComponent<Animator>().speed = 0;
        chest.gameObject.GetComponent<Animator>().Play("CrateEnter", -1, 0);

        continueBT.SetActive(false);

        buyBT.SetActive(false);
        // Allocated before SetImagesAndBackgrounds writes to it. A RarityID outside 1 to 18
        // matches no branch there, so that slot keeps the default index 0.
        rarityItems = new int[3];

        SetImagesAndBackgrounds(Elements);
        openChestBT.SetActive(true);
        Invoke("InstantiateLandPs", 0.22f);
    }

    public void DropChest()
    {
        chest.gameObject.GetComponent<Animator>().speed = 1f;
    }

    public void Continue()
    {
        TutorialController.instance.CheckTapTutorial();

        fading = true;
        ChangeAllMatToDissolve();
        chest.gameObject.GetComponent<Animator>().speed = 0;
    }

    public void CleanChestAndItems()
    {
        // Putting the inner animator back to Idle with open false makes the next BuyChest start
        // from a closed crate.
        chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open", false);
        chest.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("Idle", -1, 0f);

        chest.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            glow[i].SetActive(false);
            items[i].SetActive(false);
            icons[i].gameObject.SetActive(false);
        }

        ChangeAllMatToToon();
        // If no further purchase follows, the store is reset and the buy button shown; otherwise
        // only the continue button is hidden. CheckEndShop runs last.
        if (DemoStoreController.instance.BuyObjectNext() == false)
        {
            DemoStoreController.instance.SKIP.SetActive(false);
            continueBT.SetActive(false);
            buyBT.SetActive(true);
            DemoStoreController.instance.ResetStore();
        }
        else
        {
            continueBT.SetActive(false);
        }

        CheckEndShop();
    }

    public void ChangeAllMatToDissolve()
    {
        // Renderer.material returns a per-renderer material instance, so swapping the shader here
        // affects only this chest.
        chest.transform.GetChild(0).GetComponent<Renderer>().material.shader = dissolve;
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_SliceGuide", sliceGuideTex);
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_BurnRamp", burnMapTex);

        // Assumes the chest's first child has at least twelve children, each with a Renderer.
        // ChangeAllMatToToon and FadeOutChestScene walk the same twelve.
        for (int i = 0; i < 12; i++)
        {
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.shader = dissolve;
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetTexture("_SliceGuide", sliceGuideTex);
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetTexture("_BurnRamp", burnMapTex);
        }
    }

    public void ChangeAllMatToToon()
    {
        sliceAmount = 0;
        // Restoring Custom/Cartoon and setting _SliceAmount back to 0 undoes the dissolve, so the
        // chest shows whole when it is next activated.
        chest.transform.GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Custom/Cartoon");
        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);

        for (int i = 0; i < 12; i++)
        {
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.shader = Shader.Find("Custom/Cartoon");
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        }
    }

    public void FadeOutChestScene()
    {
        // Runs from FixedUpdate, where Time.deltaTime is the fixed step. At a 0.02 s step,
        // sliceAmount reaches 1.2 after 60 steps. glowAmount drops by 0.12 per step and passes 0
        // after two steps.
        sliceAmount += Time.deltaTime;
        glowAmount -= Time.deltaTime * 6;

        chest.transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        for (int i = 0; i < 12; i++)
        {
            chest.transform.GetChild(0).transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_SliceAmount", sliceAmount);
        }

        for (int i = 0; i < 3; i++)
        {
            icons[i].GetComponent<Animator>().SetBool("Disolve", true);

            var glowMain = glow[i].GetComponent<ParticleSystem>().main;

            glowMain.startColor = new Color(glowMain.startColor.color.r, glowMain.startColor.color.g, glowMain.startColor.color.b, glowAmount);
        }

        if (sliceAmount >= 1.2f)
        {
            CleanChestAndItems();
            fading = false;
        }
    }

    /// <summary>
    /// After this call the open particles play at 1 s and items release at 1.6, 1.8 and 2.0 s. Each
    /// release queues ShowGem 1.3 s later, so the gems appear at 2.9, 3.1 and 3.3 s.
    /// </summary>
    public void OpenChest()
    {
        TutorialController.instance.CloseTapChest();
        openChestBT.SetActive(false);
        chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open", true);
        instantiatedGems = new GameObject[3];

        Invoke("ShowopenChestPs", 1f);
        Invoke("ReleaseItem", 1.6f);
    }

    public void ReleaseItem()
    {
        // The slot comes from itemReleaseCounter and the effect from that slot's rarity index, so
        // BuyChest must already have filled rarityItems.
        var releaseParticles = Instantiate(rarityReleasePS[rarityItems[itemReleaseCounter]], releaseItemSpawnPos[itemReleaseCounter].position, Quaternion.identity);
        releaseParticles.transform.rotation = releaseItemSpawnPos[itemReleaseCounter].rotation;

        Invoke("ShowGem", 1.3f);

        itemReleaseCounter++;
        // Re-invokes itself every 0.2 s until three slots are released. EndShop cancels any call
        // still pending.
        if (itemReleaseCounter < 3)
        {
            Invoke("ReleaseItem", 0.2f);
        }
    }

    public void ShowGem()
    {
        // Once EndShop has begun, a ShowGem that is already queued adds no gem during the fade.
        if (!EndShopBool)
        {
            instantiatedGems[itemShowCounter] = Instantiate(rarityGems[rarityItems[itemShowCounter]], gemsSpawnPos[itemShowCounter].position, Quaternion.identity);
            instantiatedGems[itemShowCounter].transform.rotation = gemsSpawnPos[itemShowCounter].rotation;

            Instantiate(rarityRevealExplosion[rarityItems[itemShowCounter]], gemsSpawnPos[itemShowCounter].position, Quaternion.identity);

            revealItemsBT[itemShowCounter].SetActive(true);

            itemShowCounter++;
        }
    }

    public void InstantiateLandPs()
    {
        var landParticles = Instantiate(landPs, landPs.transform.position, Quaternion.identity);
        landParticles.transform.eulerAngles = new Vector3(90, 0, 0);
    }

    public void ShowopenChestPs()
    {
        chestOpenPS.GetComponent<ParticleSystem>().Play();
    }

    public void SetImagesAndBackgrounds(Element[] itemsGained)
    {
        for (int i = 0; i < 3; i++)
        {
            icons[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + itemsGained[i].GetElementType() + "/Set" + itemsGained[i].SET.ToString() + "/" + itemsGained[i].IDResources);
            items[i].GetComponent<Image>().sprite = Resources.Load("Icons/Rarity/" + (itemsGained[i].RarityID).ToString(), typeof(Sprite)) as Sprite;

            // Example: RarityID 5 falls in the range 4 to 6 and gives index 2. That selects the
            // third release effect, gem, explosion and glow colour for the slot.
            if (itemsGained[i].RarityID == 1) // legendario
            {
                rarityItems[i] = 0;
            }
            else if (itemsGained[i].RarityID >= 2 && itemsGained[i].RarityID <= 3) // epico
            {
                rarityItems[i] = 1;
            }
            else if (itemsGained[i].RarityID >= 4 && itemsGained[i].RarityID <= 6) // raro
            {
                rarityItems[i] = 2;
            }
            else if (itemsGained[i].RarityID >= 7 && itemsGained[i].RarityID <= 10) // naranja
            {
                rarityItems[i] = 3;
            }
            else if (itemsGained[i].RarityID >= 11 && itemsGained[i].RarityID <= 13) // morado
            {
                rarityItems[i] = 4;
            }
            else if (itemsGained[i].RarityID >= 14 && itemsGained[i].RarityID <= 18) // azul
            {
                rarityItems[i] = 5;
            }
        }

        ChangeReveleadeItemPosition();
    }

    public void ChangeReveleadeItemPosition()
    {
        // Loops over gemsSpawnPos.Length, so icons and glow need at least as many entries.
        // WorldToScreenPoint through Camera.main places each UI icon over its gem.
        for (int i = 0; i < gemsSpawnPos.Length; i++)
        {
            icons[i].GetComponent<RectTransform>().position = Camera.main.WorldToScreenPoint(gemsSpawnPos[i].position);
            glow[i].transform.position = gemsSpawnPos[i].position;
        }
    }

    /// <summary>
    /// slot is 0 to 2. Every glow colour uses alpha 0.2, which matches the starting glowAmount. An
    /// index outside 0 to 5 leaves the glow colour unchanged.
    /// </summary>
    public void RevealReward(int slot)
    {
        items[slot].gameObject.SetActive(true);
        icons[slot].gameObject.SetActive(true);
        glow[slot].gameObject.SetActive(true);
        icons[slot].gameObject.GetComponent<Animator>().Play("FadeIn", -1, 0f);
        items[slot].gameObject.GetComponent<Animator>().Play("ItemRevealAnim", -1, 0f);

        var glowMain = glow[slot].GetComponent<ParticleSystem>().main;

        switch (rarityItems[slot])
        {
            case 0:// blanco
                glowMain.startColor = new Color(1f, 1f, 1f, 0.2f);
                break;

            case 1: // Verde
                glowMain.startColor = new Color(0f, 1f, 0f, 0.2f);
                break;

            case 2: // Azul
                glowMain.startColor = new Color(0f, 0f, 1f, 0.2f);
                break;

            case 3: // Dorado
                glowMain.startColor = new Color(0.75f, 0.6f, 0.3f, 0.2f);
                break;

            case 4: // morado
                glowMain.startColor = new Color(0.8f, 0.3f, 0.8f, 0.2f);
                break;
            case 5: // azul claro
                glowMain.startColor = new Color(0.4f, 0.4f, 0.9f, 0.2f);
                break;
        }

        Instantiate(rarityRevealExplosion[rarityItems[slot]], gemsSpawnPos[slot].position, Quaternion.identity);

        // The gem gives way to the revealed item, and hiding the slot's button keeps the same slot
        // from being counted twice.
        Destroy(instantiatedGems[slot]);
        revealItemsBT[slot].SetActive(false);
        itemsRevealedCounter++;

        if (itemsRevealedCounter >= 3)
        {
            continueBT.SetActive(true);
        }
    }

    /// <summary>
    /// Same fade as Continue, but the pending releases and gems are cancelled, and EndShopBool makes
    /// CheckEndShop close the reveal canvases and open the reward afterwards.
    /// </summary>
    public void EndShop()
    {
        // Destroys the gems already shown. The rest repeats Continue, so the same FixedUpdate fade
        // and cleanup follow.
        DestroyGems();
        CancelInvoke("ReleaseItem");
        CancelInvoke("ShowGem");
        EndShopBool = true;

        TutorialController.instance.CheckTapTutorial();

        fading = true;
        ChangeAllMatToDissolve();
        chest.gameObject.GetComponent<Animator>().speed = 0;
    }

    public void DestroyGems()
    {
        // Walks the array built in OpenChest, so OpenChest must have run first.
        for (int i = 0; i < instantiatedGems.Length; i++)
        {
            Destroy(instantiatedGems[i]);
        }
    }

    private void CheckEndShop()
    {
        if (EndShopBool)
        {
            EndShopBool = false;
            for(int i=0;i<ItemRevealCanvas.Length;i++)
            {
                ItemRevealCanvas[i].SetActive(false);
            }
            DemoStoreController.instance.OpenReward();
        }
    }

}
