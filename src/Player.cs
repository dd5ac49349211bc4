using UnityEngine;

public class Player : Character
{
}
