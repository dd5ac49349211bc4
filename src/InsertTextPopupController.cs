/*
 * Drives a reusable text-input popup. Init picks the mode and sets the title and message for a
 * username change or a code redemption. OK forwards non-empty input to the matching
 * ServerController call, and Cancel clears the field and hides the popup.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InsertTextPopupController : MonoBehaviour
{
    public TextMeshProUGUI titleText, msgText;

    /// <summary>
    /// Init sets this and OK reads it; a value other than the two handled kinds leaves the texts
    /// unchanged and makes OK send nothing.
    /// </summary>
    public InsertTextPopupType type;

    public TMP_InputField inputField;

    public void Init(InsertTextPopupType type)
    {
        this.type = type;
        switch (type)
        {
            case InsertTextPopupType.CHANGE_USERNAME:
                titleText.text = "Change Username";
                msgText.text = "Insert your new username";
                break;
            case InsertTextPopupType.REDEEM_CODE:
                titleText.text = "Redeem Code";
                msgText.text = "Insert your code to get rewards";
                break;
        }
    }

    /// <summary>
    /// Cancel button
    /// </summary>
    public void Cancel()
    {
        inputField.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void ClearInputField()
    {
        inputField.text = string.Empty;
    }

    /// <summary>
    /// OK button
    /// </summary>
    public void OK()
    {
        // Empty input is ignored; after a send, OK neither clears the field nor hides the popup.
        if (inputField.text == string.Empty)
        {
            return;
        }
        Debug.Log("Entra al codigo");
        switch (type)
        {
            case InsertTextPopupType.CHANGE_USERNAME:
                ServerController.instance.ChangeUsername(inputField.text);
                break;
            case InsertTextPopupType.REDEEM_CODE:
                ServerController.instance.RedeemCode(inputField.text);
                break;
        }
    }
}
