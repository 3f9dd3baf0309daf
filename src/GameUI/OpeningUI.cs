/*
 * The opening text is typed out one character every typingInterval seconds, using realtime waits
 * that ignore the time scale. Each enable restarts the typing and switches the background music to
 * the typing track. It also reports an achievement when the player is signed in to the social
 * platform. When typing ends, or skip is pressed, the full text is shown, the fade panel is
 * activated and the game music starts. After the fade-in time an alarm, plus vibration if enabled,
 * plays and the panel hides itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class OpeningUI : MonoBehaviour, ILocalizationUI
    {
        public static OpeningUI instance;

        public int canvasIndex;
        public Text contentsText;
        public Button skipButton;
        public float typingInterval = 0.1f;

        private string contents;

        /// <summary>
        /// Only caches the localized string; LocalizationManager can call this again after
        /// registration.
        /// </summary>
        public void InitLocalizedText()
        {
            contents = LocalizationManager.instance.GetLocalizedValue("OPENING_CONTENTS");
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
                // Returning here keeps a duplicate from registering with LocalizationManager or
                // the canvas.
                return;
            }

            DontDestroyOnLoad(this.gameObject);

            LocalizationManager.instance.addLocalizationUI(this);

            InitLocalizedText();
            

            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            this.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // 소셜 로그인이 된 상태라면 업적 등록
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false))
            {
                // Progress 100 marks the achievement complete; the result callback ignores
                // success.
                Social.ReportProgress(GameData.instance.AchievementMap["THANK_DOWNLADOING"].achievementId, 100, (bool success) =>
                {
                });
            }

            SoundManager.instance.playBackground(SoundManager.BackgroundType.TYPING);

            // Cleared first because the coroutine builds the text by appending to it.
            contentsText.text = string.Empty;

            skipButton.gameObject.SetActive(true);

            // Started by name so that SkipButtonEvent can stop it with the same string.
            StartCoroutine("appendContents");
        }

        IEnumerator appendContents()
        {
            for (int i = 0; i < contents.Length; ++i)
            {
                // One character per step; e.g. a 30-character text at 0.1 s takes about 3 s of
                // real time.
                contentsText.text = string.Format("{0}{1}", contentsText.text, contents[i]);

                yield return new WaitForSecondsRealtime(typingInterval);
            }

            skipButton.gameObject.SetActive(false);
            FadeOutFadeInUI.instance.gameObject.SetActive(true);

            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            // Hides the panel only after FadeOutFadeInUI's fadeInTime has passed.
            Invoke("unActive", FadeOutFadeInUI.instance.fadeInTime);

        }

        private void unActive()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.ALARM);

            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, false))
            {
                Handheld.Vibrate();
            }

            this.gameObject.SetActive(false);
        }

        public void SkipButtonEvent()
        {
            // Typing stops before the full text is written, so the coroutine cannot append after
            // it.
            StopCoroutine("appendContents");

            contentsText.text = contents;

            skipButton.gameObject.SetActive(false);
            FadeOutFadeInUI.instance.gameObject.SetActive(true);

            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            Invoke("unActive", FadeOutFadeInUI.instance.fadeInTime);
        }
    }
}
