/// <summary>The lobby music's states; each indexes FmodLobbyController.LobbyParameterList.</summary>
public enum FmodLobbyParameterState
{
    Base, Box, Improve, Fusion, Challenge
}
