/*
 * Carries user data plus one RDADungeonMode holding a dungeon id and its attempt counts.
 */
using System;

[Serializable]
public class ResetDungeonAttempsModel
{
    public UserDataModel user_data;
    public RDADungeonMode dungeon;
}
[Serializable]
public class RDADungeonMode 
{
    public int id_dungeon;
    public int attempts;
    public int total_attempts;
}
