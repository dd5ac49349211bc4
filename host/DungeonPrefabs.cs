// The start's prefab table for the dungeon: the map's rooms, the scenarios, the chests, the loot
// bags, the bomb, the dojo's training dummies and the feedback objects.
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class DungeonPrefabs
{
    public static void Register()
    {
        EngineHost.RegisterPrefab("Rooms/Start", Room<DungeonRoomStart>);
        EngineHost.RegisterPrefab("Rooms/Enemy", Room<DungeonRoomEnemy>);
        EngineHost.RegisterPrefab("Rooms/Item", Room<DungeonRoomItem>);
        EngineHost.RegisterPrefab("Rooms/Boss", Room<DungeonRoomBoss>);
        EngineHost.RegisterPrefab("Rooms/Empty", Room<EmptyRoom>);
        for (int i = 0; i <= 5; i++) EngineHost.RegisterPrefab("Scenarios/" + i, Scenario);
        EngineHost.RegisterPrefab("Chests/Chest", Chest);
        EngineHost.RegisterPrefab("Loot/Bag", Bag);
    }

    /// <summary>A room of the map: an Image, and its doors (children 0-3: left, top, right, bottom) at its edges.</summary>
    static GameObject Room<T>() where T : DungeonRoom
    {
        GameObject room = Obj(typeof(T).Name);
        room.AddComponent<Image>();
        Vector3[] doors = { new Vector3(-50, 0, 0), new Vector3(0, 50, 0), new Vector3(50, 0, 0), new Vector3(0, -50, 0) };
        foreach (Vector3 at in doors) Obj("Door", room, false).transform.localPosition = at;
        room.AddComponent<T>();
        return room;
    }

    /// <summary>A dungeon's scenery: child 3 holds the six prop sets and, last, the altar with its trap door.</summary>
    static GameObject Scenario()
    {
        GameObject scenario = Obj("Scenario");
        Obj("Floor", scenario);
        Obj("Walls", scenario);
        Obj("Lights", scenario);
        GameObject props = Obj("Props", scenario);
        for (int i = 0; i < 5; i++) Obj("Props " + i, props, false);
        Obj("Seaport", props, false).AddComponent<SeaportAtrezzo>();
        GameObject altar = Obj("Altar", props, false);
        altar.transform.localPosition = new Vector3(0, 0, 5);
        altar.AddComponent<Animator>();
        altar.AddComponent<BoxCollider>();
        altar.AddComponent<TrapDoor>();
        return scenario;
    }

    /// <summary>A dungeon chest: a tap opens it (OnMouseDown), its animator has the "Open" clip.</summary>
    static GameObject Chest()
    {
        GameObject chest = Obj("Chest");
        chest.AddComponent<Animator>();
        chest.AddComponent<BoxCollider>();
        chest.AddComponent<Chest>();
        return chest;
    }

    /// <summary>A loot bag: launched by its rigidbody, it lands on the ground (tagged "Terra") and flies to the HUD.</summary>
    static GameObject Bag()
    {
        GameObject bag = Obj("Bag");
        bag.AddComponent<Rigidbody>();
        bag.AddComponent<BoxCollider>().isTrigger = true;
        bag.AddComponent<Animator>();
        for (int i = 0; i < 4; i++) Obj("Part " + i, bag);
        bag.AddComponent<bagmovement>();
        return bag;
    }
}
