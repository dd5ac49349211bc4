/// <summary>Where the game is: the lobby or a campaign dungeon.</summary>
public enum StatusControl
{
    Lobby, CampaignNormal
}
