/*
 * A floating button opens the messenger and shows an alert badge with a count. The first instance
 * is kept as a static singleton across scene loads. It is placed under the canvas chosen by
 * canvasIndex and starts hidden. Pressing it clears the stored room id, hides itself, and swaps
 * the 3D situation view for the chat room list and top bar, with camera control turned off. Other
 * code raises and lowers the badge count, and the badge hides once the count drops below one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class MessengerButtonUI : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake; other classes reach this button through it.
        /// </summary>
        public static MessengerButtonUI instance;

        public int canvasIndex;
        public Button messengerButton;
        public GameObject alertIcon;
        public Text alertText;

        private int alertCount = 0;

        /// <summary>
        /// Raw access to the count; setting it does not update alertIcon or alertText.
        /// </summary>
        public int AlertCount
        {
            get
            {
                return alertCount;
            }

            set
            {
                alertCount = value;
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

        public void messengerButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            // With the room id removed, the top bar's DeleteChatRoomAlert finds nothing to clear
            // until a room is opened again.
            SecurityPlayerPrefs.DeleteKey(SecurityPlayerPrefs.Keys.STRING_ROOM_ID);

            this.gameObject.SetActive(false);
            // The back button is hidden because the room list is the top level of the messenger.
            MessengerTopBarUI.instance.backButton.gameObject.SetActive(false);

            MessengerTopBarUI.instance.gameObject.SetActive(true);
            ChatRoomListUI.instance.gameObject.SetActive(true);

            // Camera control stays off while the messenger covers the scene;
            // MessengerTopBarUI.exitButtonEvent turns it back on.
            CameraControl.instance.enabled = false;
            ChatRoomListUI.instance.enabled = true;

            StageManager.instance.SituationGameObject.SetActive(false);
        }

        public void AddAlertCount(int count)
        {
            // Counts accumulate and the icon is shown on every add; e.g. adding 2 then 3 shows
            // "5".
            alertCount += count;

            alertIcon.SetActive(true);
            alertText.text = alertCount.ToString();
        }

        public void DeleteAlertCount()
        {
            alertCount = 0;

            alertIcon.SetActive(false);
        }

        public void DeleteAlertCount(int count)
        {
            // Subtracts and clamps at zero; e.g. a count of 2 minus 5 gives -3, which becomes 0
            // and hides the icon, and the text then reads "0".
            alertCount -= count;

            if (alertCount < 1)
            {
                alertCount = 0;

                alertIcon.SetActive(false);
            }

            alertText.text = alertCount.ToString();
        }
    }
}
