using System;
using UnityEngine;

/// <summary>
/// The stat block shared by fighters (CharacterStats) and equipment pieces (Element).
/// Each stat comes as a parent value (_STR, _DEF, _VT, _DX, _PR, _PW, _LCK, _BLCK: the points shown
/// on screen, the "Aesthetics") and child values derived from it (_STRB, _DEFB, _VTB, _AtkSpeed,
/// _FCTime, _MC, _EFC, _CRTPer, _EV, _BLCKTime, _SPKDMG), plus the extra child points of magic stats
/// and gems (_STRPlus, _DEFPlus, _VTPlus). The "Gameplay" getters are what fights use: the child
/// value plus its extra, raised by the colour-set multipliers (M_*) and the timed full-counter
/// boosts (CSFC). On an equipment piece those are zero, so its getters give its own values.
/// </summary>
[Serializable]
public class Stats
{
    [Header("Strength")]
    public int _STR;
    public int _STRB;
    public int _STRPlus;

    [Header("Defense")]
    public int _DEF;
    public int _DEFB;
    public int _DEFPlus;

    [Header("Vitality")]
    public int _VT;
    public int _VTB;
    public int _VTPlus;

    [Header("Dexterity")]
    public int _DX;
    public double _AtkSpeed;

    [Header("Precision")]
    public int _PR;
    public double _FCTime;

    [Header("Power")]
    public int _PW;
    public double _MC;
    public double _EFC;

    [Header("Luck")]
    public int _LCK;
    public double _CRTPer;
    public double _EV;

    [Header("Block")]
    public int _BLCK;
    public double _BLCKTime;
    public double _SPKDMG;

    public int _LVL;

    /// <summary>Damage multipliers of the up, centre and down hit zones.</summary>
    [Header("Hit zones")]
    public float _UP = 1f;
    public float _CENTER = 1f;
    public float _DOWN = 1f;

    /// <summary>Colour-set bonuses as fractions (0.1 is +10%), set by CharacterStats.FillSetEffect.</summary>
    [Header("Set effect")]
    public float M_DEF;
    public float M_STR;
    public float M_LCK;
    public float M_DX;
    public float M_PW;

    public CharacterStatsFullCounter CSFC = new CharacterStatsFullCounter();

    #region Gameplay
    public float GetSTRGameplay()
    {
        return (_STRB + _STRPlus) * (1f + M_STR + (float)CSFC._FCM_STR);
    }

    public int getDEFGameplay()
    {
        return (int)((_DEFB + _DEFPlus) * (1f + M_DEF));
    }

    /// <summary>Max HP.</summary>
    public float getVTGameplay()
    {
        return _VTB + _VTPlus;
    }

    /// <summary>Attack speed in seconds taken off the 2 s base cooldown; the extra-velocity boost adds flat 0.2.</summary>
    public double GetAtkSpeed()
    {
        return _AtkSpeed * (1 + M_DX) + CSFC._FCM_DEX;
    }

    /// <summary>Seconds at the start of a block during which a hit is full-countered.</summary>
    public double GetFCTime()
    {
        return _FCTime;
    }

    /// <summary>Critical damage multiplier.</summary>
    public double GetMC()
    {
        return _MC * (1 + M_PW);
    }

    /// <summary>Full-counter power; every ability formula of CharacterStatsFullCounter scales with it.</summary>
    public double GetEFC()
    {
        return _EFC * (1 + M_PW);
    }

    /// <summary>Critical chance, 0 to 1.</summary>
    public double GetCRTPer()
    {
        return _CRTPer * (1 + M_LCK);
    }

    /// <summary>Evasion chance, 0 to 1.</summary>
    public double GetEV()
    {
        return _EV * (1 + M_LCK);
    }

    /// <summary>Seconds a block lasts.</summary>
    public double GetBLCKTime()
    {
        return _BLCKTime;
    }

    /// <summary>Share of a blocked hit sent back to the attacker.</summary>
    public double GetSPKDMG()
    {
        return _SPKDMG;
    }
    #endregion

    #region Aesthetics and raw values
    public int GetSTRAesthetics()
    {
        return _STR;
    }

    public int getDEFAesthetics()
    {
        return _DEF;
    }

    public int getVTAesthetics()
    {
        return _VT;
    }

    public int GetSTRBase()
    {
        return _STR;
    }

    public int GetSTRB()
    {
        return _STRB;
    }

    public int GetSTRPlus()
    {
        return _STRPlus;
    }

    public int GetDEF()
    {
        return _DEF;
    }

    public int GetDEFB()
    {
        return _DEFB;
    }

    public int GetDEFPlus()
    {
        return _DEFPlus;
    }

    public int GetVTB()
    {
        return _VTB;
    }

    public int GetVTPlus()
    {
        return _VTPlus;
    }

    public int GetDX()
    {
        return _DX;
    }

    public int GetPR()
    {
        return _PR;
    }

    public int GetPW()
    {
        return _PW;
    }

    public int GetLCK()
    {
        return _LCK;
    }

    public int GetBLCK()
    {
        return _BLCK;
    }
    #endregion

    #region Onboarding and boosts
    /// <summary>
    /// The hero of the sensei tutorial, who has no account or equipment yet: fixed stats, with
    /// strength, defense and vitality scaled by factor (each lesson lowers it). StartLevelOnboarding
    /// then refills HP and the cooldown.
    /// </summary>
    public void OnboardingStats(float factor)
    {
        _STRB = _STR = (int)(120 * factor);
        _DEFB = _DEF = (int)(100 * factor);
        _VTB = _VT = (int)(1000 * factor);
        _STRPlus = _DEFPlus = _VTPlus = 0;
        _AtkSpeed = 0.8;
        _FCTime = 0.4;
        _BLCKTime = 1;
        _MC = 1.5;
        _EFC = 1;
        _CRTPer = 0.05;
        _EV = 0;
        _SPKDMG = 0.1;
        _LVL = 1;
        M_DEF = M_STR = M_LCK = M_DX = M_PW = 0;
    }

    /// <summary>
    /// A sensei tutorial enemy: only the child stats, scaled by factor, since StartLevelEnemy copies
    /// them into the live ones. No evasion and no criticals, so the lessons play the same each time.
    /// </summary>
    public void OnboardingStatsEnemy(float factor)
    {
        _STRB = (int)(60 * factor);
        _DEFB = (int)(100 * factor);
        _VTB = (int)(600 * factor);
        _EV = 0;
        _CRTPer = 0;
    }

    /// <summary>Raises a stat by a percentage for the rest of the fight; 25 is +25%.</summary>
    public void ApplyBoost(BoostStat stat, int percentage)
    {
        float multiplier = 1f + percentage / 100f;
        switch (stat)
        {
            case BoostStat.Strength:
                _STRB = (int)(_STRB * multiplier);
                _STR = (int)(_STR * multiplier);
                break;
            case BoostStat.Defense:
                _DEFB = (int)(_DEFB * multiplier);
                _DEF = (int)(_DEF * multiplier);
                break;
        }
    }
    #endregion
}
