using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The tutorial dialog box: shows Conversation one line at a time (speaker and text); each tap
/// moves to the next line, and after the last one the conversation ends and "EndConversation" is
/// raised, which OnboardingController routes by its OBState.
/// </summary>
public class NovelDialogController : MonoBehaviour
{
    public List<EventConversation> Conversation = new List<EventConversation>();

    [Header("Texts")]
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DialogText;

    int currentLine;
    bool conversationActive;

    /// <summary>Starts Conversation from its first line.</summary>
    public void SetConversation()
    {
        currentLine = 0;
        conversationActive = true;
        ShowLine();
    }

    /// <summary>
    /// A tap on the dialog: the next line, or the end of the conversation after the last one. An
    /// empty conversation ends on its first tap. Taps with no conversation showing do nothing.
    /// </summary>
    public void NextLine()
    {
        if (!conversationActive)
        {
            return;
        }
        currentLine++;
        if (currentLine < Conversation.Count)
        {
            ShowLine();
        }
        else
        {
            // Cleared before the event, so its listeners already see the conversation as over and
            // may start the next one.
            conversationActive = false;
            EventManager.TriggerEvent("EndConversation");
        }
    }

    void ShowLine()
    {
        if (currentLine < Conversation.Count)
        {
            NameText.text = Conversation[currentLine].Name;
            DialogText.text = Conversation[currentLine].Text;
        }
        else
        {
            NameText.text = string.Empty;
            DialogText.text = string.Empty;
        }
    }

    public bool GetConversationActive()
    {
        return conversationActive;
    }
}
