using DG.Tweening;
using UnityEngine;

public class MovementIcons : MonoBehaviour
{
    Vector2 pos;
    // Start is called before the first frame update
    void Start()
    {
        pos = GetComponent<RectTransform>().anchoredPosition;

        // Rises by 0.5% of screen height over one second and returns, looping forever. On a
        // 1080-pixel screen that is 5.4 units.
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(pos.x, pos.y + Screen.height * 0.005f), 1, false).SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
