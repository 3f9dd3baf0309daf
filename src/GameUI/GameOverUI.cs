/*
 * End-of-stage result screen for both outcomes. ShowGameClear and ShowGameOver set up the titles
 * and buttons, store the message and reason keys and localize them. They then activate the object
 * and start a named coroutine that types the message and then the reason one character at a time
 * while the typing sound plays. When typing ends, or SkipButtonEvent stops it early, the full
 * texts show and that outcome's final buttons are set. The buttons then leave to stage select,
 * into a stage through its stage-select button, or back into the current game after an
 * advertisement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.Impl;

namespace GameUI
{
    public class GameOverUI : MonoBehaviour, ILocalizationUI
    {
        public static GameOverUI instance;
        public int canvasIndex;

        public Text gameClearText;
        public Text gameOverText;
        public Text messageText;
        public Text gameOverReasonText;
        public Text gameClearReasonText;

        public Text ADText;
        public Text stageText;
        public Text restartText;
        public Text nextText;

        public Button ADButton;
        public Button stageButton;
        public Button restartButton;
        public Button nextButton;
        public Button skipButton;

        public float typingInterval;

        public Sprite clearButtonSprite;
        public Sprite overButtonSprite;
        public Image stageSelectButtonImage;

        /// <summary>
        /// Localized forms of the message and the two reason keys. InitLocalizedText fills them,
        /// and the typing coroutines and the skip action read them.
        /// </summary>
        private string localizationMessage;
        private string localizationGameClearReason;
        private string localizationGameOverReason;

        /// <summary>
        /// Chooses which coroutines SkipButtonEvent stops and which end state it applies.
        /// </summary>
        private bool isClearGame;
        /// <summary>
        /// Set by the first ad-button tap of a showing so later taps are ignored; cleared each time
        /// the screen is enabled.
        /// </summary>
        private bool isEnableAd;

        /// <summary>
        /// Localization keys for the current result, kept so InitLocalizedText can translate them
        /// again.
        /// </summary>
        private string message = string.Empty;
        private string gameClearReason = string.Empty;
        private string gameOverReason = string.Empty;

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
            LocalizationManager.instance.addLocalizationUI(this);
            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            gameObject.SetActive(false);
        }

        /**
		 * Add BackButtonClikcEvent
		 */
        private void OnEnable()
        {
            // While the screen is shown, the hardware back button acts like the stage button.
            HardwareButtonManager.instance.setBackButtonAction(StageButtonEvent);
            isEnableAd = false;
        }

        public void ShowGameClear(string message, string gameClearReason)
        {
            SoundManager.instance.playBackground(SoundManager.BackgroundType.TYPING);

            messageText.text = string.Empty;
            gameClearReasonText.text = string.Empty;

            skipButton.gameObject.SetActive(true);

            isClearGame = true;
            gameClearText.gameObject.SetActive(true);
            gameOverText.gameObject.SetActive(false);
            gameOverReasonText.gameObject.SetActive(false);
            gameClearReasonText.gameObject.SetActive(true);

            ADButton.gameObject.SetActive(false);
            stageButton.gameObject.SetActive(true);
            restartButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);

            stageSelectButtonImage.sprite = clearButtonSprite;

            // currentStage is the saved 0-based stage index plus one. The next button stays only
            // when this is not the last stage; with stageCount 10 and saved index 9 it is hidden.
            int currentStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0) + 1;
            if (StageSelectUI.instance.stageCount != currentStage)
            {
                nextButton.gameObject.SetActive(true);
            }
            else
            {
                nextButton.gameObject.SetActive(false);
            }

            this.message = message;
            this.gameClearReason = gameClearReason;
            // Texts are localized and the object activated before the coroutine starts, because
            // typing reads the localized strings and Unity can't start a coroutine on an inactive
            // object. Starting it by name lets SkipButtonEvent stop it by name.
            InitLocalizedText();
            gameObject.SetActive(true);

            StartCoroutine("typingGameClear");
        }

        public void ShowGameOver(string message, string gameOverReason)
        {
            SoundManager.instance.playBackground(SoundManager.BackgroundType.TYPING);

            messageText.text = string.Empty;
            gameOverReasonText.text = string.Empty;

            skipButton.gameObject.SetActive(true);

            isClearGame = false;
            gameClearText.gameObject.SetActive(false);

            // On the final stage, where the saved index plus one equals stageCount, the game-over
            // title is hidden.
            int currentStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0) + 1;
            if (StageSelectUI.instance.stageCount != currentStage)
            {
                gameOverText.gameObject.SetActive(true);
            }
            else
            {
                gameOverText.gameObject.SetActive(false);
            }
            gameOverReasonText.gameObject.SetActive(true);
            gameClearReasonText.gameObject.SetActive(false);

            ADButton.gameObject.SetActive(true);
            stageButton.gameObject.SetActive(true);
            restartButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);

            stageSelectButtonImage.sprite = overButtonSprite;

            this.message = message;
            this.gameOverReason = gameOverReason;
            // Same order as in ShowGameClear: localize, activate, then start the named coroutine.
            InitLocalizedText();
            gameObject.SetActive(true);

            StartCoroutine("typingGameOver");
        }

		public void InitLocalizedText()
		{
			gameClearText.text = LocalizationManager.instance.GetLocalizedValue("GAME_OVER_CLEAR");
			gameOverText.text = LocalizationManager.instance.GetLocalizedValue("GAME_OVER_OVER");
			stageText.text = LocalizationManager.instance.GetLocalizedValue("GAME_OVER_STAGE");
			nextText.text = LocalizationManager.instance.GetLocalizedValue("GAME_OVER_NEXT");
			ADText.text = LocalizationManager.instance.GetLocalizedValue("GAME_OVER_AD");
			restartText.text = LocalizationManager.instance.GetLocalizedValue("GAME_OVER_RESTART");

            // The stored keys are translated here too, so a language change reaches the text typed
            // next and the text filled in by skip.
            localizationMessage = LocalizationManager.instance.GetLocalizedValue(message);
            localizationGameClearReason = LocalizationManager.instance.GetLocalizedValue(gameClearReason);
            localizationGameOverReason = LocalizationManager.instance.GetLocalizedValue(gameOverReason);
        }

        /// <summary>
        /// Returns to stage select with the background. The top bar's home action set here then
        /// goes on to the title screen.
        /// </summary>
        public void StageButtonEvent()
        {
			SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            gameObject.SetActive(false);

            BackgroundUI.instance.gameObject.SetActive(true);
            StageSelectUI.instance.gameObject.SetActive(true);

            TopBarUI.instance.ShowStageTopBar(() =>
            {
                BackgroundUI.instance.gameObject.SetActive(true);
                TitleUI.instance.gameObject.SetActive(true);
                StageSelectUI.instance.gameObject.SetActive(false);
            });
        }

        public void NextButtonEvent()
        {
			SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            // The saved 0-based index plus one is the next stage's index in
            // StageSelectButtonUIList. Invoking that button's onClick reuses the stage-select
            // start logic. The next button is only visible when the saved index plus one differs
            // from stageCount.
            int currentStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0);
            currentStage++;

            gameObject.SetActive(false);

            StageSelectUI.instance.StageSelectButtonUIList[currentStage].stageButton.onClick.Invoke();

            // Once the stage has started, the back button is pointed at the top bar's home action.
            HardwareButtonManager.instance.setBackButtonAction(TopBarUI.instance.homeButtonEvent);
        }

        public void ADButtonEvent()
        {
            // Only the first tap in each showing requests an ad.
            if (isEnableAd == true)
            {
                return;
            }
            isEnableAd = true;
            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            // The body runs only when the ad manager invokes this callback. It restores the game
            // UI and sends the response picker back to its choice, and this screen is hidden last.
            AdsManager.instance.showAdvertise(() =>
            {
                TopBarUI.instance.gameObject.SetActive(true);
                MessengerTopBarUI.instance.gameObject.SetActive(true);
                SelectResponseUI.instance.GoBackSelectResponseChoice();
                ChatRoomListUI.instance.gameObject.SetActive(true);
				
                // The top bar label uses the 1-based day, so saved index 2 gives DAY3.
                string stageName = string.Format("DAY{0}", SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0) + 1);
                TopBarUI.instance.ShowGameTopBar(stageName, () =>
                {
                    // The top bar's home action asks for confirmation. If the player confirms, it
                    // returns to the title and hides every messenger view.
                    PopUpUI.instance.ShowGameQuitPopUp(() =>
                    {
                        BackgroundUI.instance.gameObject.SetActive(true);
                        TitleUI.instance.gameObject.SetActive(true);
                        TopBarUI.instance.ShowTitleTopBar();

                        MessengerButtonUI.instance.gameObject.SetActive(false);
                        ChatRoomListUI.instance.gameObject.SetActive(false);
                        ChatListUI.instance.gameObject.SetActive(false);
                        SelectResponseUI.instance.gameObject.SetActive(false);
                        MessengerTopBarUI.instance.gameObject.SetActive(false);
                    });
                });

                gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Types the message to the end and then the reason, each as its own named coroutine. It
        /// then stops the typing sound and sets the clear-state buttons; the next button keeps the
        /// visibility chosen in ShowGameClear.
        /// </summary>
        private IEnumerator typingGameClear()
        {
            yield return StartCoroutine("typingMessage");
            yield return StartCoroutine("typingGameClearReason");

            SoundManager.instance.stopBackground();

            skipButton.gameObject.SetActive(false);

            ADButton.gameObject.SetActive(false);
            stageButton.gameObject.SetActive(true);
            restartButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Game-over counterpart; its final button set matches the over branch of SkipButtonEvent.
        /// </summary>
        private IEnumerator typingGameOver()
        {
            yield return StartCoroutine("typingMessage");
            yield return StartCoroutine("typingGameOverReason");

            SoundManager.instance.stopBackground();

            skipButton.gameObject.SetActive(false);

            ADButton.gameObject.SetActive(true);
            stageButton.gameObject.SetActive(true);
            restartButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Appends one character per typingInterval seconds of real time, so a Time.timeScale of 0
        /// doesn't stall it; 40 characters at 0.05 take 2 seconds. An empty string finishes at
        /// once.
        /// </summary>
        private IEnumerator typingMessage()
        {
            for (int i = 0; i < localizationMessage.Length; i++)
            {
                messageText.text = string.Format("{0}{1}", messageText.text, localizationMessage[i]);
                yield return new WaitForSecondsRealtime(typingInterval);
            }
        }

        private IEnumerator typingGameClearReason()
        {
            for (int i = 0; i < localizationGameClearReason.Length; i++)
            {
                gameClearReasonText.text = string.Format("{0}{1}", gameClearReasonText.text, localizationGameClearReason[i]);
                yield return new WaitForSecondsRealtime(typingInterval);
            }
        }

        private IEnumerator typingGameOverReason()
        {
            for (int i = 0; i < localizationGameOverReason.Length; i++)
            {
                gameOverReasonText.text = string.Format("{0}{1}", gameOverReasonText.text, localizationGameOverReason[i]);
                yield return new WaitForSecondsRealtime(typingInterval);
            }
        }

        /// <summary>
        /// Drops the response choice and replays the same saved stage by invoking its stage-select
        /// button; unlike NextButtonEvent, the index is not advanced.
        /// </summary>
        public void RestartButtonEvent()
        {
			SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            SelectResponseUI.instance.DeleteResponseChoice();

			int currentStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0);
            gameObject.SetActive(false);

            StageSelectUI.instance.StageSelectButtonUIList[currentStage].stageButton.onClick.Invoke();

            HardwareButtonManager.instance.setBackButtonAction(TopBarUI.instance.homeButtonEvent);
        }


        public void SkipButtonEvent()
        {
            // Coroutines started by name can be stopped by name. Both the outer coroutine and the
            // inner ones it waits on are stopped, so typing halts wherever it is before the full
            // texts and end-state buttons are applied directly.
            if (isClearGame == true)
            {
                StopCoroutine("typingMessage");
                StopCoroutine("typingGameClearReason");
                StopCoroutine("typingGameClear");

                SoundManager.instance.stopBackground();

                messageText.text = localizationMessage;
                gameClearReasonText.text = localizationGameClearReason;

                ADButton.gameObject.SetActive(false);
                stageButton.gameObject.SetActive(true);
                restartButton.gameObject.SetActive(false);
            }
            else
            {
                StopCoroutine("typingMessage");
                StopCoroutine("typingGameOverReason");
                StopCoroutine("typingGameOver");

                SoundManager.instance.stopBackground();

                messageText.text = localizationMessage;
                gameOverReasonText.text = localizationGameOverReason;

                ADButton.gameObject.SetActive(true);
                stageButton.gameObject.SetActive(true);
                restartButton.gameObject.SetActive(true);
                nextButton.gameObject.SetActive(false);
            }

            // Skip is hidden in both branches because typing is over.
            skipButton.gameObject.SetActive(false);
        }
    }
}
