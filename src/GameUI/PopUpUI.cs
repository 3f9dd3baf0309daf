/*
 * One shared confirmation popup whose message, OK label and OK action are set by each Show method.
 * Every Show fills messageText and okText from localization keys, stores the action to run on OK
 * and activates the popup. OK runs the stored action and then hides the popup. The exit button
 * closes it without running anything. Only one action is held, so a later Show replaces an
 * earlier, unanswered one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class PopUpUI : MonoBehaviour
    {
        public static PopUpUI instance;

        public int canvasIndex;
        public Text messageText;
        public Text okText;
        public Button okButton;
        public Button exitButton;

        /// <summary>
        /// Set by each Show method; OkButtonEvent expects a Show call to have filled it.
        /// </summary>
        private UnityAction beforeOkButtonAction;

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

            // The exit button hides the popup through this listener; ExitButtonEvent does the same
            // for callers bound to it.
            exitButton.onClick.AddListener(delegate () { this.gameObject.SetActive(false); });

            this.gameObject.SetActive(false);
        }

        public void ExitButtonEvent()
        {
            this.gameObject.SetActive(false);
        }

        public void OkButtonEvent()
        {
            // The action runs first, while the popup is still active, and the popup is hidden
            // after it returns.
            beforeOkButtonAction();

            this.gameObject.SetActive(false);
        }

        public void ShowBannerAdvertisePopUp(UnityAction action)
        {
            messageText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_BANNER_MESSAGE");
            okText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_BANNER_OK");

            beforeOkButtonAction = action;

            this.gameObject.SetActive(true);
        }

        public void ShowApplicationQuitPopUp()
        {
            messageText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_APPLICATION_QUIT_MESSAGE");
            okText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_APPLICATION_QUIT_OK");

            // Quitting needs no caller-supplied action, so Application.Quit is stored directly.
            beforeOkButtonAction = Application.Quit;

            this.gameObject.SetActive(true);
        }

        public void ShowGameQuitPopUp(UnityAction action)
        {
            messageText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_GAME_QUIT_MESSAGE");
            okText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_GAME_QUIT_OK");

            beforeOkButtonAction = action;

            this.gameObject.SetActive(true);
        }

        public void ShowRateUsPopUp(UnityAction action)
        {
            messageText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_RATE_US");
            okText.text = LocalizationManager.instance.GetLocalizedValue("POP_UP_RATE_US_OK");

            beforeOkButtonAction = action;

            this.gameObject.SetActive(true);
        }
    }
}
