using UnityEngine;

public class DungeonRoom : MonoBehaviour
{
    public virtual void SpawnElement() { }
    public virtual bool isPassed() { return false; }
}
