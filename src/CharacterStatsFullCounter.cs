/*
 * Computes a fighter's special counter-effect numbers from the EFC value of a CharacterStats and
 * keeps the timers and multipliers those effects leave behind. Timed dexterity and strength
 * bonuses run down in UpdateCooldowns. Charge damage goes through SetChargeMultiplier,
 * GetDMGPostCharge and EndCharge, and repeated heals shrink through healPercentatge. When an
 * effect ends, the Player flag decides whether the player controller or the current enemy's PVPBot
 * is told.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterStatsFullCounter
{

    [Header("Charge")]
    public bool ChargedAttack = false;

    [Header("ExtraVelocity")]
    float TimeExtraVelocity;
    bool isinExtraVelocity;
    public double _FCM_DEX = 0;

    [Header("ExtraSTR")]
    float TimeExtraSTR;
    bool isinExtraSTR;
    public double _FCM_STR = 0;

    public bool Player = true; 
    [Header("Charge")]
    public float _FCM_Charge = 1;

    [Header("Healing")]
    public float healPercentatge = 100;

    /// <summary>
    /// Counts each active bonus down by Time.fixedDeltaTime, so the timers are in seconds only if
    /// this runs once per fixed step. Once a timer drops below zero, its bonus returns to 0 and the
    /// visual effect is switched off.
    /// </summary>
    public void UpdateCooldowns()
    {
        if (isinExtraVelocity)
        {
            Debug.Log("Entra al cod");
            TimeExtraVelocity -= Time.fixedDeltaTime;
            if (TimeExtraVelocity < 0)
            {
                isinExtraVelocity = false;
                _FCM_DEX = 0;
                if (Player)
                {
                    CombatGameController.instance.PC.ActivateWeaponPS(1, false);
                }
                else
                {
                    CombatGameController.instance._currentEnemy.GetComponent<PVPBot>().EndFCEffect();
                }
            }
        }
        if (isinExtraSTR)
        {
            TimeExtraSTR -= Time.fixedDeltaTime;
            if (TimeExtraSTR < 0)
            {
                isinExtraSTR = false;
                _FCM_STR = 0;
                if (Player)
                {
                    CombatGameController.instance.PC.ActivateWeaponPS(2, false);
                }
                else
                {
                    CombatGameController.instance._currentEnemy.GetComponent<PVPBot>().EndFCEffect();
                }
            }
        }
    }

    /// <summary>
    /// With EFC 2, damage 100 becomes 100 × (1.5 + 0.4) = 190.
    /// </summary>
    public float GetCounterAttackDamage(CharacterStats stats, float dmg)
    {
        return (float)(dmg * (1.5 + 0.2 * stats.GetEFC()));
    }

    public float GetCounterAttackLifeDamage(CharacterStats stats)
    {
        return (float)((Mathf.Pow(stats.getVTGameplay(), 1.005f)) * (0.55 + 0.02 * stats.GetEFC()));
    }

    /// <summary>
    /// Flooring means EFC 2 gives floor(1.8) = 1 shield and EFC 3 gives floor(2.2) = 2.
    /// </summary>
    public int GetNumberShields(CharacterStats stats)
    {
        return Mathf.FloorToInt(1f + 0.4f * (float)stats.GetEFC());
    }

    /// <summary>
    /// The count falls as EFC rises: EFC 2 gives ceil(5.2) = 6, and EFC 3 gives ceil(4.8) = 5.
    /// </summary>
    public int GetNumberKissesofDragon(CharacterStats stats)
    {
        return Mathf.CeilToInt(6f - 0.4f * (float)stats.GetEFC());
    }

    public float GetUltraBlockDamage(CharacterStats stats,float dmg,float fdamage)
    {
        return (dmg * 0.75f + stats.GetDamageSpike(dmg, fdamage) * (0.55f * Mathf.Pow(
            (stats.getDEFGameplay() / stats.GetMaxValueDef()), 3.5f))) * (1.5f + 0.1f * (float)stats.GetEFC());
    }

    /// <summary>
    /// Steals dmg × (0.17 + 0.1 × EFC), capped at 20% of gameplay vitality on a critical hit and at
    /// 15% otherwise. With EFC 2, damage 100 and vitality 150, the raw 37 is capped to 22.5, or to
    /// 30 if the hit is critical.
    /// </summary>
    public float GetLifeStealHealth(float dmg, CharacterStats stats,bool critic)
    {
        if (critic)
        {
            if (dmg*(0.17 + 0.1 * stats.GetEFC()) > stats.getVTGameplay() * 0.2)
            {
                return (float)(stats.getVTGameplay() * 0.2);
            }
            else
            {
                return (float)(dmg * (0.17 + 0.1 * stats.GetEFC()));
            }
        }
        else
        {
            if (dmg * (0.17 + 0.1 * stats.GetEFC()) > stats.getVTGameplay() * 0.15)
            {
                return (float)(stats.getVTGameplay() * 0.15);
            }
            else
            {
                return (float)(dmg * (0.17 + 0.1 * stats.GetEFC()));
            }
        }
            
    }

    /// <summary>
    /// Each call heals less. Starting from 100%, vitality 1000 and EFC 2 give 180, then 162 at 90%,
    /// and so on down to a 10% floor that holds until ResetHealPercentatge.
    /// </summary>
    public float GetHealing(CharacterStats stats)
    {
        float Result = (float)(stats.getVTGameplay() * (0.1 + 0.04 * stats.GetEFC()));
        Result*= healPercentatge / 100;
        if (healPercentatge > 10)
        {
            healPercentatge -= 10;
        }
        else healPercentatge = 10;
        return Result; 
    }

    public void ResetHealPercentatge()
    {
        healPercentatge = 100;
    }

    public int GetMonsSteal(CharacterStats stats)
    {
        return (int)(50 + 20 * stats.GetEFC());
    }

    /// <summary>
    /// Sets a 0.2 dexterity bonus for 3 + 0.7 × EFC seconds, and calling it again while active
    /// restarts the timer. InitExtraSTR works the same way for strength.
    /// </summary>
    public void InitExtraVelocity(CharacterStats stats)
    {
        _FCM_DEX = 0.2;
        isinExtraVelocity = true;
        TimeExtraVelocity = 3f + 0.7f * (float)stats.GetEFC();
    }

    public void InitExtraSTR(CharacterStats stats)
    {
        _FCM_STR = 0.2;
        isinExtraSTR = true;
        TimeExtraSTR = 3f + 0.7f * (float)stats.GetEFC();
    }

    public float GetStunTime(CharacterStats Stats) {
        return 3.5f + 0.3f * (float)Stats.GetEFC();
    }

    /// <summary>
    /// Leaves the multiplier in place; only EndCharge returns it to 1, so every hit until then is
    /// multiplied.
    /// </summary>
    public float GetDMGPostCharge(float dmg)
    {
        float multi = _FCM_Charge;
        if (multi > 1)
        {
            ChargedAttack = true;
        }

        return dmg * multi;
    }

    public void EndCharge()
    {
        _FCM_Charge = 1;
        if (Player){
            CombatGameController.instance.PC.ChargeParticle();
        }
        else
        {
            CombatGameController.instance._currentEnemy.GetComponent<PVPBot>().EndChargeEffect();
        }
    }

    public void SetChargeMultiplier(CharacterStats stats)
    {
        float dmgcharge = 2.5f + 0.3f * (float)stats.GetEFC();
        _FCM_Charge = dmgcharge;
    }
}
