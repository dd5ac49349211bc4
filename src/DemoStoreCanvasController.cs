using UnityEngine;

public class DemoStoreCanvasController : MonoBehaviour
{
}
