/// <summary>The screen the game shows.</summary>
public enum GameScreenState
{
    Lobby
}
