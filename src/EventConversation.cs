using System;

/// <summary>
/// One line of a tutorial conversation: who speaks and what they say.
/// </summary>
[Serializable]
public class EventConversation
{
    public string Name;
    public string Text;

    public EventConversation()
    {
    }

    public EventConversation(string name, string text)
    {
        Name = name;
        Text = text;
    }
}
