using UnityEngine;

public class SplashScreen : MonoBehaviour
{
}
