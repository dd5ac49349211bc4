/*
 * Pairs a level with a price; LoginModel.improve_cost holds a list of these.
 */
using System;

[Serializable]
public class ImproveCostModel
{
    public int id;
    public int level;
    public double price;
}
