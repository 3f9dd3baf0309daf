/*
 * Entry screen that activates the Google Play Games platform in Awake. After it is first shown and
 * waitTime seconds pass, it hides itself, tries a Play Games sign-in and loads scene 1 whether or
 * not sign-in succeeds, saving the outcome in the IS_SIGN_IN_SOCIAL preference.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameUI
{
    public class EntryUI : MonoBehaviour, ILocalizationUI
    {
        public static EntryUI instance;
        public int canvasIndex;

        public Text warningText;

        public float waitTime = 2.0f;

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

            InitLocalizedText();
            LocalizationManager.instance.addLocalizationUI(this);

            PlayGamesPlatform.Activate();

            gameObject.SetActive(false);
        }

        void Start()
        {
            // Because Awake leaves the object inactive, Start runs only when the object is first
            // activated. Invoke finds the method by its name string, so renaming
            // beforeShowWarningText breaks the delayed call.
            Invoke("beforeShowWarningText", waitTime);
        }

        public void InitLocalizedText()
        {
            warningText.text = LocalizationManager.instance.GetLocalizedValue("ENTRY_WARNING");
        }

        public void beforeShowWarningText()
        {
            gameObject.SetActive(false);

            // The flag reads false from here until the sign-in callback sets it from the result.
            SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false);
			PlayGamesPlatform.Instance.Authenticate((bool result, string message) =>
			{
				if (result)
				{
					SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, true);

					SceneManager.LoadScene(1);
				}
				else
				{
					SecurityPlayerPrefs.SetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false);

					SceneManager.LoadScene(1);
				}
			});
        }
    }
}
