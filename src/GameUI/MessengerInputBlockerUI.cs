/*
 * A persistent singleton panel that SelectResponseUI switches on while chat messages are delivered
 * or the game ends, and off afterwards. It starts hidden under its canvas.
 */
using UnityEngine;

namespace GameUI
{
    public class MessengerInputBlockerUI : MonoBehaviour
    {
        public static MessengerInputBlockerUI instance;

        public int canvasIndex;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            if (instance != this)
            {
                Destroy(this.gameObject);
            }

            DontDestroyOnLoad(this.gameObject);

            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            this.gameObject.SetActive(false);
        }
    }
}
