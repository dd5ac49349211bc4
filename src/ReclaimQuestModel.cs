/*
 * Carries user data, the quest list and level-ups; both lists start empty and user_data starts
 * null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ReclaimQuestModel
{
    public UserDataModel user_data;
    public List<QuestModel> quest_list;
    public List<LevelUpModel> level_up_list;

    public ReclaimQuestModel()
    {
        quest_list = new List<QuestModel>();
        level_up_list = new List<LevelUpModel>();
    }
}
