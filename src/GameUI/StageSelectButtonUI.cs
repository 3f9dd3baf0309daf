/*
 * One stage button, set up once by Init and switched among three looks: cleared (white text,
 * clickable, check shown), locked (fixed hex text color, not clickable, no check) and next to play
 * (white, clickable, no check).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI {
    public class StageSelectButtonUI : MonoBehaviour {
        public Text stageText;
        public Button stageButton;
        public Image checkImage;
        public RectTransform rectTransform;

        /// <summary>
        /// On an object with no parent yet, as after a plain Instantiate, the position set here
        /// becomes its local position once SetParent with worldPositionStays false moves it under
        /// parent. Each call adds one more click listener.
        /// </summary>
        public void Init(string text, Vector2 position, Transform parent, UnityAction action) {
            stageText.text = text;
            stageButton.onClick.AddListener(action);
            rectTransform.position = position;
            gameObject.transform.SetParent(parent, false);
        }

        public void buttonEnable() {
            stageText.color = Color.white;
            stageButton.interactable = true;
            checkImage.gameObject.SetActive(true);
        }

        public void buttonDisable() {
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#6b6666", out color);
            stageText.color = color;
            stageButton.interactable = false;
            checkImage.gameObject.SetActive(false);
        }

        public void buttonEnableNextStage() {
            stageText.color = Color.white;
            checkImage.gameObject.SetActive(false);
            stageButton.interactable = true;
        }
    }
}
