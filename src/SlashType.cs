/// <summary>A slash's height; swipe attack 0 is up, 1 centre, 2 down.</summary>
public enum SlashType
{
    Down, Center, Up
}
