using UnityEngine;

public class AutoResolveManager : MonoBehaviour
{
}
