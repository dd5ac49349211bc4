using UnityEngine;

public class SeaportAtrezzo : MonoBehaviour
{
}
