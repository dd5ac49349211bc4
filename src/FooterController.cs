using UnityEngine;

public class FooterController : MonoBehaviour
{
}
