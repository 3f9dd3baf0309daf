/*
 * Shows one incoming chat bubble with the sender's picture and name. Like ChatMeUI, it registers
 * for localization refreshes in Awake and fills itself through SetChatOther.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatOtherUI : MonoBehaviour, ILocalizationUI
{
    public Image profileImage;
    public Text senderText;
    public Text contentsText;
    public Text sendTimeText;

    private MessageItem messageItem;

    private void Awake()
    {
        LocalizationManager.instance.addLocalizationUI(this);
    }

    public void InitLocalizedText()
    {
        if (messageItem == null)
            return;

        UserItem userItem = GameData.instance.UserMap[messageItem.userId];

        // The sprite is found in two steps: the user's profileImageId selects a ProfileImageMap
        // entry, which in turn keys the sprite in ProfileImageUIImageMap. A missing key at either
        // step throws.
        profileImage.sprite = GameData.instance.ProfileImageUIImageMap[GameData.instance.ProfileImageMap[userItem.profileImageId]];
        senderText.text = LocalizationManager.instance.GetLocalizedValue(userItem.localizationName);
        contentsText.text = LocalizationManager.instance.GetLocalizedValue(messageItem.localizationMessage);
        sendTimeText.text = messageItem.sendTime;
    }

    public void SetChatOther(MessageItem messageItem)
    {
        this.messageItem = messageItem;
        InitLocalizedText();
    }
}
