/*
 * Has the same shape as LinkWithFacebookModel: a result code plus user data.
 */
using System;

[Serializable]
public class LinkWithGooglePlayGamesModel {
    public int code;
    public UserDataModel user_data;
}
