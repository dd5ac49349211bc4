/// <summary>What the OK/Cancel popup asks.</summary>
public enum OkCancelPopupType
{
    DO_YOU_HAVE_ACCOUNT, LOGOUT_WITHOUT_LINK
}
