// The start's scenes: a builder for each scene the game loads.
using UnityEngine;

static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Login", LoginScene.Build);
        EngineHost.RegisterScene("Lobby", LobbyScene.Build);
        EngineHost.RegisterScene("Dungeon", DungeonScene.Build);
        EngineHost.RegisterScene("Dojo", DojoScene.Build);
        EngineHost.RegisterScene("DemoStore", DemoStoreScene.Build);
        EngineHost.RegisterScene("Drawing", DrawingScene.Build);
    }
}
