/*
 * Records whether a pointer is currently pressed on this object, for other code to poll through
 * isPointerDown; Unity's EventSystem calls the two pointer handlers. A single instance survives
 * scene loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
    public class SituationUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public delegate void PointerEvent();

        public static SituationUI instance;
        public int canvasIndex;

        /// <summary>
        /// Set on press and cleared on release.
        /// </summary>
        private bool pointerDown;

        private void Awake()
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
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            pointerDown = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pointerDown = false;
        }

        public bool isPointerDown()
        {
            return pointerDown;
        }
    }
}
