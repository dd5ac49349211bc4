/*
 * Checks that an EventManager component created when a registered scene loads delivers a triggered
 * name to its listener once, and that triggering a name nobody listens for adds no call.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventManagerTests
{
    [Fact]
    public void FoundInTheSceneItDeliversATriggeredEventAndIgnoresANameNobodyListensFor()
    {
        EngineHost.Reset();
        EngineHost.RegisterScene("Events", () => new GameObject("Events").AddComponent<EventManager>());
        EngineHost.LoadScene("Events");
        int pings = 0;
        EventManager.StartListening("Ping", () => pings++);

        EventManager.TriggerEvent("Ping");
        EventManager.TriggerEvent("Nobody");

        Assert.Equal(1, pings);
    }
}
