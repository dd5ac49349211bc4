using UnityEngine;

/// <summary>
/// The altered states on one fighter (its Character's _AS). Timed states run down their seconds
/// in Update: Stun (no actions; enemies freeze their attack countdown), Confused (the hero's input
/// goes random), Poison and CursedPoison (lose a share of max HP every second). Counted states go
/// down as hits land: Shield (hits absorbed) and DragonKiss (hits left before the kiss kills).
/// </summary>
public class AlteredStates : MonoBehaviour
{
    /// <summary>Share of max HP lost each second while poisoned.</summary>
    public float PoisonDamage = 0.02f;
    public float CursedPoisonDamage = 0.03f;

    float stunTime;
    float confusedTime;
    float poisonTime;
    float cursedPoisonTime;
    float poisonTick;
    int shields;
    int kisses;
    bool deathKissDragon;

    public bool getStun()
    {
        return stunTime > 0;
    }

    public bool getConfused()
    {
        return confusedTime > 0;
    }

    public bool getPoisoned()
    {
        return poisonTime > 0 || cursedPoisonTime > 0;
    }

    public bool getCursedPoison()
    {
        return cursedPoisonTime > 0;
    }

    public int GetShields()
    {
        return shields;
    }

    /// <summary>True once the last hit of a dragon kiss has landed.</summary>
    public bool GetDeathKissDragon()
    {
        return deathKissDragon;
    }

    /// <summary>
    /// Starts a state, or restarts it with the new amount: seconds for Stun, Confused, Poison and
    /// CursedPoison; a count for Shield (hits absorbed) and DragonKiss (hits until death).
    /// With feedback the state is announced with its particle.
    /// </summary>
    public void ActiveState(string state, float amount, bool feedback)
    {
        switch (state)
        {
            case "Stun":
                stunTime = amount;
                GetComponent<Animator>().SetBool("isStun", true);
                GetComponent<Character>().RestartActions();
                break;
            case "Confused":
                confusedTime = amount;
                break;
            case "Poison":
                poisonTime = amount;
                break;
            case "CursedPoison":
                cursedPoisonTime = amount;
                break;
            case "Shield":
                shields = (int)amount;
                break;
            case "DragonKiss":
                kisses = (int)amount;
                deathKissDragon = false;
                break;
            default:
                return;
        }
        if (feedback)
        {
            ShowState(state, true);
        }
    }

    public void CureCursedPoison()
    {
        if (cursedPoisonTime > 0)
        {
            cursedPoisonTime = 0;
            ShowState("CursedPoison", false);
        }
    }

    /// <summary>Uses up a shield if one is left; true when the hit was absorbed.</summary>
    public bool UseShield()
    {
        if (shields <= 0)
        {
            return false;
        }
        shields--;
        if (shields == 0)
        {
            ShowState("Shield", false);
        }
        return true;
    }

    /// <summary>Counts a hit against a dragon kiss; true when it was the last one.</summary>
    public bool CountKiss()
    {
        if (kisses <= 0)
        {
            return false;
        }
        kisses--;
        deathKissDragon = kisses == 0;
        return deathKissDragon;
    }

    /// <summary>Clears every state, as a revive does.</summary>
    public void ClearAll()
    {
        if (stunTime > 0)
        {
            stunTime = 0;
            GetComponent<Animator>().SetBool("isStun", false);
        }
        confusedTime = poisonTime = cursedPoisonTime = 0;
        shields = kisses = 0;
        deathKissDragon = false;
    }

    void Update()
    {
        if (stunTime > 0)
        {
            stunTime -= Time.deltaTime;
            if (stunTime <= 0)
            {
                GetComponent<Animator>().SetBool("isStun", false);
                ShowState("Stun", false);
                GetComponent<Character>().EndStun();
            }
        }
        if (confusedTime > 0)
        {
            confusedTime -= Time.deltaTime;
        }
        if (getPoisoned())
        {
            poisonTick += Time.deltaTime;
            if (poisonTick >= 1f)
            {
                poisonTick -= 1f;
                Character character = GetComponent<Character>();
                float share = cursedPoisonTime > 0 ? CursedPoisonDamage : PoisonDamage;
                character.DamageState(character.Stats.getVTGameplay() * share);
            }
            poisonTime -= Time.deltaTime;
            if (cursedPoisonTime > 0)
            {
                cursedPoisonTime -= Time.deltaTime;
                if (cursedPoisonTime <= 0)
                {
                    ShowState("CursedPoison", false);
                }
            }
        }
        else
        {
            poisonTick = 0;
        }
    }

    /// <summary>The hero's states play on the hero's particles, an enemy's on the enemy's.</summary>
    void ShowState(string state, bool active)
    {
        if (GetComponent<Player>() != null)
        {
            if (active)
            {
                CombatGameController.instance.PC.ExecuteParticle(state);
            }
        }
        else
        {
            CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates(state, active);
        }
    }
}
