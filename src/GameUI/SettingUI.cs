/*
 * Shows and edits the saved player settings: background music, sound effects and vibration on or
 * off, a choice between two languages, plus credits and a store-rating link. Awake registers the
 * single panel with CanvasList and LocalizationManager and then hides it. OnEnable rebuilds every
 * toggle image and language highlight from SecurityPlayerPrefs each time the panel is shown. Each
 * button handler writes the new value, saves at once, calls SoundManager where sound is involved
 * and updates the images itself. Opening the panel borrows the hardware back button, and
 * exitButtonEvent hands it back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// 사운드 조절 가능
// 내부적으로 bool 변수로 사운드 처리
namespace GameUI
{
    public class SettingUI : MonoBehaviour, ILocalizationUI {

        /// <summary>
        /// The one surviving SettingUI; TopBarUI opens the panel through it.
        /// </summary>
        public static SettingUI instance;
        /// <summary>
        /// Index passed to CanvasList.addChild when this panel registers in Awake.
        /// </summary>
        public int canvasIndex;

        /// <summary>
        /// Marks the highlighted half of an on/off pair, and offButtonSprite marks the other half;
        /// each setting has an On and an Off image, and only one of them carries onButtonSprite at
        /// a time.
        /// </summary>
        public Sprite onButtonSprite;
        public Sprite offButtonSprite;

        public Text settingText;
        public Text BGMText;
        public Text SFXText;
        public Text BGMOntext;
        public Text BGMOffText;
        public Text SFXOnText;
        public Text SFXOffText;
        public Text vibrationText;
        public Text vibrationOnText;
        public Text vibrationoffText;
        public Text englishText;
        public Text koreanText;
        public Text creditsText;
        public Text rateUsText;

        public Image BGMOnImage;
        public Image BGMOffImage;
        public Image SFXOnImage;
        public Image SFXOffImage;
        public Image vibrationOnImage;
        public Image vibrationOffImage;

        public Button englishButton;
        public Button koreanButton;

        /// <summary>
        /// Back-button handler that was installed before this panel opened; OnEnable saves it and
        /// exitButtonEvent reinstalls it.
        /// </summary>
        private UnityAction previousBackButtonAction;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            // A duplicate destroys itself, but Destroy only takes effect at the end of the frame,
            // so it returns before the rest of Awake can register it.
            if (instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
            CanvasList.instance.addChild(canvasIndex, gameObject);

            // The labels are filled before the panel registers, and it is then deactivated so it
            // starts hidden until something activates it.
            InitLocalizedText();
            LocalizationManager.instance.addLocalizationUI(this);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs each time the panel opens, so the images match the saved values even if they
        /// changed elsewhere. A missing key counts as enabled for all three toggles and as Korean
        /// for the language.
        /// </summary>
        private void OnEnable()
        {
            // Example: with IS_ENABLE_BGM saved as false, BGMOnImage gets offButtonSprite and
            // BGMOffImage gets onButtonSprite, so the Off half looks selected.
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_BGM, true))
            {
                BGMOnImage.sprite = onButtonSprite;
                BGMOffImage.sprite = offButtonSprite;
            }
            else
            {
                BGMOnImage.sprite = offButtonSprite;
                BGMOffImage.sprite = onButtonSprite;
            }

            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_SFX, true))
            {
                SFXOnImage.sprite = onButtonSprite;
                SFXOffImage.sprite = offButtonSprite;
            }
            else
            {
                SFXOnImage.sprite = offButtonSprite;
                SFXOffImage.sprite = onButtonSprite;
            }

            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, true))
            {
                vibrationOnImage.sprite = onButtonSprite;
                vibrationOffImage.sprite = offButtonSprite;
            }
            else
            {
                vibrationOnImage.sprite = offButtonSprite;
                vibrationOffImage.sprite = onButtonSprite;
            }

            // Only the alpha of each button's normal color changes, and its RGB is kept: the
            // current language's button becomes opaque and the other fully transparent. Any saved
            // value other than Korean highlights englishButton.
            if (SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE, (int)SystemLanguage.Korean) == (int)SystemLanguage.Korean)
            {
                ColorBlock cb = koreanButton.colors;
                cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 1f);
                koreanButton.colors = cb;
                cb = englishButton.colors;
                cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 0f);
                englishButton.colors = cb;
            }
            else
            {
                ColorBlock cb = englishButton.colors;
                cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 1f);
                englishButton.colors = cb;
                cb = koreanButton.colors;
                cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 0f);
                koreanButton.colors = cb;
            }

            // Saves the handler the screen below installed, so that pressing back closes this
            // panel instead of acting on that screen, until exitButtonEvent restores it.
            previousBackButtonAction = HardwareButtonManager.instance.getBackButtonAction();
            HardwareButtonManager.instance.setBackButtonAction(exitButtonEvent);
        }

        /// <summary>
        /// Implements ILocalizationUI by pulling each label from LocalizationManager by key; the
        /// three On labels share SETTING_ON, the three Off labels share SETTING_OFF, and
        /// englishText is filled from SETTING_JAPANESE.
        /// </summary>
        public void InitLocalizedText()
        {
            settingText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_SETTING");
            BGMText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_BGM");
            SFXText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_SFX");
            vibrationText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_VIBRATION");
            BGMOntext.text = LocalizationManager.instance.GetLocalizedValue("SETTING_ON");
            BGMOffText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_OFF");
            SFXOnText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_ON");
            SFXOffText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_OFF");
            vibrationOnText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_ON");
            vibrationoffText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_OFF");
            englishText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_JAPANESE");
            koreanText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_KOREAN");
            creditsText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_CREDITS");
            rateUsText.text = LocalizationManager.instance.GetLocalizedValue("SETTING_RATE_US");
        }

        /// <summary>
        /// The read here defaults to false, so a missing key counts as off and the button proceeds.
        /// When music is already on it returns with no beep or write; otherwise it saves true,
        /// enables music and starts the GAME background track.
        /// </summary>
        public void BGMOnButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_BGM, false))
            {
                return;
            }
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_BGM, true);
            SecurityPlayerPrefs.Save();
            SoundManager.instance.enableBGM();
            SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);
            BGMOnImage.sprite = onButtonSprite;
            BGMOffImage.sprite = offButtonSprite;
        }

        /// <summary>
        /// Acts only when music is on, with a missing key counted as on; it beeps, saves false,
        /// calls disableBGM and highlights the Off half.
        /// </summary>
        public void BGMOffButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_BGM, true))
            {
                SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
                SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_BGM, false);
                SecurityPlayerPrefs.Save();
                SoundManager.instance.disableBGM();
                BGMOnImage.sprite = offButtonSprite;
                BGMOffImage.sprite = onButtonSprite;
            }
        }

        /// <summary>
        /// Same pattern as BGMOnButtonEvent: a missing key reads as off, an already-on setting
        /// returns early, and otherwise true is saved before enableSFX is called.
        /// </summary>
        public void SFXOnButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_SFX, false))
            {
                return;
            }
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_SFX, true);
            SecurityPlayerPrefs.Save();
            SoundManager.instance.enableSFX();
            SFXOnImage.sprite = onButtonSprite;
            SFXOffImage.sprite = offButtonSprite;
        }

        /// <summary>
        /// Turns effects off only when they are on or the key is missing.
        /// </summary>
        public void SFXOffButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_SFX, true))
            {
                SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_SFX, false);
                SecurityPlayerPrefs.Save();
                SoundManager.instance.disableSFX();
                SFXOnImage.sprite = offButtonSprite;
                SFXOffImage.sprite = onButtonSprite;
            }
        }

        /// <summary>
        /// Vibration changes only the stored flag and the two images; no other object is notified
        /// here.
        /// </summary>
        public void VibrationOnButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, false))
            {
                return;
            }
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, true);
            SecurityPlayerPrefs.Save();
            vibrationOnImage.sprite = onButtonSprite;
            vibrationOffImage.sprite = offButtonSprite;
        }

        /// <summary>
        /// Mirror of VibrationOnButtonEvent: acts only when the flag is on or missing.
        /// </summary>
        public void VibrationOffButtonEvent()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, true))
            {
                SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
                SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, false);
                SecurityPlayerPrefs.Save();
                vibrationOnImage.sprite = offButtonSprite;
                vibrationOffImage.sprite = onButtonSprite;
            }
        }

        /// <summary>
        /// Stores SystemLanguage.Japanese as INT_LANGUAGE. Because the read defaults to Korean, a
        /// missing key still lets it switch. After saving and moving the highlight to englishButton
        /// it shows LocalizationBlockerUI; no label text is refreshed in this method.
        /// </summary>
        public void englishButtonEvent()
        {
            if (SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE, (int)SystemLanguage.Korean) == (int)SystemLanguage.Japanese)
            {
                return;
            }
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE, (int)SystemLanguage.Japanese);
            SecurityPlayerPrefs.Save();
            ColorBlock cb = englishButton.colors;
            cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 1f);
            englishButton.colors = cb;
            cb = koreanButton.colors;
            cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 0f);
            koreanButton.colors = cb;
            LocalizationBlockerUI.instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns early when Korean is saved or the key is missing, since Korean is the default;
        /// otherwise saves Korean, highlights koreanButton and shows LocalizationBlockerUI.
        /// </summary>
        public void koreanButtonEvent()
        {
            if (SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE, (int)SystemLanguage.Korean) == (int)SystemLanguage.Korean)
            {
                return;
            }
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE, (int)SystemLanguage.Korean);
            SecurityPlayerPrefs.Save();
            ColorBlock cb = koreanButton.colors;
            cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 1f);
            koreanButton.colors = cb;
            cb = englishButton.colors;
            cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, 0f);
            englishButton.colors = cb;
            LocalizationBlockerUI.instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// Opens CreditsUI without closing this panel or changing the back-button handler.
        /// </summary>
        public void creditsButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            CreditsUI.instance.gameObject.SetActive(true);
        }

        public void rateUsButtonEvent()
        {
            Application.OpenURL("market://details?id=com.drarivio.company");
        }

        /// <summary>
        /// Hides the panel and reinstalls the handler saved in OnEnable; while the panel is open,
        /// the back button also calls this method.
        /// </summary>
        public void exitButtonEvent()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
            gameObject.SetActive(false);
            HardwareButtonManager.instance.setBackButtonAction(previousBackButtonAction);
        }
    }
}
