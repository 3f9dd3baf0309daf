/*
 * Renders a scrollable chat conversation from pooled bubble objects. Init prebuilds six pools, for
 * incoming and outgoing bubbles in three sizes, each kept as a component list plus a parallel
 * RectTransform list. SetChat hides everything and lays out a whole message list, while appendChat
 * adds messages below the existing ones. Each placement advances positionY and totalChatHeight,
 * which the bound methods use to compute boundBottom, the container offset at which the last
 * message sits at the bottom of the view. Update pans the container with a single touch between
 * boundTop and boundBottom and shows moreImage while content remains below the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class ChatListUI : MonoBehaviour, ILocalizationUI
    {
        public static ChatListUI instance = null;

        public int canvasIndex;

        public GameObject chatListContanier;

        public GameObject moreImage;
        public GameObject chatOtherSmallUI;
        public GameObject chatOtherMidUI;
        public GameObject chatOtherBigUI;
        public GameObject chatMeSmallUI;
        public GameObject chatMeMidUI;
        public GameObject chatMeBigUI;

        /// <summary>
        /// Each pool size caps how many bubbles of that kind one conversation can show. SetChat and
        /// appendChat index the pool by the running count, so one message more of a kind than its
        /// pool holds throws.
        /// </summary>
        public int chatOtherSmallPoolSize;
        public int chatOtherMidPoolSize;
        public int chatOtherBigPoolSize;
        public int chatMeSmallPoolSize;
        public int chatMeMidPoolSize;
        public int chatMeBigPoolSize;

        /// <summary>
        /// Messages whose userId equals this value are drawn as outgoing bubbles; all others are
        /// drawn as incoming.
        /// </summary>
        public string myUserId;

        private List<ChatOtherUI> chatOtherSmallUIs = new List<ChatOtherUI>();
        private List<ChatOtherUI> chatOtherMidUIs = new List<ChatOtherUI>();
        private List<ChatOtherUI> chatOtherBigUIs = new List<ChatOtherUI>();
        private List<RectTransform> chatOtherSmallUIRects = new List<RectTransform>();
        private List<RectTransform> chatOtherMidUIRects = new List<RectTransform>();
        private List<RectTransform> chatOtherBigUIRects = new List<RectTransform>();

        private List<ChatMeUI> chatMeSmallUIs = new List<ChatMeUI>();
        private List<ChatMeUI> chatMeMidUIs = new List<ChatMeUI>();
        private List<ChatMeUI> chatMeBigUIs = new List<ChatMeUI>();
        private List<RectTransform> chatMeSmallUIRects = new List<RectTransform>();
        private List<RectTransform> chatMeMidUIRects = new List<RectTransform>();
        private List<RectTransform> chatMeBigUIRects = new List<RectTransform>();

        /// <summary>
        /// Distance down from the container's origin at which the next bubble goes; it grows by
        /// each placed bubble's height and resets in SetChat.
        /// </summary>
        private float positionY;

        /// <summary>
        /// Lowest container offset allowed while panning; boundBottom is the highest and is
        /// recomputed from the content height.
        /// </summary>
        public float boundTop;
        private float boundBottom;
        public float moveSepeed = 8f;
        private Vector2 lastPanPosition;
        /// <summary>
        /// Only moves from the finger that began the current touch are applied.
        /// </summary>
        private int panFingerId;

        /// <summary>
        /// Sum of the placed bubbles' heights; it grows and resets together with positionY.
        /// </summary>
        private float totalChatHeight;

        /// <summary>
        /// Number of bubbles in use per pool, which is also the index of the next free bubble.
        /// </summary>
        private int chatOtherSmallUICount;
        private int chatOtherMidUICount;
        private int chatOtherBigUICount;
        private int chatMeSmallUICount;
        private int chatMeMidUICount;
        private int chatMeBigUICount;

        /// <summary>
        /// Placed bubbles in display order, rebuilt by SetChat; UpdateBoundBottom(int) reads from
        /// its end.
        /// </summary>
        private List<RectTransform> chatRectList;

        private RectTransform rect;

        private RectTransform chatListContainerRect;

        private Camera mainCamera;

        private void Awake()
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

            CanvasList.instance.addChild(canvasIndex, gameObject);
            rect = gameObject.GetComponent<RectTransform>();
            chatListContainerRect = chatListContanier.GetComponent<RectTransform>();

            // Init runs before the object is deactivated, so the pools exist before any chat is
            // set; Camera.main is cached for converting the pan delta.
            Init();
            mainCamera = Camera.main;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            UpdateMoreImage();
            // Panning reacts only while exactly one finger touches; a second finger stops it.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    //cache the position
                    lastPanPosition = touch.position;
                    panFingerId = touch.fingerId;
                }
                else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
                {
                    // The finger's pixel delta since the last frame is converted through the
                    // camera into viewport units, and the sign is flipped so that dragging up
                    // raises the container. For example, dragging up a tenth of a full-screen
                    // viewport with moveSepeed 8 adds 0.8 to the y offset.
                    Vector3 pos = mainCamera.ScreenToViewportPoint(lastPanPosition - touch.position);
                    float move = -pos.y * moveSepeed;
                    chatListContainerRect.anchoredPosition = new Vector2(chatListContainerRect.anchoredPosition.x, chatListContainerRect.anchoredPosition.y + move);
                    // Clamping after each move keeps the offset between boundTop and the offset
                    // that shows the last message.
                    chatListContainerRect.anchoredPosition = new Vector2(chatListContainerRect.anchoredPosition.x, Mathf.Clamp(chatListContainerRect.anchoredPosition.y, boundTop, boundBottom));

                    // Updating the cached position makes each frame apply only its own movement.
                    lastPanPosition = touch.position;
                }
            }
        }

        private void OnEnable()
        {
            // Needs HardwareButtonManager and MessengerTopBarUI instances, both of which
            // GameLoader creates before this object.
            HardwareButtonManager.instance.setBackButtonAction(MessengerTopBarUI.instance.backButtonEvent);
        }

        public void InitLocalizedText()
        {
            
        }

        public void Init()
        {
            moreImage.gameObject.SetActive(false);
            // Every pool is filled here, once, in Awake; later layouts only activate and
            // reposition these objects.
            PoolInit(chatOtherSmallPoolSize, chatOtherSmallUIs ,chatOtherSmallUIRects, chatOtherSmallUI);
            PoolInit(chatOtherMidPoolSize, chatOtherMidUIs, chatOtherMidUIRects, chatOtherMidUI);
            PoolInit(chatOtherBigPoolSize, chatOtherBigUIs, chatOtherBigUIRects, chatOtherBigUI);
            PoolInit(chatMeSmallPoolSize, chatMeSmallUIs, chatMeSmallUIRects, chatMeSmallUI);
            PoolInit(chatMeMidPoolSize, chatMeMidUIs, chatMeMidUIRects, chatMeMidUI);
            PoolInit(chatMeBigPoolSize, chatMeBigUIs, chatMeBigUIRects, chatMeBigUI);
        }

        /// <summary>
        /// T1 and T2 are fetched with GetComponent on each copy, so the prefab must carry both.
        /// Copies are parented to the container without keeping their world position and start
        /// inactive.
        /// </summary>
        public void PoolInit<T1, T2>(int poolSize, List<T1> poolList, List<T2> rectList, GameObject instanceObject)
        {
            for (int i = 0; i < poolSize; i++)
            {                
                GameObject newUI = Instantiate(instanceObject);
                poolList.Add(newUI.GetComponent<T1>());
                rectList.Add(newUI.GetComponent<T2>());
                newUI.transform.SetParent(chatListContanier.transform, false);
                newUI.SetActive(false);
            }
        }

        private void UpdateMoreImage()
        {
            // An offset below boundBottom means the view is not scrolled to the last message, so
            // the indicator shows.
            if(chatListContainerRect.anchoredPosition.y < boundBottom)
            {
                moreImage.gameObject.SetActive(true);
            }
            else
            {
                moreImage.gameObject.SetActive(false);
            }
        }

        public void SetChat(List<string> messageIds)
        {
            // Hides the bubbles still in use from the previous conversation, so the pools can be
            // reused from index zero.
            unActiveAllChat(chatOtherSmallUIs, ref chatOtherSmallUICount);
            unActiveAllChat(chatOtherMidUIs, ref chatOtherMidUICount);
            unActiveAllChat(chatOtherBigUIs, ref chatOtherBigUICount);
            unActiveAllChat(chatMeSmallUIs, ref chatMeSmallUICount);
            unActiveAllChat(chatMeMidUIs, ref chatMeMidUICount);
            unActiveAllChat(chatMeBigUIs, ref chatMeBigUICount);

            chatOtherSmallUICount = 0;
            chatOtherMidUICount = 0;
            chatOtherBigUICount = 0;
            chatMeSmallUICount = 0;
            chatMeMidUICount = 0;
            chatMeBigUICount = 0;

            positionY = 0;
            totalChatHeight = 0;
            // Bounds are not recomputed here; appendChat and SetSelectResponseGap refresh them.
            chatRectList = new List<RectTransform>();
            for (int i = 0; i < messageIds.Count; i++)
            {
                // An id missing from MessageMap throws; a MessageSize other than 1 to 3 is skipped
                // without placing a bubble.
                MessageItem messageItem = GameData.instance.MessageMap[messageIds[i]];
                if (messageItem.userId != myUserId)
                {
                    switch (messageItem.MessageSize)
                    {
                        case 1:
                            SetChatOther(messageItem, chatOtherSmallUIs[chatOtherSmallUICount], chatOtherSmallUIRects[chatOtherSmallUICount], ref chatOtherSmallUICount);
                            break;
                        case 2:
                            SetChatOther(messageItem, chatOtherMidUIs[chatOtherMidUICount], chatOtherMidUIRects[chatOtherMidUICount], ref chatOtherMidUICount);
                            break;
                        case 3:
                            SetChatOther(messageItem, chatOtherBigUIs[chatOtherBigUICount], chatOtherBigUIRects[chatOtherBigUICount], ref chatOtherBigUICount);
                            break;
                        default:
                            break;
                    }

                }
                else
                {
                    switch (messageItem.MessageSize)
                    {
                        case 1:
                            SetChatMe(messageItem, chatMeSmallUIs[chatMeSmallUICount], chatMeSmallUIRects[chatMeSmallUICount], ref chatMeSmallUICount);
                            break;
                        case 2:
                            SetChatMe(messageItem, chatMeMidUIs[chatMeMidUICount], chatMeMidUIRects[chatMeMidUICount], ref chatMeMidUICount);
                            break;
                        case 3:
                            SetChatMe(messageItem, chatMeBigUIs[chatMeBigUICount], chatMeBigUIRects[chatMeBigUICount], ref chatMeBigUICount);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void appendChat(string messageId)
        {
            // Places one message below the current ones, then moves the container to boundBottom
            // so the newest message is in view.
            MessageItem messageItem = GameData.instance.MessageMap[messageId];

            if (messageItem.userId != myUserId)
            {
                switch (messageItem.MessageSize)
                {
                    case 1:
                        SetChatOther(messageItem, chatOtherSmallUIs[chatOtherSmallUICount], chatOtherSmallUIRects[chatOtherSmallUICount], ref chatOtherSmallUICount);
                        break;
                    case 2:
                        SetChatOther(messageItem, chatOtherMidUIs[chatOtherMidUICount], chatOtherMidUIRects[chatOtherMidUICount], ref chatOtherMidUICount);
                        break;
                    case 3:
                        SetChatOther(messageItem, chatOtherBigUIs[chatOtherBigUICount], chatOtherBigUIRects[chatOtherBigUICount], ref chatOtherBigUICount);
                        break;
                    default:
                        break;
                }

            }
            else
            {
                switch (messageItem.MessageSize)
                {
                    case 1:
                        SetChatMe(messageItem, chatMeSmallUIs[chatMeSmallUICount], chatMeSmallUIRects[chatMeSmallUICount], ref chatMeSmallUICount);
                        break;
                    case 2:
                        SetChatMe(messageItem, chatMeMidUIs[chatMeMidUICount], chatMeMidUIRects[chatMeMidUICount], ref chatMeMidUICount);
                        break;
                    case 3:
                        SetChatMe(messageItem, chatMeBigUIs[chatMeBigUICount], chatMeBigUIRects[chatMeBigUICount], ref chatMeBigUICount);
                        break;
                    default:
                        break;
                }
            }

            UpdateBoundBottom();
        }

        public void appendChat(string[] messageIds)
        {
            for(int i=0; i<messageIds.Length; i++)
            {
                appendChat(messageIds[i]);
            }
        }

        public void appendChatInterval(string[] messageIds, float interval)
        {
            StartCoroutine(appendChatCoroutine(messageIds, interval));
        }

        /// <summary>
        /// The first message appears at once, and a wait follows each message, including the last.
        /// WaitForSecondsRealtime ignores Time.timeScale.
        /// </summary>
        private System.Collections.IEnumerator appendChatCoroutine(string[] messageIds, float interval)
        {
            for (int i = 0; i < messageIds.Length; i++)
            {
                appendChat(messageIds[i]);
                yield return new WaitForSecondsRealtime(interval);
            }
        }

        private void UpdateBoundBottom()
        {
            // Example: with a view 800 tall and 1000 of bubbles, boundBottom becomes 200 and the
            // container moves there; with 600 of bubbles, boundBottom is 0.
            if (rect.rect.height - totalChatHeight < 0)
            {
                boundBottom = Mathf.Abs(rect.rect.height - totalChatHeight);
            }
            else
            {
                boundBottom = 0;
            }

            chatListContainerRect.anchoredPosition = new Vector2(rect.anchoredPosition.x, boundBottom);
        }

        private void UpdateBoundBottom(int alertCount)
        {
            // Scrolls so that the last alertCount messages can be read from their start. Their
            // heights are summed from the end of chatRectList, so alertCount must not exceed the
            // placed count. If they fit in the view, the container scrolls to the bottom;
            // otherwise it stops where the first of them reaches the top edge. Example: a view of
            // 800 and a total of 2000 give boundBottom 1200; two last bubbles of 500 sum to 1000,
            // which is at least 800, so the offset is 1200 + 800 - 1000 = 1000.
            if (rect.rect.height - totalChatHeight < 0)
            {
                boundBottom = Mathf.Abs(rect.rect.height - totalChatHeight);

                float tmpsize = 0;
                int index = chatRectList.Count - 1;
                for(int i=0; i<alertCount; i++)
                {
                    tmpsize += chatRectList[index].rect.height;
                    index -= 1;
                }

                if(tmpsize < rect.rect.height)
                {
                    tmpsize = boundBottom;
                }
                else
                {
                    tmpsize = boundBottom + rect.rect.height - tmpsize;
                }

                chatListContainerRect.anchoredPosition = new Vector2(rect.anchoredPosition.x, tmpsize);
            }
            else
            {
                boundBottom = 0;
                chatListContainerRect.anchoredPosition = new Vector2(rect.anchoredPosition.x, boundBottom);
            }
        }

        private void unActiveAllChat<T>(List<T> chatList, ref int count) where T : MonoBehaviour
        {
            // Only the first count items can be active, so only they are hidden; count is reset
            // through ref.
            for(int i=0; i < count; i++)
            {
                chatList[i].gameObject.SetActive(false);
            }
            count = 0;
        }

        public void SetChatOther(MessageItem messageItem, ChatOtherUI chatOtherUI, RectTransform chatOtherRect, ref int count)
        {
            chatOtherUI.SetChatOther(messageItem);
            // Places the bubble half its height below positionY. With heights 100 then 60, the
            // first goes to y -50 and the second to -130, leaving positionY at 160.
            chatOtherRect.anchoredPosition = new Vector2(chatOtherRect.anchoredPosition.x, -(chatOtherRect.rect.height / 2) - positionY);
            positionY += chatOtherRect.rect.height;
            totalChatHeight += chatOtherRect.rect.height;
            chatOtherUI.gameObject.SetActive(true);
            count++;
            chatRectList.Add(chatOtherRect);
        }

        public void SetChatMe(MessageItem messageItem, ChatMeUI chatMeUI, RectTransform chatMeRect, ref int count)
        {
            chatMeUI.SetChatMe(messageItem);
            chatMeRect.anchoredPosition = new Vector2(chatMeRect.anchoredPosition.x, -(chatMeRect.rect.height / 2) - positionY);
            positionY += chatMeRect.rect.height;
            totalChatHeight += chatMeRect.rect.height;
            chatMeUI.gameObject.SetActive(true);
            count++;
            chatRectList.Add(chatMeRect);
        }

        public void SetSelectResponseGap(float height, int alertCount)
        {
            // Lifts the list's bottom edge by height to make room below it. The shorter view
            // changes boundBottom, so the bounds are recomputed.
            rect.offsetMin = new Vector2(rect.offsetMin.x, height);
            UpdateBoundBottom(alertCount);
        }        

        public void SetSelectResponseGap(int alertCount)
        {
            // Returns the bottom edge to zero and recomputes the bounds for the taller view.
            rect.offsetMin = new Vector2(rect.offsetMin.x, 0);
            UpdateBoundBottom(alertCount);
        }
    }
}
