/*
 * Shows one outgoing chat bubble. SetChatMe stores the message and fills its texts, and because
 * Awake registers the bubble with LocalizationManager, InitLocalizedText can run again later to
 * refresh the localized content.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMeUI : MonoBehaviour, ILocalizationUI
{
    public Text contentsText;
    public Text sendTimeText;

    public MessageItem messageItem;

    private void Awake()
    {
        LocalizationManager.instance.addLocalizationUI(this);
    }

    public void InitLocalizedText()
    {
        if (messageItem == null)
            return;

        contentsText.text = LocalizationManager.instance.GetLocalizedValue(messageItem.localizationMessage);
        sendTimeText.text = messageItem.sendTime;
    }

    public void SetChatMe(MessageItem messageItem)
    {
        this.messageItem = messageItem;
        InitLocalizedText();
    }
}
