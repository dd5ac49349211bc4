/*
 * Keeps one persistent instance reachable through the static field; a second copy destroys its own
 * game object when its Start runs.
 */
using UnityEngine;

public class GameCenterController : MonoBehaviour
{
    public static GameCenterController instance;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public void Login()
    {

    }

    
}
