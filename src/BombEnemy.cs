using UnityEngine;

public class BombEnemy : Enemy
{
}
