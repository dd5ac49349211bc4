using System;

/// <summary>The Facebook profile (/me) the game logs in and links with; filled by JsonUtility.</summary>
[Serializable]
public class FBData
{
    public string id;
    public string email;
    public string name;
    public string last_name;
}
