using UnityEngine;

public class NovelDialogController : MonoBehaviour
{
}
