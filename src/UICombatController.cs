using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The combat HUD (CombatGameController._UICController): the player's and the enemy's life, the
/// coins and essence of the run, the loot bags picked up, the full counter's timer and the cursed
/// resurrect offer. The swipe and tap feedback plays through ParticlesPlayer.
/// </summary>
public class UICombatController : MonoBehaviour
{
    public CanvasDungeonController CDC;
    public ParticlesPlayer PP;

    [Header("Player")]
    public GameObject LifeHUD;
    public Image LifeBar;
    public TextMeshProUGUI LifeText;

    [Header("Enemy")]
    public GameObject EnemyLife;
    public Image EnemyLifeBar;
    public TextMeshProUGUI EnemyLifeText;

    [Header("Money")]
    public TextMeshProUGUI MoneyText;
    public TextMeshProUGUI EssenceText;

    [Header("Bags")]
    public TextMeshProUGUI BagsText;
    /// <summary>Shows the rarity of the last bag picked up.</summary>
    public Image LastBag;
    public int Bags;

    [Header("Full counter")]
    public GameObject FullCounter;
    public GameObject FCTime;
    public Image FCTimeBar;
    public TextMeshProUGUI FCTimeText;

    [Header("Cursed")]
    public TextMeshProUGUI ResurrectPriceText;
    public TextMeshProUGUI MagatamasText;
    public Button ResurrectButton;

    void Update()
    {
        UpdateLife();
    }

    /// <summary>
    /// Fills the whole HUD.
    /// </summary>
    public void UpdateCanvas()
    {
        UpdateLife();
        if (DungeonCombatController.instance != null)
        {
            ActMoney();
        }
        BagsText.text = Bags.ToString();
    }

    void UpdateLife()
    {
        CharacterStats player = CombatGameController.instance._player.GetComponent<Character>().Stats;
        LifeBar.fillAmount = player.getCurrentHP() / player.getVTGameplay();
        LifeText.text = Mathf.CeilToInt(player.getCurrentHP()).ToString() + "/" + Mathf.CeilToInt(player.getVTGameplay()).ToString();

        GameObject enemy = CombatGameController.instance._currentEnemy;
        EnemyLife.SetActive(enemy != null);
        if (enemy != null)
        {
            CharacterStats stats = enemy.GetComponent<Character>().Stats;
            EnemyLifeBar.fillAmount = stats.getCurrentHP() / stats.getVTGameplay();
            EnemyLifeText.text = Mathf.CeilToInt(stats.getCurrentHP()).ToString() + "/" + Mathf.CeilToInt(stats.getVTGameplay()).ToString();
        }
    }

    public void SlashRender(float angle)
    {
        PP.ExecuteSlashRenderAttack(angle);
    }

    public void TapRender()
    {
        PP.ExecuteTapRender();
    }

    /// <summary>
    /// 0 nice, 1 late, 2 perfect.
    /// </summary>
    public void TapRenderBlock(int type)
    {
        PP.ExecuteTapBlock(type);
    }

    /// <summary>
    /// Plays one of ParticlesPlayer's particles by its field name ("TapChest", "TapAltar"...).
    /// </summary>
    public void ExecuteParticleCanvas(string name)
    {
        PP.PlayParticle(name);
    }

    /// <summary>
    /// The run's coins and essence so far, chests and cursed carry-over included.
    /// </summary>
    public void ActMoney()
    {
        MoneyText.text = DungeonCombatController.instance.GetTotalMoney().ToString();
        EssenceText.text = DungeonCombatController.instance.GetTotalEssence().ToString();
    }

    /// <summary>
    /// Shows the coins and essence a cursed run carries from the floors before.
    /// </summary>
    public void ActMoneyInit()
    {
        ActMoney();
    }

    /// <summary>
    /// A loot bag reached the HUD.
    /// </summary>
    public void ActualizeBags(string rarity)
    {
        Bags++;
        BagsText.text = Bags.ToString();
        LastBag.sprite = Resources.Load<Sprite>("Canvas/LootScreen/" + rarity);
    }

    /// <summary>
    /// The resurrect offer of a cursed floor: its price in magatamas, which grows with the floor
    /// up to the last price listed, and the magatamas the player has.
    /// </summary>
    public void FillMagatamaTextsCursed()
    {
        int index = AppController.instance._DInf._Floor;
        if (index > DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1)
        {
            index = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1;
        }
        double price = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list[index].price;
        ResurrectPriceText.text = price.ToString();
        MagatamasText.text = DataManager.instance.loginModel.magatamas.ToString();
        ResurrectButton.interactable = DataManager.instance.loginModel.magatamas >= price;
    }

    /// <summary>
    /// The player came back to life on a cursed floor.
    /// </summary>
    public void RebornPlayer()
    {
        SetActiveLife(true);
        UpdateCanvas();
    }

    /// <summary>
    /// The full counter's combo window opens, its timer full.
    /// </summary>
    public void InitFullCounter()
    {
        FullCounter.SetActive(true);
        FCTime.SetActive(true);
        FCTimeBar.fillAmount = 1;
    }

    public void UpdateCooldownCombo(float total, float current)
    {
        FCTimeBar.fillAmount = current / total;
        FCTimeText.text = Mathf.CeilToInt(Mathf.Max(current, 0)).ToString();
    }

    /// <summary>
    /// The combo window closed; the combo's blows play.
    /// </summary>
    public void EndTimeFC()
    {
        FCTime.SetActive(false);
    }

    /// <summary>
    /// The full counter is over.
    /// </summary>
    public void EndFC()
    {
        FullCounter.SetActive(false);
    }

    public void SetActiveLife(bool active)
    {
        LifeHUD.SetActive(active);
    }
}
