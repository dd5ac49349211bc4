using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton gathering gameplay analytics (the last enemy fought, how a run ended) and
/// reporting the tutorial funnel to the server.
/// </summary>
public class AnalyticsController : MonoBehaviour
{
    public static AnalyticsController instance;

    public AnalyticsData analyticsData = new AnalyticsData();
    public Dictionary<string, object> lastTutorialFunnel;

    [System.Serializable]
    public class AnalyticsData
    {
        public int id_last_enemy;
        public int level_last_enemy;
        public bool is_boss_last_enemy;
        public bool is_killed_by_enemy;
        public float hp_percentage;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>Logs a tutorial funnel step's event with its parameters; the latest one is kept.</summary>
    public void SendTutorialFunnel(Dictionary<string, object> parameters)
    {
        lastTutorialFunnel = parameters;
        object id;
        parameters.TryGetValue("fb_content_id", out id);
        Debug.Log("Analytics tutorial funnel: " + id);
    }
}
