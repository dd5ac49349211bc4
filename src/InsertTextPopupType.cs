/// <summary>What the text popup asks for.</summary>
public enum InsertTextPopupType
{
    CHANGE_USERNAME, REDEEM_CODE
}
