/*
 * DOTween test driven from the inspector. Setting AnimationTest starts an endless yoyo scale to
 * 1.25 over 0.5 s. Setting AnimationTest2 pauses the RectTransform's tweens and scales it back to
 * 1 over 0.1 s. Each flag is cleared in the same Update, so each one fires once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class testdotween : MonoBehaviour
{
    public bool AnimationTest = false;
    public bool AnimationTest2 = false;

    private Vector2 pos;

    // Start is called before the first frame update
    private void Start()
    {
        pos = GetComponent<RectTransform>().anchoredPosition;
    }

    // Update is called once per frame
    private void Update()
    {

        if (AnimationTest)
        {
            AnimationTest = false;
            GetComponent<RectTransform>().DOScale(1.25f, 0.5f).SetLoops(-1, LoopType.Yoyo);

        }

        if (AnimationTest2)
        {
            AnimationTest2 = false;
            GetComponent<RectTransform>().DOPause();
            GetComponent<RectTransform>().DOScale(1f, 0.1f);
        }
    }

    /// <summary>
    /// Starting from count 0, each call waits 0.04 s and then increments count. Shakes run for
    /// counts 1 to 9, so there are nine before count 10 ends the chain.
    /// </summary>
    private IEnumerator ShakeCoroutine(int count)
    {
        yield return new WaitForSeconds(0.04f);
        count++;
        if (count == 10)
        {
            yield break;
        }
        GetComponent<RectTransform>().DOShakeAnchorPos(0.035f, 10f, 10, 90f, false, true);
        StartCoroutine(ShakeCoroutine(count));
    }

    private void PENE()
    {
        Debug.Log("Pene");
    }
}
