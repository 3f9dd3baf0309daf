/*
 * Builds the grid of stage buttons once in Awake and, each time the screen is shown, marks stages
 * as cleared, next or locked from the saved INT_LAST_STAGE. A click hides this screen and saves
 * the zero-based index as INT_CURRENT_STAGE. It then either loads the stage through StageManager
 * or, for stages listed in advertiseStages, shows ADStageUI instead. Either way the top bar's home
 * action becomes a quit pop-up whose confirmation returns to the title screen.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameUI
{
    public class StageSelectUI : MonoBehaviour
    {
        public static StageSelectUI instance;   //static 선언

        /// <summary>
        /// Prefab cloned once per stage; it must carry a StageSelectButtonUI component.
        /// </summary>
        public GameObject stageSelectButton;
        public int stageCount;
        public Vector2 buttonStartPosition;
        public float buttonXInterval;
        /// <summary>
        /// A row wraps once the number of buttons placed in it exceeds this value.
        /// </summary>
        public int buttonNewLineCount;
        public float buttonLineInterval;
        public int canvasIndex;
        /// <summary>
        /// One-based stage numbers whose buttons open ADStageUI instead of loading a stage; 3 means
        /// the third button.
        /// </summary>
        public int[] advertiseStages;

        /// <summary>
        /// Highest INT_LAST_STAGE applied to the buttons so far; -1 makes the first OnEnable apply
        /// even a saved 0.
        /// </summary>
        private int currentStage = -1;
        public List<StageSelectButtonUI> StageSelectButtonUIList { get { return stageSelectButtonUIList; } }
        private List<StageSelectButtonUI> stageSelectButtonUIList = new List<StageSelectButtonUI>();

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

            List<int> advertiseStageList = new List<int>(advertiseStages);

            int newLineCount = 0;
            Vector2 stageButtonPosition = new Vector2(buttonStartPosition.x, buttonStartPosition.y);

            for (int i = 0; i < stageCount; i++)
            {
                GameObject stageButton = Instantiate(stageSelectButton);
                StageSelectButtonUI buttonUI = stageButton.GetComponent<StageSelectButtonUI>();
                stageSelectButtonUIList.Add(buttonUI);

                // Ids and labels are one-based while stage is zero-based: for i = 2 the id is
                // DAY3, the label is 3, and 2 is saved as INT_CURRENT_STAGE.
                string stageId = string.Format("DAY{0}", i + 1);

                // A per-iteration copy, because the lambdas would otherwise all capture the single
                // loop variable i and see its final value.
                int stage = i;
                
                if (!advertiseStageList.Contains(i + 1)) {
                    buttonUI.Init(string.Format("{0}", i + 1), stageButtonPosition, gameObject.transform, () => {
                        SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
                        
                        gameObject.SetActive(false);

                        // Only the first stage also shows OpeningUI.
                        if (stage == 0)
                        {
                            OpeningUI.instance.gameObject.SetActive(true);
                        }

                        SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, stage);
                        BackgroundUI.instance.gameObject.SetActive(false);
                        MessengerButtonUI.instance.gameObject.SetActive(true);
                        StageManager.instance.LoadStage(stageId);
                        // Confirming the quit pop-up from the game bar brings back the title and
                        // hides the messenger screens.
                        TopBarUI.instance.ShowGameTopBar(stageId, () => {
                            PopUpUI.instance.ShowGameQuitPopUp(() => {
                                BackgroundUI.instance.gameObject.SetActive(true);
                                TitleUI.instance.gameObject.SetActive(true);
                                TopBarUI.instance.ShowTitleTopBar();
                                MessengerButtonUI.instance.gameObject.SetActive(false);
                                ChatRoomListUI.instance.gameObject.SetActive(false);
                                ChatListUI.instance.gameObject.SetActive(false);
                                SelectResponseUI.instance.gameObject.SetActive(false);
                                MessengerTopBarUI.instance.gameObject.SetActive(false);
                            });
                        });
                    });
                } else {
                    buttonUI.Init(string.Format("{0}", i + 1), stageButtonPosition, gameObject.transform, () => {
                        SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);
                        // Advertisement stages switch to the HOME background track and show
                        // ADStageUI instead of loading a stage; quitting them restores the GAME
                        // track.
                        SoundManager.instance.playBackground(SoundManager.BackgroundType.HOME);

                        gameObject.SetActive(false);

                        SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, stage);
                        BackgroundUI.instance.gameObject.SetActive(false);
                        ADStageUI.instance.gameObject.SetActive(true);
                        TopBarUI.instance.ShowGameTopBar(stageId, () => {
                            PopUpUI.instance.ShowGameQuitPopUp(() => {
                                SoundManager.instance.playBackground(SoundManager.BackgroundType.GAME);
                                BackgroundUI.instance.gameObject.SetActive(true);
                                TitleUI.instance.gameObject.SetActive(true);
                                TopBarUI.instance.ShowTitleTopBar();
                                ADStageUI.instance.gameObject.SetActive(false);
                            });
                        });
                    });

                }

                newLineCount++;

                stageButtonPosition.x += buttonXInterval;
                // Each row holds buttonNewLineCount + 1 buttons. Example: with buttonNewLineCount
                // 4, buttons 1 to 5 fill the first row, and button 6 starts at
                // buttonStartPosition.x one buttonLineInterval lower.
                if (newLineCount > buttonNewLineCount)
                {
                    newLineCount = 0;
                    stageButtonPosition = new Vector2(buttonStartPosition.x, stageButtonPosition.y - buttonLineInterval);
                }

            }

            // Starts hidden, like the other screens.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Button states are rebuilt only when the saved last stage has grown since the previous
        /// refresh. Example: a saved 3 leaves buttons 0 to 2 cleared, button 3 next and the rest
        /// locked. With nothing saved, the default 0 makes button 0 the next stage.
        /// </summary>
        private void OnEnable()
        {
            int lastStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LAST_STAGE, 0);
            if (lastStage > currentStage)
            {
                currentStage = lastStage;

                for (int i = 0; i < stageSelectButtonUIList.Count; i++)
                {
                    stageSelectButtonUIList[i].buttonDisable();
                }

                // Stages below the last reached one are marked cleared, and the last one becomes
                // the next playable, unless every stage is cleared.
                for (int i = 0; i < currentStage; i++)
                {
                    stageSelectButtonUIList[i].buttonEnable();
                }

                // When the last stage equals the button count, every stage is cleared and no
                // button is marked next.
                if (currentStage < stageSelectButtonUIList.Count)
                    stageSelectButtonUIList[currentStage].buttonEnableNextStage();
            }

            // Home on this bar returns straight to the title without a pop-up, and the hardware
            // back button is routed to that same home handler.
            TopBarUI.instance.ShowStageTopBar(() =>
            {
                BackgroundUI.instance.gameObject.SetActive(true);
                TitleUI.instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
            });

            HardwareButtonManager.instance.setBackButtonAction(TopBarUI.instance.homeButtonEvent);
        }
    }
}
