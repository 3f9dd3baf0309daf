/*
 * Shows a scrollable list of chat-room rows built from a fixed pool of row objects made once, with
 * one instance kept per session. Awake builds the pool through Init. setChatRoom takes the next
 * free pool slot, stacks it under the rows already placed and widens the scroll range. addMessage
 * creates rows only when messages for a new room arrive. Update pans the container vertically with
 * one finger, clamped to that range, and unActiveAllChatRoom hides the rows and rewinds count and
 * positionY so the pool fills from its first slot again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class ChatRoomListUI : MonoBehaviour
    {
        /// <summary>
        /// Singleton read by other screens; the first Awake sets it and any later copy destroys
        /// itself.
        /// </summary>
        public static ChatRoomListUI instance;

        public int canvasIndex; 

        public GameObject chatRoomListContainer;
        private RectTransform chatRoomListContainerRect;

        public GameObject chatRoomUI;

        [SerializeField]
        [Range( 0.0f, 1000.0f)]
        public int chatRoomPoolSize = 20;

        [SerializeField]
        [Range (0.0f, 100.0f)]
        public float moveSepeed = 8.0f;

        // top-coordinate : 0
        // bottom-coordinate : This is the size of Content-RectTransform.
        public float boundTop;
        /// <summary>
        /// Largest allowed anchored y of the container: how far the stacked rows overflow this
        /// view's height, or 0 when they fit; setChatRoom recomputes it.
        /// </summary>
        private float boundBottom;

        /// <summary>
        /// Screen position of the panning finger in the previous frame, plus the id of the finger
        /// that began the pan, so Moved events from another finger are ignored.
        /// </summary>
        private Vector2 lastPanPosition;
        private int panFingerId;

        /// <summary>
        /// Parallel lists: index i holds the same pooled row's script and its RectTransform. Only
        /// the first count entries are in use.
        /// </summary>
        private List<ChatRoomUI> chatRoomUIList;
        private List<RectTransform> chatRoomUIRectList;
        /// <summary>
        /// Maps chat-room id to its row; setChatRoom fills it and unActiveAllChatRoom replaces it
        /// with an empty map.
        /// </summary>
        private Dictionary<string, ChatRoomUI> chatRoomUIMap;

        public Dictionary<string, ChatRoomUI> ChatRoomUIMap
        {
            get { return chatRoomUIMap; }
        }

        /// <summary>
        /// Running sum of the heights of the rows placed so far, which is the offset below the top
        /// where the next row starts.
        /// </summary>
        private float positionY;
        /// <summary>
        /// Number of pool slots claimed, and also the index of the next free slot.
        /// </summary>
        private int count;
        
        private RectTransform rect;
        private Camera mainCamera;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            if (instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            // The pool is built here, before the object is hidden, so every row exists as a hidden
            // child of the container from the start.
            rect = gameObject.GetComponent<RectTransform>();
            chatRoomListContainerRect = chatRoomListContainer.GetComponent<RectTransform>();
            Init();

            mainCamera = Camera.main;
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // Each time the list is shown, the hardware back button is pointed at the messenger
            // top bar's exit action.
            HardwareButtonManager.instance.setBackButtonAction(MessengerTopBarUI.instance.exitButtonEvent);
        }

        // Touch input handling
        void Update()
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    lastPanPosition = touch.position;
                    panFingerId = touch.fingerId;
                }
                else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
                {
                    // Movement since the previous frame, reversed (last minus current) and turned
                    // into viewport units. With a full-screen camera on a 1000-pixel-tall screen,
                    // dragging up 100 pixels gives ls.y = -0.1, so dy = 0.1 * 8 = 0.8 and the
                    // container moves up.
                    var ls = mainCamera.ScreenToViewportPoint(lastPanPosition - touch.position);

                    float dy = ((-ls.y) * moveSepeed);

                    chatRoomListContainerRect.anchoredPosition = new Vector2(
                        chatRoomListContainerRect.anchoredPosition.x,
                        chatRoomListContainerRect.anchoredPosition.y + dy);

                    Vector2 anchoredPosition = chatRoomListContainerRect.anchoredPosition;
                    // Clamping keeps the container between boundTop and boundBottom, so the
                    // content can't be dragged past the first or the last row.
                    anchoredPosition.y = Mathf.Clamp(chatRoomListContainerRect.anchoredPosition.y, boundTop, boundBottom);
                    chatRoomListContainerRect.anchoredPosition = anchoredPosition;

                    // Stored so the next Moved event measures only the movement since this frame.
                    lastPanPosition = touch.position;
                }
            }
        }


        private void Init()
        {
            chatRoomUIList = new List<ChatRoomUI>(chatRoomPoolSize);
            chatRoomUIRectList = new List<RectTransform>(chatRoomPoolSize);
            chatRoomUIMap = new Dictionary<string, ChatRoomUI>(chatRoomPoolSize);

            // Rows are parented with worldPositionStays false so they take the container's layout
            // space instead of keeping their instantiated world position. They stay hidden until
            // setChatRoom claims them.
            for (int i = 0; i < chatRoomPoolSize; i++)
            {
                GameObject chatRoom = Instantiate(chatRoomUI);
                chatRoomUIList.Add(chatRoom.GetComponent<ChatRoomUI>());
                chatRoomUIRectList.Add(chatRoom.GetComponent<RectTransform>());

                chatRoom.transform.SetParent(chatRoomListContainer.transform, false);
                chatRoom.SetActive(false);
            }
        }

        /// <summary>
        /// Claims pool slot count for the given room. count must stay below chatRoomPoolSize
        /// because the lists hold exactly that many rows. The room id must not already be in the
        /// map, since Dictionary.Add throws on a duplicate key.
        /// </summary>
        public void setChatRoom(ChatRoomItem chatRoomItem)
        {
            chatRoomUIList[count].SetChatRoom(chatRoomItem);
            chatRoomUIMap.Add(chatRoomItem.id, chatRoomUIList[count]);

            // y is top-coordinate.
            chatRoomUIRectList[count].anchoredPosition = new Vector2(chatRoomUIRectList[count].anchoredPosition.x, -(chatRoomUIRectList[count].rect.height / 2.0f) - positionY);

            chatRoomUIList[count].gameObject.SetActive(true);

            // The row was centred at -(height/2) - positionY, so its top edge sits where the
            // previous row ended; with 200-unit rows the centres land at -100, -300 and -500.
            // positionY then moves down by this row's height.
            positionY += chatRoomUIRectList[count].rect.height;
            count++;

            // totalHeight sums every claimed row. With a 1000-unit view and five 300-unit rows it
            // is 1500, so boundBottom becomes 500, the scroll needed to bring the last row's
            // bottom into view.
            float totalHeight = 0;
            for (int i = 0; i < count; i++)
            {
                totalHeight += chatRoomUIRectList[i].rect.height;
            }

            if (rect.rect.height - totalHeight < 0)
            {
                boundBottom = Mathf.Abs(rect.rect.height - totalHeight);
            }
            else
            {
                boundBottom = 0;
            }
        }

        /// <summary>
        /// Sends each message id to its room's row after looking the message up in GameData. A room
        /// gets its row when its first message arrives; the ContainsKey check keeps setChatRoom
        /// from adding the same room twice.
        /// </summary>
        public void addMessage(string[] messageList)
        {
            for (int i = 0; i < messageList.Length; i++)
            {
                MessageItem messageItem = GameData.instance.MessageMap[messageList[i]];
                if (chatRoomUIMap.ContainsKey(messageItem.chatRoomId) == false)
                {
                    setChatRoom(GameData.instance.ChatRoomMap[messageItem.chatRoomId]);
                }
                chatRoomUIMap[messageItem.chatRoomId].addMessage(messageItem.id);
            }
        }

        /// <summary>
        /// Removes each message id from its room's row. The room must already have a row, or the
        /// dictionary indexer throws.
        /// </summary>
        public void deleteMessage(string[] messageList)
        {
            for (int i = 0; i < messageList.Length; i++)
            {
                MessageItem messageItem = GameData.instance.MessageMap[messageList[i]];
                chatRoomUIMap[messageItem.chatRoomId].deleteMessageId(messageItem.id);
            }
        }

        /// <summary>
        /// Empties the list. The map is replaced, and each claimed row is hidden and its unread
        /// count cleared, which also lowers the messenger button's total. count and positionY are
        /// reset so the next setChatRoom reuses slot 0 at the top.
        /// </summary>
        public void unActiveAllChatRoom()
        {
            chatRoomUIMap = new Dictionary<string, ChatRoomUI>(chatRoomPoolSize);
            for (int i = 0; i < count; i++)
            {
                chatRoomUIList[i].gameObject.SetActive(false);
                chatRoomUIList[i].DeleteAlertCount();
            }
            count = 0;
            positionY = 0;
        }

        /// <summary>
        /// Returns false if any claimed row other than the given room still has unread messages.
        /// The given room itself is skipped, and with no rows claimed the result is true.
        /// </summary>
        public bool isReadAllChatRoom(string chatRoomId)
        {
			for (int i = 0; i < count; i++)
			{
                if (chatRoomUIList[i].ChatRoomItem.id.Equals(chatRoomId) == false)
				{
					if (chatRoomUIList[i].AlertCount > 0)
					{
						return false;
					}
				}
			}
			return true;
        }
    }
}
