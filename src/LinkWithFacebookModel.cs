/*
 * Carries a result code and user data; user_data stays null until assigned.
 */
using System;

[Serializable]
public class LinkWithFacebookModel
{
    public int code;
    public UserDataModel user_data;
}
