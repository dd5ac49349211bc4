using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public static TutorialController instance;
}
