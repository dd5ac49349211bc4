using UnityEngine;
using TMPro;

/// <summary>
/// The Dojo scene's training. First the basic training: slash the pole stick (prefab
/// Resources/Dojo/PoleStick), which falls apart and is put back until SlashesToFinish slashes
/// have landed. Then the block training: the shielded dummy (Resources/Dojo/PoleStickPunch)
/// attacks, and the player blocks until they bring it down. Then the training is complete.
/// </summary>
public class DojoController : MonoBehaviour
{
    public static DojoController instance;

    [Header("Training")]
    public Transform SpawnPosition;
    public int SlashesToFinish = 10;
    /// <summary>Slashes landed, by slash type.</summary>
    public int[] Slashes = new int[3];
    public int TotalSlashes;

    [Header("Screen")]
    public TextMeshProUGUI InstructionText;
    public TextMeshProUGUI CounterText;
    public GameObject FinishPanel;

    GameObject target;
    bool blockTraining;
    bool finished;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        FinishPanel.SetActive(false);
        InstructionText.text = "Slash the pole";
        UpdateCounter();
        SpawnPoleStick();
    }

    void Update()
    {
        // The dummy removes itself after its death; then the training is complete.
        if (blockTraining && !finished && target == null)
        {
            finished = true;
            InstructionText.text = "Training complete";
            FinishPanel.SetActive(true);
        }
    }

    /// <summary>
    /// A slash of the given type landed on the pole stick. The slash that completes the basic
    /// training brings the block training 2 s later.
    /// </summary>
    public void AddSlashPoleStick(int type)
    {
        Slashes[type]++;
        TotalSlashes++;
        UpdateCounter();
        if (TotalSlashes == SlashesToFinish)
        {
            Invoke("StartBlockTraining", 2f);
        }
    }

    public bool GetFinishBasic()
    {
        return TotalSlashes >= SlashesToFinish;
    }

    /// <summary>
    /// The pole stick fell apart; a new one stands 2 s later, once the old one is gone.
    /// </summary>
    public void RespawnPoleStick()
    {
        Invoke("SpawnPoleStick", 2f);
    }

    /// <summary>
    /// Button: back to the lobby.
    /// </summary>
    public void ExitDojo()
    {
        Time.timeScale = 1;
        PermanentCanvasController.instance.LoadLobbyScene();
    }

    void SpawnPoleStick()
    {
        Spawn("Dojo/PoleStick");
    }

    void StartBlockTraining()
    {
        blockTraining = true;
        InstructionText.text = "Block its attacks, then strike";
        Spawn("Dojo/PoleStickPunch");
    }

    /// <summary>
    /// Puts a training target at the spawn point and makes it the player's target.
    /// </summary>
    void Spawn(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        target = Instantiate(prefab, SpawnPosition.position, prefab.transform.rotation);
        CombatGameController.instance._currentEnemy = target;
        CombatGameController.instance._player.GetComponent<Player>().ChangeTarget();
    }

    void UpdateCounter()
    {
        CounterText.text = "Slashes " + Mathf.Min(TotalSlashes, SlashesToFinish).ToString() + "/" + SlashesToFinish.ToString();
    }
}
