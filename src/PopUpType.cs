/// <summary>The kinds of popup PopUpController shows.</summary>
public enum PopUpType
{
    InfoPopUp, Warning, WarnInventory
}
