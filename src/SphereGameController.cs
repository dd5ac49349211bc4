/*
 * Shrinking circle timer. While active, the circle's scale follows the remaining time as a share
 * of MaxTime, and speed multiplies the drain; while inactive, the sphere is hidden every frame.
 */
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class SphereGameController : MonoBehaviour
{
    public bool Active;
    public Image Circle;
    public float valor;
    public float MaxTime;
    public float ActTime;

    public float speed;
    public string _text;
    public GameObject _sphere;
    // Use this for initialization
    void Start()
    {
        ActTime = MaxTime;
    }

    // Update is called once per frame
    void Update()
    {
        if(Active)
        {
            ActTime -= Time.deltaTime * speed;
            if(ActTime <= 0)
            {
            }


            RectTransform circle = Circle.GetComponent(typeof(RectTransform)) as RectTransform;
            circle.localScale = new Vector3(valor, valor, valor);

            // valor is updated after it is applied, so the circle shows the previous frame's
            // ratio. With MaxTime 1 and speed 6, the circle empties in about 1/6 s.
            valor = ActTime / MaxTime;
        }else
        {
            _sphere.SetActive(false);
        }
    }
    public void StartSphere()
    {
        if(CombatGameController.instance._player.GetComponent<Player>()._CanCombo == true)
        {
            Debug.Log(Active);
            _sphere.SetActive(true);
            Active = true;
        }
    }
    /// <summary>
    /// Adds to speed instead of replacing it, with a floor of 1.
    /// </summary>
    public void setSpeed(float _speed)
    {
        speed += _speed;
        if (speed < 1f)
            speed = 1f;
    }
    public void ResetVariables()
    {
        ActTime = MaxTime;
        Active = false;
        speed = 6f;
        _sphere.SetActive(false);
    }
}
