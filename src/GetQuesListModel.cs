/*
 * Carries user data and a quest list; quest_list starts empty while user_data starts null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GetQuesListModel
{
    public UserDataModel user_data;
    public List<QuestModel> quest_list;

    public GetQuesListModel()
    {
        quest_list = new List<QuestModel>();
    }
}
