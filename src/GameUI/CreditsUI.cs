/*
 * Shows the localized credits text as a singleton overlay that starts hidden. While it is shown,
 * the hardware back button closes it, and closing gives the back button back to the settings
 * screen's exit action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GameUI
{
    public class CreditsUI : MonoBehaviour, ILocalizationUI
    {
        public static CreditsUI instance;
        public int canvasIndex;

        public Text creditsText;

        void Awake()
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
            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            // The text is set once here; InitLocalizedText runs again whenever LocalizationManager
            // calls back on its registered UIs.
            InitLocalizedText();
			LocalizationManager.instance.addLocalizationUI(this);
            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            HardwareButtonManager.instance.setBackButtonAction(exitButtonEvent);
        }

        public void InitLocalizedText()
        {
            creditsText.text = LocalizationManager.instance.GetLocalizedValue("CREDITS_CREDITS");
        }

		public void exitButtonEvent()
        {
			SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            gameObject.SetActive(false);
            HardwareButtonManager.instance.setBackButtonAction(SettingUI.instance.exitButtonEvent);
        }
    }
}
