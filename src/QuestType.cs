/// <summary>The quest screen's tabs.</summary>
public enum QuestType
{
    Daily
}
