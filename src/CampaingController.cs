using UnityEngine;

public class CampaingController : MonoBehaviour
{
}
