using System;

[Serializable]
public class EventConversation
{
}
