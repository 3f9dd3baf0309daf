/*
 * Overlay that blocks input while localization loads. Enabling it starts a coroutine that requests
 * the localized file and waits frame by frame until LocalizationManager reports ready. It then
 * refreshes every registered localization UI and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameUI
{
    public class LocalizationBlockerUI : MonoBehaviour
    {
        public static LocalizationBlockerUI instance;
        public int canvasIndex;

        void Awake()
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
            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            StartCoroutine(blockingInput());
        }

        private IEnumerator blockingInput()
        {
            // Waiting for the end of the frame lets the frame that shows the blocker finish
            // rendering before loading begins.
            yield return new WaitForEndOfFrame();
            LocalizationManager.instance.LoadLocalizedFile();
            while (LocalizationManager.instance.GetIsReady() != true)
            {
                yield return null;
            }

            LocalizationManager.instance.LoadLocalizationUIs();

            this.gameObject.SetActive(false);
        }
    }
}
