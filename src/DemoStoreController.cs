using UnityEngine;

public class DemoStoreController : MonoBehaviour
{
    public static DemoStoreController instance;
}
