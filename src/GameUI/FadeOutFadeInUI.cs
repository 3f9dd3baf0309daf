/*
 * Full-screen fade started by activation. Enabling the object starts a coroutine that raises the
 * Image's alpha from 0 to 1 over fadeOutTime seconds, lowers it back to 0 over fadeInTime seconds,
 * and then deactivates the object, so the next activation runs the fade again. Only alpha changes;
 * the colour channels are kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{

    public class FadeOutFadeInUI : MonoBehaviour
    {
        public static FadeOutFadeInUI instance;
        public int canvasIndex;

        public float fadeOutTime;
        public float fadeInTime;
        private float fadeOutSpeed;
        private float fadeInSpeed;

        private Image image;
        private float t;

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

            image = GetComponent<Image>();

            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            StartCoroutine(FadeOutFadeIn());
        }

        public IEnumerator FadeOutFadeIn()
        {
            yield return StartCoroutine(FadeOut());
            yield return StartCoroutine(FadeIn());

            this.gameObject.SetActive(false);
        }

        private IEnumerator FadeOut()
        {
            t = 0.0f;
            float alpha = 0.0f;
            // Each frame, t grows by the share of fadeOutTime that has passed. Mathf.Lerp clamps t
            // at 1, so alpha reaches exactly 1 and the loop ends. At fadeOutTime 0.5 and 60 frames
            // per second, t rises about 0.033 per frame, which takes about 30 frames.
            while (alpha < 1.0f)
            {
                t += Time.deltaTime / fadeOutTime;

                alpha =  Mathf.Lerp(0.0f, 1.0f, t);
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
                yield return null;
            }
        }

        private IEnumerator FadeIn()
        {
            t = 0.0f;
            float alpha = 1.0f;
            // The same scheme in reverse: Lerp clamps t at 1, so alpha reaches exactly 0 after
            // about fadeInTime seconds.
            while (alpha >  0.0f)
            {
                t += Time.deltaTime / fadeInTime;

                alpha = Mathf.Lerp(1.0f, 0.0f, t);
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
                yield return null;
            }
        }
    }
}
