using UnityEngine;

public class DojoController : MonoBehaviour
{
    public static DojoController instance;
}
