/*
 * Pairs a level with a price, the same shape as ImproveCostModel.
 */
using System;

[Serializable]
public class EngraveCost
{
    public int id;
    public int level;
    public double price;
}
