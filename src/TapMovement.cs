using UnityEngine;
using DG.Tweening;

public class TapMovement : MonoBehaviour
{
    Vector2 pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = gameObject.GetComponent<Transform>().localPosition;

        // Punch height scales with screen height, so 1920 pixels adds 14.4 units. The tween loops
        // forever.
        gameObject.GetComponent<Transform>().DOPunchPosition(new Vector3(0, Screen.height * 0.0075f, 0), 0.5f, 10, 1, false).SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
