// The start's scenes: a builder for each scene the game loads.
using UnityEngine;

static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Login", LoginScene.Build);
        EngineHost.RegisterScene("Lobby", LobbyScene.Build);
        EngineHost.RegisterScene("Dungeon", DungeonScene.Build);
    }
}
