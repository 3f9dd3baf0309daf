/*
 * One row in the chat-room list, holding a room's message ids and its unread count. SetChatRoom
 * fills the row and counts all of the room's stored messages as unread. addMessage and
 * addMessageIds add more and raise the messenger button's total by the same amount, and
 * DeleteAlertCount takes the row's whole count back off that total. Tapping the row hides the list
 * and opens the room's messages in the chat view, showing the response picker when the room's
 * pending response still needs a choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class ChatRoomUI : MonoBehaviour, ILocalizationUI
    {
        private ChatRoomItem chatRoomItem;

        /// <summary>
        /// Ids of the room's messages in the order they were added; handed to the chat view when
        /// the row is tapped.
        /// </summary>
        private List<string> messageIds;

        public Button chatRoomButton;

        // 채팅방 인원의 이름
        public Text roomName;
        public Image profileImage;
        public Image alertImage;

        /// <summary>
        /// Unread count shown on the badge; the add and delete methods keep it in step with
        /// MessengerButtonUI's total.
        /// </summary>
        private int alertCount = 0;
        public Text alertCountText;

        public ChatRoomItem ChatRoomItem
        {
            get
            {
                return chatRoomItem;
            }
        }

        public int AlertCount
        {
            get
            {
                return alertCount;
            }
        }

        // Use this for initialization
        public void Awake()
        {
            chatRoomButton.onClick.AddListener(chatRoomButtonClickEvent);
            // Because the row registers for localization here, InitLocalizedText can be called
            // before any room is assigned.
            LocalizationManager.instance.addLocalizationUI(this);
        }

        public void SetChatRoom(ChatRoomItem chatRoomItem)
        {
            this.chatRoomItem = chatRoomItem;

			InitLocalizedText();
            // Two lookups: the room's profileImageId selects an entry in ProfileImageMap, and that
            // entry's value keys the sprite in ProfileImageUIImageMap.
            profileImage.sprite = GameData.instance.ProfileImageUIImageMap[GameData.instance.ProfileImageMap[chatRoomItem.profileImageId]];
            // messageIds is replaced rather than cleared because a pooled row may be reused for
            // another room. All of the room's stored messages then count as unread.
            messageIds = new List<string>();
            addMessageIds(new List<string>(chatRoomItem.messageIds));
        }

        public void chatRoomButtonClickEvent()
        {
			SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

			MessengerTopBarUI.instance.IsClickBackButton = false;

            MessengerTopBarUI.instance.backButton.gameObject.SetActive(true);
            ChatRoomListUI.instance.gameObject.SetActive(false);
            SecurityPlayerPrefs.SetString(SecurityPlayerPrefs.Keys.STRING_ROOM_ID, chatRoomItem.id);

            ChatListUI.instance.SetChat(messageIds);
			// The chat view first gets only the unread count; when the picker is shown below, the
			// overload that takes the picker's height is called as well.
			ChatListUI.instance.SetSelectResponseGap(alertCount);
			
			// The response picker is shown only when it is not in its view-situation state and its
			// pending message belongs to this room. Even then it appears only if no choice has
			// been made yet, or if the chosen option has empty game-over and game-clear reasons.
			if (SelectResponseUI.instance.IsActiveViewSituation == false && SelectResponseUI.instance.ResponseMessageItem.chatRoomId.Equals(chatRoomItem.id))
            {
                ResponseChoiceItem responseChoiceItem = SelectResponseUI.instance.ResponseChoiceItem;
				if (responseChoiceItem == null)
				{
                    SelectResponseUI.instance.gameObject.SetActive(true);
                    ChatListUI.instance.SetSelectResponseGap(SelectResponseUI.instance.Rect.rect.height, alertCount);
				}
                else if (responseChoiceItem.localizationGameOverReason.Length == 0 && responseChoiceItem.localizationGameOverReason.Equals(string.Empty)
				          && responseChoiceItem.localizationGameClearReason.Length == 0 && responseChoiceItem.localizationGameClearReason.Equals(string.Empty))
                {
                    SelectResponseUI.instance.gameObject.SetActive(true);
                    ChatListUI.instance.SetSelectResponseGap(SelectResponseUI.instance.Rect.rect.height, alertCount);
                }
            }
			
            ChatListUI.instance.gameObject.SetActive(true);

            // Called on every tap, whether or not the picker was shown above.
            SelectResponseUI.instance.GameOverOrClear(chatRoomItem.id);
        }

        public void addMessage(string message)
        {
            messageIds.Add(message);
            alertCount++;
            alertCountText.text = alertCount.ToString();
            MessengerButtonUI.instance.AddAlertCount(1);
            alertImage.gameObject.SetActive(true);
        }

        public void addMessageIds(List<string> messageList)
        {
            messageIds.AddRange(messageList);
            alertCount += messageList.Count;
            alertCountText.text = alertCount.ToString();
            MessengerButtonUI.instance.AddAlertCount(messageList.Count);
            alertImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Removes matching ids from the list; the unread count and the badge are not changed.
        /// </summary>
        public void deleteMessageId(string messageId)
        {
            for (int i = 0; i < messageIds.Count; i++)
            {
                if (messageIds[i].Equals(messageId))
                {
                    messageIds.RemoveAt(i);
                }
            }
        }

        public void DeleteAlertCount()
        {
            // The shared total is lowered before alertCount is zeroed because that step needs the
            // row's current count.
            MessengerButtonUI.instance.DeleteAlertCount(alertCount);
            alertCount = 0;
            alertImage.gameObject.SetActive(false);
        }

		public void InitLocalizedText()
		{
			// Guards the call that localization can make before SetChatRoom has assigned a room.
			if (chatRoomItem == null)
			{
				return;
			}
			 roomName.text = LocalizationManager.instance.GetLocalizedValue(chatRoomItem.localizationName);
		}
    }
}
