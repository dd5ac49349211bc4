using UnityEngine;

/// <summary>
/// The damage of a full-counter combo (ComboSystem.CooldownCombo): every swipe of the combo window
/// adds a normal slash ("NormalComboUP", "NormalComboDOWN", "NormalComboCenter") and every
/// finished pattern of ComboSystem._ComboList adds its own ability, each a multiple of the
/// player's physical damage, and each shown with its overlay slash.
/// </summary>
public class AbilityComboController : MonoBehaviour
{
    /// <summary>Where the combo slashes show on the overlay.</summary>
    public Transform FCPosition;
    /// <summary>Share of a hit that one swipe deals.</summary>
    public float NormalMultiplier = 0.5f;
    /// <summary>Hits a finished pattern deals, by the pattern's id.</summary>
    public float[] ComboMultiplier = new float[] { 2f, 3f, 4f };

    /// <summary>
    /// The damage of one normal slash (id unused) or of pattern id, raised by x percent.
    /// </summary>
    public float ExecuteAbilityCombo(string name, int id, int x)
    {
        CharacterStats player = CombatGameController.instance._player.GetComponent<Character>().Stats;
        float hit = player.formulaDamagePhysical(CombatGameController.instance._currentEnemy.GetComponent<Character>().Stats.getDEFGameplay());

        float damage;
        switch (name)
        {
            case "NormalComboUP":
                OverlayParticles.FC("ComboSlashUp", FCPosition.position);
                damage = hit * NormalMultiplier;
                break;
            case "NormalComboDOWN":
                OverlayParticles.FC("ComboSlashDown", FCPosition.position);
                damage = hit * NormalMultiplier;
                break;
            case "NormalComboCenter":
                OverlayParticles.FC("ComboSlashCenter", FCPosition.position);
                damage = hit * NormalMultiplier;
                break;
            default:
                OverlayParticles.FC(name, FCPosition.position);
                damage = hit * ComboMultiplier[id];
                break;
        }
        return damage * (1 + x / 100f);
    }
}
