/*
 * Holds a level and its essence_breakdown amount; LoginModel.breakdown_reward carries a list of
 * these.
 */
using System;

[Serializable]
public class BrewkdownReward
{
    public int id;
    public int level;
    public double essence_breakdown;
}
