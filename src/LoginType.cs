/// <summary>How the player logs in; kept in PlayerPrefs "type_login" as its int (ServerController.LoginError writes 1 for ERROR).</summary>
public enum LoginType
{
    NONE = 0,
    ERROR = 1,
    Facebook = 2,
    GooglePlayGames = 3,
    Guest = 4,
    Debug = 5
}
