using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton for the game's running state: the player's equipped pieces and stats, the
/// run through a dungeon, what it dropped, the potions carried, the audio switches, and where the
/// game is (lobby or dungeon). Also shakes the camera and freezes the action for effect.
/// </summary>
public class AppController : MonoBehaviour
{
    public static AppController instance;

    [Header("Player")]
    public Element[] _Elements = new Element[6];
    public CharacterStats PlayerStats;
    public List<EquipableObject> InventoryPotions = new List<EquipableObject>();
    readonly List<EquipableObject> inventoryActive = new List<EquipableObject>();

    [Header("Dungeon run")]
    public DungeonInfo _DInf = new DungeonInfo();
    public List<Element> _DropedElements = new List<Element>();
    public List<Element> _DropedElementsCursed = new List<Element>();
    public List<Element> _DropedBags = new List<Element>();

    [Header("State")]
    public StatusControl Status;
    public GameScreenState GSD;
    public bool Campaign = true;
    public bool InitGame;
    public bool bIsMusicOn = true;
    public bool bIsSFXOn = true;

    [System.Serializable]
    public class DungeonInfo
    {
        public int _Floor;
        public float _LifePlayer;
        public int _Money;
        public int _EXPDungeon;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            for (int i = 0; i < _Elements.Length; i++)
            {
                if (_Elements[i] == null)
                {
                    _Elements[i] = new Element();
                }
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>The potions in the quick-use slots.</summary>
    public EquipableObject[] GetInventoryActive()
    {
        return inventoryActive.ToArray();
    }

    public void AddInventoryActive(EquipableObject item)
    {
        inventoryActive.Add(item);
    }

    public void RemoveInventoryActive(int index)
    {
        inventoryActive.RemoveAt(index);
    }

    /// <summary>Shakes the main camera for a while, by up to magnitude, easing out with the given damping.</summary>
    public void ActivateShake(float duration, float magnitude, float damping)
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            StartCoroutine(Shake(cam.transform, duration, magnitude, damping));
        }
    }

    IEnumerator Shake(Transform target, float duration, float magnitude, float damping)
    {
        Vector3 origin = target.localPosition;
        float elapsed = 0;
        while (elapsed < duration && target != null)
        {
            float strength = magnitude * (1 - Mathf.Clamp01(elapsed / duration) * Mathf.Clamp01(damping));
            target.localPosition = origin + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
            elapsed += Time.deltaTime;
            yield return null;
        }
        if (target != null)
        {
            target.localPosition = origin;
        }
    }

    /// <summary>Slows the action to a tenth for a moment, as a hit's impact.</summary>
    public void FreezeScreen(float duration)
    {
        Time.timeScale = 0.1f;
        Invoke("Unfreeze", duration * 0.1f);
    }

    void Unfreeze()
    {
        Time.timeScale = 1;
    }
}
