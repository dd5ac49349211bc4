/*
 * Scene-wide singleton holding the player, the current enemy and a kill count that is written to
 * _kills every frame. A second instance destroys only its own component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    public static GameController instance;

    public GameObject _player;
    public GameObject _currentEnemy;

    public Text _textUI;
    public Text _kills;
    public int enemyKills = 0;

    private void Awake()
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

    public void ResetText()
    {
        _textUI.text = string.Empty;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        _kills.text = "EnemyKills:" + enemyKills;
    }
}
