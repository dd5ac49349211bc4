/*
 * Carries a status code and description plus server and store URLs.
 */
using System;
[Serializable]
public class InitModel
{
    public int status;
    public string status_description;
    public string server_url;
    public string google_play_url;
    public string app_store_url;
}
