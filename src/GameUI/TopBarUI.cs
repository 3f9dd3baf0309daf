/*
 * One top bar that persists across scenes and serves every screen, in three layouts: title (social
 * link and settings, no home, empty label), stage select (home and settings) and in game (home,
 * settings and the stage id as label). In each layout the achievements button appears only while
 * IS_SIGN_IN_SOCIAL is true. The stage and game layouts store the action the home button runs, so
 * the screen that shows the bar decides where home leads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class TopBarUI : MonoBehaviour
    {
        public static TopBarUI instance;
        public int canvasIndex;

        public Button twitterButton;
        public Button homeButton;
        public Button achivementButton;
        public Button settingButton;

        public Text stageText;

        /// <summary>
        /// Set by ShowStageTopBar or ShowGameTopBar; ShowTitleTopBar keeps the previous value and
        /// hides the home button instead.
        /// </summary>
        private UnityAction homeButtonAction;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            if (instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
            CanvasList.instance.addChild(canvasIndex, gameObject);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Opens a fixed social profile address.
        /// </summary>
        public void twitterButtonEvent()
        {
            Application.OpenURL("https://twitter.com/drarivio");
        }

        /// <summary>
        /// Unity's Social API is used only while the sign-in flag is saved as true; otherwise the
        /// tap does nothing.
        /// </summary>
        public void achivementButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false))
            {
                Social.ShowAchievementsUI();
            }
        }

        /// <summary>
        /// Beeps, then runs the stored action; StageSelectUI also routes the hardware back button
        /// here.
        /// </summary>
        public void homeButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            homeButtonAction();
        }

        /// <summary>
        /// Settings opens over the current screen, and SettingUI takes over the back button itself.
        /// </summary>
        public void settingsButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SettingUI.instance.gameObject.SetActive(true);
        }

        public void ShowTitleTopBar()
        {
            homeButton.gameObject.SetActive(false);
            twitterButton.gameObject.SetActive(true);
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false))
            {
                achivementButton.gameObject.SetActive(true);
            }
            else
            {
                achivementButton.gameObject.SetActive(false);
            }
            settingButton.gameObject.SetActive(true);
            stageText.text = string.Empty;
        }

        public void ShowStageTopBar(UnityAction homeButtonAction)
        {
            this.homeButtonAction = homeButtonAction;
            twitterButton.gameObject.SetActive(false);
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false))
            {
                achivementButton.gameObject.SetActive(true);
            }
            else
            {
                achivementButton.gameObject.SetActive(false);
            }
            homeButton.gameObject.SetActive(true);
            settingButton.gameObject.SetActive(true);
            stageText.text = string.Empty;
        }

        /// <summary>
        /// stage is shown as given, such as DAY3 from StageSelectUI.
        /// </summary>
        public void ShowGameTopBar(string stage, UnityAction homeButtonAction)
        {
            this.homeButtonAction = homeButtonAction;
            twitterButton.gameObject.SetActive(false);
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false))
            {
                achivementButton.gameObject.SetActive(true);
            }
            else
            {
                achivementButton.gameObject.SetActive(false);
            }
            homeButton.gameObject.SetActive(true);
            settingButton.gameObject.SetActive(true);
            stageText.text = stage;
        }

        /// <summary>
        /// Hides all four buttons without touching the label or the stored home action.
        /// </summary>
        public void HideButtons()
        {
            twitterButton.gameObject.SetActive(false);
            achivementButton.gameObject.SetActive(false);
            homeButton.gameObject.SetActive(false);
            settingButton.gameObject.SetActive(false);
        }
    }
}
