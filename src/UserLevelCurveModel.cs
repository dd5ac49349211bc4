/*
 * Pairs a level with its experience and total_experience amounts, all stored as ints.
 */
using System;

[Serializable]
public class UserLevelCurveModel
{
    public int id;
    public int level;
    public int experience;
    public int total_experience;
    
}
