/*
 * Title screen: opening it puts the top bar in its title layout, points the hardware back button
 * at the quit pop-up and requests the banner ad when IS_SHOW_BANNER allows. Start leaves for stage
 * selection. On the first start of a new day of the month it also shows a pop-up whose ad, once
 * finished, turns the banner off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

// 게임을 시작하는 대문 창.
// 터치하면 쓰라는 식의 게임 스타트인 경우 터치하면 게임 시작
// Stage 보여주는 창으로 넘어가 준다.
namespace GameUI
{
    public class TitleUI : MonoBehaviour, ILocalizationUI
    {
        public static TitleUI instance;
        public int canvasIndex;

        public Text gameStartText;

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

            InitLocalizedText();
            LocalizationManager.instance.addLocalizationUI(this);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Start runs once, on the first activation after Awake has hidden the object.
        /// </summary>
        private void Start()
        {
            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);
        }

        private void OnEnable()
        {
            TopBarUI.instance.ShowTitleTopBar();
            HardwareButtonManager.instance.setBackButtonAction(PopUpUI.instance.ShowApplicationQuitPopUp);

            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SHOW_BANNER, true))
            {
                AdsManager.instance.RequestBanner();
            }

            CanvasList.instance.updateSafeArea();
        }

        public void InitLocalizedText()
        {
            gameStartText.text = LocalizationManager.instance.GetLocalizedValue("TITLE_GAME_START");
        }

        public void startButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            // Only the day of the month is stored, such as 14; the default 0 never matches a real
            // day, so the first start always shows the pop-up, and after that it shows once per
            // change of day.
            int bannerShowDay = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_BANNER_SHOW_DAY, 0);
            int currentDay = DateTime.Now.Day;
            if (bannerShowDay != currentDay)
            {
                SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_BANNER_SHOW_DAY, currentDay);
                SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_SHOW_BANNER, true);
                SecurityPlayerPrefs.Save();
                // Stage selection still opens right after this call. The callback given to
                // showAdvertise clears IS_SHOW_BANNER so later title visits skip RequestBanner,
                // then it hides the banner and recomputes the safe area.
                PopUpUI.instance.ShowBannerAdvertisePopUp(() =>
                {
                    AdsManager.instance.showAdvertise(() =>
                    {
                        SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_SHOW_BANNER, false);
                        SecurityPlayerPrefs.Save();
                        AdsManager.instance.hideBanner();
                        CanvasList.instance.updateSafeArea();
                    });
                });
            }
            instance.gameObject.SetActive(false);
            StageSelectUI.instance.gameObject.SetActive(true);
        }
    }
}
