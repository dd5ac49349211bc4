/*
 * Shows a floating number that pops up near its spawn point, colored by its sign and the critic
 * flag and scaled down. It drifts by its increments on each unpaused frame. After half a second
 * its vertical drift reverses and slows, and after one second it destroys itself. Colors are set
 * again every frame, and CombatGameController's instance is read for the pause and post states.
 */
using UnityEngine;

public class MovingText : MonoBehaviour
{
    public int _text;

    public float IncrementX = 0.0f;
    public float IncrementY = 0.0f;
    public bool critic = true;

    public MovingText(){}

    // Start is called before the first frame update
    void Start()
    {
        // Random offset of up to one unit in each direction, plus two units upward.
        float rand_x = Random.Range(-1f, 1f);
        float rand_y = Random.Range(-1f, 1f);
        transform.position = new Vector3(transform.position.x + rand_x, transform.position.y + rand_y + 2f, transform.position.z);

        if (_text > 0)
        {
            GetComponent<TextMesh>().color = new Color(0.56f, 0.86f, 0.35f);
        }
        else if (_text <= 0)
        {
            GetComponent<TextMesh>().color = Color.white;
        }

        // The critic color replaces the sign color set just above, and critic text keeps 0.6 of
        // its scale instead of 0.5.
        if (critic)
        {
            GetComponent<TextMesh>().color = new Color(0.97f, 0.88f, 0.27f);
            transform.localScale = new Vector3(transform.localScale.x * 0.6f, transform.localScale.y * 0.6f,
            transform.localScale.z * 0.6f);
        }
        else
        {
            transform.localScale = new Vector3(transform.localScale.x * 0.5f, transform.localScale.y * 0.5f,
            transform.localScale.z * 0.5f);
        }


        // The sign is shown only through color, e.g. -12 appears as white "12".
        GetComponent<TextMesh>().text = Mathf.Abs(_text).ToString();

        Invoke("ChangeIncrementY", 0.5f);

        Invoke("Destroy", 1f);
    }
    void Update()
    {
        // While isInPost is set, every popup turns green whatever its sign or critic flag.
        if(CombatGameController.instance.isInPost)
        {
            GetComponent<TextMesh>().color = new Color(0.56f, 0.86f, 0.35f);
        } else
        {
            if (_text > 0)
            {
                GetComponent<TextMesh>().color = new Color(0.56f, 0.86f, 0.35f);
            }
            else if (_text <= 0)
            {
                GetComponent<TextMesh>().color = Color.white;
            }

            if (critic)
            {
                GetComponent<TextMesh>().color = new Color(0.97f, 0.88f, 0.27f);
            }
        }

        Movement();
    }
    void Movement()
    {
        // Increments are added once per frame and are not scaled by time.
        if (!CombatGameController.instance.Paused)
        {
            transform.position = new Vector3(transform.position.x + IncrementX, transform.position.y + IncrementY, transform.position.z);
        }
    }

    void ChangeIncrementY()
    {
        // E.g. an IncrementY of 0.04 becomes -0.01, so the text turns back and moves at a quarter
        // of its speed.
        IncrementY =  -IncrementY;
        IncrementY = IncrementY / 4f;
    }

    /// <summary>
    /// Called by name from Start; inside it, Destroy(gameObject) resolves to the Object overload
    /// and removes the whole object.
    /// </summary>
    void Destroy()
    {
        Destroy(gameObject);
    }
}
