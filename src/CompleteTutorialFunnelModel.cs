/*
 * Tutorial funnel completion reply; the user data arrives here as a list, not as a single object.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class CompleteTutorialFunnelModel
{
    public List< UserDataModel> user_data;

    public CompleteTutorialFunnelModel()
    {
        user_data = new List<UserDataModel>();
    }

}
