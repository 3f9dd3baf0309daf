/*
 * Shows the ad offer screen. Pressing its button plays an ad; when the ad completes, the next
 * stage is unlocked if the player was on the furthest one, and stage selection opens. Awake keeps
 * a single persistent instance, parents it under CanvasList and starts it hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class ADStageUI : MonoBehaviour, ILocalizationUI
    {
        public static ADStageUI instance = null;

        public int canvasIndex;

        public Text ADText;

        private bool isEnableAd;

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
            CanvasList.instance.addChild(canvasIndex, gameObject);
            InitLocalizedText();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Reset on every show, so each appearance of the screen accepts exactly one button press.
        /// </summary>
        private void OnEnable()
        {
            isEnableAd = false;
        }

        public void ADButtonEvent()
        {
            // Ignores repeated presses while an ad has already been requested.
            if(isEnableAd)
            {
                return;
            }

            isEnableAd = true;

            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);

            TopBarUI.instance.gameObject.SetActive(false);
            AdsManager.instance.showAdvertise(() => {
                int lastStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LAST_STAGE, 0);
                int currentStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0);

                // Unlocks only when replaying the furthest stage: with last 3 and current 3, last
                // becomes 4 and is saved; with current 2, nothing changes.
                if (currentStage == lastStage)
                {
                    lastStage = lastStage + 1;
                    SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_LAST_STAGE, lastStage);
                    SecurityPlayerPrefs.Save();
                }

                BackgroundUI.instance.gameObject.SetActive(true);
                StageSelectUI.instance.gameObject.SetActive(true);
                // This callback is what the stage top bar runs to return from stage selection to
                // the title.
                TopBarUI.instance.ShowStageTopBar(() =>
                {
                    BackgroundUI.instance.gameObject.SetActive(true);
                    TitleUI.instance.gameObject.SetActive(true);
                    StageSelectUI.instance.gameObject.SetActive(false);
                });
                TopBarUI.instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
            });
        }

        public void InitLocalizedText()
        {
            
        }
    }
}
