/*
 * Holds the shared background as a persistent singleton. Awake keeps the first instance, attaches
 * it to the CanvasList container at canvasIndex and hides it until other code activates it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class BackgroundUI : MonoBehaviour
    {
        public static BackgroundUI instance = null;

        public int canvasIndex;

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
            CanvasList.instance.addChild(canvasIndex, gameObject);
            gameObject.SetActive(false);
        }
    }
}
