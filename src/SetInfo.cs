/// <summary>Whether the equipped pieces make a colour set, which set (1 to 5) and how many pieces of it.</summary>
public class SetInfo
{
    public bool Active;
    public int ID;
    public int Quantity;
}
