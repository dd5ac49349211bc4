/// <summary>The kind of damage an attack deals; it picks the sound of the hit.</summary>
public enum DamageType
{
    Cut, Smash, Magic, Heal
}
