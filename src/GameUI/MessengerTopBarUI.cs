/*
 * The messenger's top bar holds back and exit buttons. Back returns from a chat room to the room
 * list. Exit leaves the messenger, restores the camera and situation scene, and shows the
 * messenger button again. The bar also keeps one deferred action set through SetButtonOnceAction.
 * Exiting schedules it after invokeOnceActionTime seconds, and IsInvokeOnceAction stays false
 * until it has run, which SelectResponseUI checks before moving on. Alerts of the room stored
 * under STRING_ROOM_ID are cleared when the player leaves that room.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class MessengerTopBarUI : MonoBehaviour
{
        public static MessengerTopBarUI instance;

        public int canvasIndex;
        public Button exitButton;
        public Button backButton;
        public Text titleText;

        /// <summary>
        /// A single action run after a delay once the messenger is exited; each SetButtonOnceAction
        /// call replaces it.
        /// </summary>
        private UnityAction onceAction;
        private bool isClickBackButton = false;     // 대화 종료후 임시 블럭을 없애기 위함

        /// <summary>
        /// True when no deferred action is pending; SetButtonOnceAction sets it false and
        /// InvokeOnceAction sets it back to true.
        /// </summary>
        private bool isInvokeOnceAction = true;
        public float invokeOnceActionTime = 1.5f;

        public bool IsInvokeOnceAction
        {
            get
            {
                return isInvokeOnceAction;
            }

            set
            {
                isInvokeOnceAction = value;
            }
        }

        public bool IsClickBackButton
        {
            set
            {
                isClickBackButton = value;
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            if (instance != this)
            {
                Destroy(this.gameObject);
            }

            DontDestroyOnLoad(this.gameObject);

            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            this.gameObject.SetActive(false);
        }

        public void HideBackButton()
        {
            backButton.gameObject.SetActive(false);
        }

        public void ShowBackButton()
        {
            backButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears the open room's alerts here and sets the flag, so the exit that may follow does
        /// not clear them a second time.
        /// </summary>
        public void backButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            // 임시 블럭을 없애지 않기 위한 작업
            isClickBackButton = true;

            DeleteChatRoomAlert();

            ChatListUI.instance.gameObject.SetActive(false);
            ChatRoomListUI.instance.gameObject.SetActive(true);
            SelectResponseUI.instance.gameObject.SetActive(false);

            backButton.gameObject.SetActive(false);
        }

        public void exitButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            // 임시 블럭을 없애지 않기 위한 작업
            if (!isClickBackButton)
            {
                DeleteChatRoomAlert();
            }
            // The flag is reset on every exit, so only an exit directly after a back press skips
            // the alert clearing.
            isClickBackButton = false;

            ChatRoomListUI.instance.gameObject.SetActive(false);
            ChatListUI.instance.gameObject.SetActive(false);
            SelectResponseUI.instance.gameObject.SetActive(false);

            MessengerButtonUI.instance.gameObject.SetActive(true);

            CameraControl.instance.enabled = true;

            StageManager.instance.SituationGameObject.SetActive(true);

            this.gameObject.SetActive(false);

            // The pending action fires only after leaving the messenger, delayed by
            // invokeOnceActionTime (1.5 s by default). SelectResponseUI uses it to post situation
            // messages once the player is back in the scene.
            if (!isInvokeOnceAction)
            {
                Invoke("InvokeOnceAction", invokeOnceActionTime);
            }

            SelectResponseUI.instance.IsActiveViewSituation = false;

            // Once the messenger is closed, the hardware back button is pointed at the main top
            // bar's home action again.
            HardwareButtonManager.instance.setBackButtonAction(TopBarUI.instance.homeButtonEvent);
        }

        // 확인한 대화방은 알람카운트를 삭제해 줌
        private void DeleteChatRoomAlert()
        {
            // An empty default means no room id is stored, so nothing is cleared.
            string roomId = SecurityPlayerPrefs.GetString(SecurityPlayerPrefs.Keys.STRING_ROOM_ID, string.Empty);

            if (!(roomId.Length == 0 || roomId.Equals(string.Empty)))
            {
                // The map is indexed directly, so the stored id must be a key of ChatRoomUIMap.
                // Deleting the key afterwards stops a later call from clearing again.
                ChatRoomListUI.instance.ChatRoomUIMap[roomId].DeleteAlertCount();
                SecurityPlayerPrefs.DeleteKey(SecurityPlayerPrefs.Keys.STRING_ROOM_ID);
            }
        }

        private void InvokeOnceAction()
        {
            onceAction.Invoke();

            // Marked done only after the action runs, so the checks in SelectResponseUI wait until
            // this point.
            isInvokeOnceAction = true;
        }

        public void SetButtonOnceAction(UnityAction action)
        {
            onceAction = action;

            isInvokeOnceAction = false;
        }
    }
}
