using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's experience bar on the reward screen (DataManager.PlayerExp): the level, the
/// experience toward the next one and what the run earned. After a dungeon the bar fills up to the
/// new value over a second; the continue button shows once it is full (or when the screen is
/// tapped, by RewardScreen).
/// </summary>
public class PlayerBarExperience : MonoBehaviour
{
    public GameObject ButtonContinue;
    public Image Bar;
    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI ExpText;

    /// <summary>The bar after auto-resolved runs.</summary>
    public void InitBar()
    {
        InitBar(false);
    }

    /// <summary>
    /// The bar after a run; animated (after a dungeon), it fills up from the experience held before
    /// the run. The continue button shows after a second, or at once when the bar is hidden.
    /// </summary>
    public void InitBar(bool animated)
    {
        DataManager.PlayerLevel exp = DataManager.instance.PlayerExp;
        NewItemsLootModel loot = animated ? DataManager.instance.new_items_loot : DataManager.instance._TempAutoData;
        double earned = loot != null ? loot.reward_experience : 0;
        int next = exp.CalculateNextLevelExp(exp.LVL);
        float target = (float)exp.CURREXP / next;
        LevelText.text = "Lv " + exp.LVL;
        ExpText.text = exp.CURREXP + "/" + next + "  +" + earned + " exp";
        ButtonContinue.SetActive(false);
        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
        {
            float start = animated ? Mathf.Max(0, (float)(exp.CURREXP - earned) / next) : target;
            StartCoroutine(Fill(start, target));
        }
        else
        {
            Bar.fillAmount = target;
            ButtonContinue.SetActive(true);
        }
    }

    IEnumerator Fill(float start, float target)
    {
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            Bar.fillAmount = Mathf.Lerp(start, target, t);
            yield return null;
        }
        Bar.fillAmount = target;
        ButtonContinue.SetActive(true);
    }
}
