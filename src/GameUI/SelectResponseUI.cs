/*
 * Drives the conversation: it shows the choices of the current ResponseMessageItem and handles the
 * one picked. A pick blocks input, may swap the scene situation, posts the chosen messages and
 * schedules the next step. Once the current room's messages have appeared at messageAppendWaitTime
 * intervals, the blocker is lifted and either the next response message is loaded or the ending is
 * checked. GameOverOrClear chains fades, the situation view and the result screen through timed
 * Invoke calls. State lives in responseMessageItem (the offered choices) and responseChoiceItem
 * (the last answer picked).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameUI
{
    public class SelectResponseUI : MonoBehaviour, ILocalizationUI
    {
        public static SelectResponseUI instance;

        public int canvasIndex;
        public Button[] selectButtonList;
        public Text[] selectTextList;
        public float messageAppendWaitTime = 0.5f;
        public float showSituationTime = 3f;

        /// <summary>
        /// Copied from the chosen answer; while true, both the next choices and the ending wait.
        /// MessengerTopBarUI.exitButtonEvent sets it back to false.
        /// </summary>
        private bool isActiveViewSituation = false;     // 다음 선택지 혹은 게임오버까지 상황보기가 활성화 되어있냐?

        /// <summary>
        /// Its height is passed to ChatListUI to reserve room for this panel above the chat.
        /// </summary>
        private RectTransform rect;
        private ResponseMessageItem responseMessageItem;
        private ResponseChoiceItem responseChoiceItem;

        public bool IsActiveViewSituation
        {
            get
            {
                return isActiveViewSituation;
            }

            set
            {
                isActiveViewSituation = value;
            }
        }

        public RectTransform Rect
        {
            get
            {
                return rect;
            }
        }

        public ResponseMessageItem ResponseMessageItem
        {
            get
            {
                return responseMessageItem;
            }
        }

        public ResponseChoiceItem ResponseChoiceItem
        {
            get
            {
                return responseChoiceItem;
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            if (instance != this)
            {
                Destroy(this.gameObject);
                return;
            }

            DontDestroyOnLoad(this.gameObject);

            CanvasList.instance.addChild(canvasIndex, this.gameObject);

            rect = GetComponent<RectTransform>();

            LocalizationManager.instance.addLocalizationUI(this);

            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Every button is hidden first, so buttons left from an earlier message with more choices
        /// stay hidden; InitLocalizedText then shows one per choice.
        /// </summary>
        public void SetResponseMessage(ResponseMessageItem responseMessageItem)
        {
            this.responseMessageItem = responseMessageItem;

            for (int i = 0; i < selectButtonList.Length; ++i)
            {
                selectButtonList[i].gameObject.SetActive(false);
            }

            InitLocalizedText();
        }

        /// <summary>
        /// Also called by LocalizationManager on a language change; it does nothing before a
        /// message is set. The choice count must not exceed the lengths of selectTextList and
        /// selectButtonList.
        /// </summary>
        public void InitLocalizedText()
        {
            if (this.responseMessageItem == null)
            {
                return;
            }

            for (int i = 0; i < this.responseMessageItem.responseChoiceIds.Length; ++i)
            {
                ResponseChoiceItem responseChoiceItem = GameData.instance.ResponseChoiceMap[this.responseMessageItem.responseChoiceIds[i]];
                selectTextList[i].text = LocalizationManager.instance.GetLocalizedValue(responseChoiceItem.localizationChoice);

                selectButtonList[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The three handlers pick indexes 0, 1 and 2 of responseChoiceIds.
        /// </summary>
        public void ReseponseButtonEvent1()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            ResponseButtonEvent(0);
        }

        public void ReseponseButtonEvent2()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            ResponseButtonEvent(1);
        }

        public void ReseponseButtonEvent3()
        {
            SoundManager.instance.PlaySingle(SoundManager.EfxType.BEEP);

            ResponseButtonEvent(2);
        }

        /// <summary>
        /// Input and the hardware back button are blocked, the chat gap is collapsed and the panel
        /// hidden before the answer is recorded; unActiveMessengerBlocker undoes the block later.
        /// </summary>
        private void ResponseButtonEvent(int index)
        {
            MessengerInputBlockerUI.instance.gameObject.SetActive(true);

            HardwareButtonManager.instance.IsEnableBackButton = false;

            ChatListUI.instance.SetSelectResponseGap(0);
            this.gameObject.SetActive(false);

            // 데이타를 갱신 해 준다.
            this.responseChoiceItem = GameData.instance.ResponseChoiceMap[this.responseMessageItem.responseChoiceIds[index]];

            // 상황 갱신
            if (!(responseChoiceItem.situationPrefabId.Length == 0 || responseChoiceItem.situationPrefabId.Equals(string.Empty)))
            {
                // An empty situationPrefabId keeps the current situation.
                StageManager.instance.updateSituation(responseChoiceItem.situationPrefabId);
            }

            if  (responseChoiceItem.situationMessageIds.Length != 0)
            {
                // Situation messages are not posted now but handed to the top bar's deferred
                // action. They arrive with an alarm after the player exits the messenger, and
                // IsInvokeOnceAction stays false until then.
                MessengerTopBarUI.instance.SetButtonOnceAction(delegate () {
                    SoundManager.instance.PlaySingle(SoundManager.EfxType.ALARM);

                    if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, false))
                    {
                        Handheld.Vibrate();
                    }

                    // 상황 메세지 컬러 삽입
                    ChatRoomListUI.instance.addMessage(this.responseChoiceItem.situationMessageIds);
                });
            }

            // Copied here so that GameOverOrClear and SetNextResponseChoiceAndGameOver wait while
            // the situation view is active.
            this.isActiveViewSituation = this.responseChoiceItem.isActiveViewSituation;

            // 오브젝트풀에서 가져와서 생성한 후 컬러삽입
            ChatRoomListUI.instance.addMessage(this.responseChoiceItem.messageIds);

            // 메세지가 도착하는 시간
            // 입력을 채팅방 마다 하나라서 아래 메세지가 들어갈때 입력 블럭을 하면 안댐 -> 대화가 추가될때마다 입력 블럭이 돼야댐
            // 방 이동시에 갱신을 해야되니까 한대화방의 메세지들은 한곳에 모여야 됨

            // 한 챗 룸에 해당되는 메세지들을 모음
            List<string> messageList = new List<string>();
            // Only messages belonging to the current response message's room are shown here in
            // sequence. Each message for another room plays an alarm, plus vibration if enabled,
            // instead.
            for (int i = 0; i < this.responseChoiceItem.messageIds.Length; ++i)
            {
                MessageItem messageItem = GameData.instance.MessageMap[this.responseChoiceItem.messageIds[i]];

                // 선택지에 의해 표시되는 메세지가 현재 챗룸에 있으면
                if (messageItem.chatRoomId.Equals(this.responseMessageItem.chatRoomId))
                {
                    // 메시지가 한번에 표시될 수 있도록 함
                    messageList.Add(messageItem.id);
                }
                // 다른 챗룸에 있으면
                else
                {
                    SoundManager.instance.PlaySingle(SoundManager.EfxType.ALARM);

                    if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION, false))
                    {
                        Handheld.Vibrate();
                    }
                }
            }

            // 한번에 표시될 수 있도록 함으로인한 시간 계산
            float selectResponseGap = messageList.Count * messageAppendWaitTime;
            ChatListUI.instance.appendChatInterval(messageList.ToArray(), messageAppendWaitTime);
            // The delay is count × messageAppendWaitTime minus one interval when it exceeds one
            // interval. E.g. 3 messages at 0.5 s give 1.5 s, then 1.0 s; one message stays 0.5 s,
            // and none gives 0.
            if (selectResponseGap > messageAppendWaitTime)
            {
                selectResponseGap -= messageAppendWaitTime;
            }

            // Both follow-ups use the same delay, so input returns as the next step begins.
            Invoke("unActiveMessengerBlocker", selectResponseGap);
            Invoke("SetNextResponseChoiceAndGameOver", selectResponseGap);
        }

        /// <summary>
        /// Each guard returns without side effects, so the ending only starts on a call made once
        /// all conditions hold; SetNextResponseChoiceAndGameOver makes one such call.
        /// </summary>
        public void GameOverOrClear(string currentChatRoomId)
        {
            // 모든 대화방의 대화를 읽은 후 게임오버 처리, 채팅방 리스트에 숫자 표시가 사라 지면 숫자가 0인것.
            if (!ChatRoomListUI.instance.isReadAllChatRoom(currentChatRoomId))
            {
                return;
            }

            // 눌러졌던 버튼이 되돌아 오고 몇가지 버튼을 한번만 누르게 하는 작업을 마친 후 게임오버 처리
            if (!MessengerTopBarUI.instance.IsInvokeOnceAction)
            {
                return;
            }

            // 상황 보기가 활성화 되어 있다면 -> 상황 보기에서 메신저로 상황 바뀜
            if (IsActiveViewSituation)
            {
                return;
            }

            // Null after DeleteResponseChoice or GoBackSelectResponseChoice, or before any pick,
            // so nothing ends.
            if (responseChoiceItem == null)
            {
                return;
            }

            // 마지막으로 대화한 룸아이디와 일치
            if (!responseChoiceItem.overChatRoomId.Equals(currentChatRoomId))
            {
                return;
            }

            // Clear
            if (!(responseChoiceItem.localizationGameClearMessage.Length == 0 || responseChoiceItem.localizationGameClearMessage.Equals(string.Empty)))
            {
                // A non-empty clear message marks a clear; it is tested before the game-over text,
                // so an answer with both counts as a clear.
                MessengerInputBlockerUI.instance.gameObject.SetActive(true);

                HardwareButtonManager.instance.IsEnableBackButton = false;

                ChatListUI.instance.SetSelectResponseGap(0);
                this.gameObject.SetActive(false);

                // 스테이지가 최신 스테이지라면 +1해줌
                int lastStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LAST_STAGE, 0);
                int currentStage = SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_CURRENT_STAGE, 0);
                // The next stage unlocks only when the stage just played is the furthest reached;
                // e.g. current 1 with last 3 leaves last at 3, while current 3 with last 3 saves
                // 4.
                if (currentStage == lastStage)
                {
                    lastStage += 1;

                    SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_LAST_STAGE, lastStage);
                    SecurityPlayerPrefs.Save();
                }

                float responseChoiceGap = responseChoiceItem.gameOverMessageIds.Length * messageAppendWaitTime;
                ChatListUI.instance.appendChatInterval(responseChoiceItem.gameOverMessageIds, messageAppendWaitTime);

                // 초기화 시킴
                if (responseChoiceGap == 0)
                {
                    // With no game-over messages, the first fade waits showSituationTime instead
                    // of starting at once.
                    responseChoiceGap = showSituationTime;
                }

                // 메세지 표시될 시간
                float invokeWaitTime = 0;

                // Delays accumulate into a timeline. E.g. 2 messages at 0.5 s, with fadeOutTime 1,
                // fadeInTime 1 and showSituationTime 3, give a fade at 1, the situation at 2, a
                // second fade at 6, the clear screen at 7 and the achievement at 8.
                invokeWaitTime += responseChoiceGap;
                Invoke("ShowFadeOutFadeIn", invokeWaitTime);

                invokeWaitTime += FadeOutFadeInUI.instance.fadeOutTime;
                Invoke("ShowSituation", invokeWaitTime);

                invokeWaitTime += FadeOutFadeInUI.instance.fadeInTime + showSituationTime;
                Invoke("ShowFadeOutFadeIn", invokeWaitTime);

                invokeWaitTime += FadeOutFadeInUI.instance.fadeOutTime;
                Invoke("ShowGameClearUI", invokeWaitTime);

                // 업적 달성
                if (!(responseChoiceItem.achievementId.Length == 0 || responseChoiceItem.achievementId.Equals(string.Empty)))
                {
                    // The achievement is reported one fade-in after the result screen appears.
                    invokeWaitTime += FadeOutFadeInUI.instance.fadeInTime;
                    Invoke("Achievement", invokeWaitTime);
                }
            }
            // GameOver
            else if (!(responseChoiceItem.localizationGameOverMessage.Length == 0 || responseChoiceItem.localizationGameOverMessage.Equals(string.Empty)))
            {
                MessengerInputBlockerUI.instance.gameObject.SetActive(true);

                HardwareButtonManager.instance.IsEnableBackButton = false;

                ChatListUI.instance.SetSelectResponseGap(0);
                this.gameObject.SetActive(false);

                // The same timing as a clear but without the situation step; e.g. no messages puts
                // the fade at showSituationTime and the game-over screen one fadeOutTime later.
                float responseChoiceGap = responseChoiceItem.gameOverMessageIds.Length * messageAppendWaitTime;
                ChatListUI.instance.appendChatInterval(responseChoiceItem.gameOverMessageIds, messageAppendWaitTime);

                // 초기화 시킴
                if (responseChoiceGap == 0)
                {
                    responseChoiceGap = showSituationTime;
                }

                // 메세지 표시될 시간
                float invokeWaitTime = 0;

                invokeWaitTime += responseChoiceGap;
                Invoke("ShowFadeOutFadeIn", invokeWaitTime);

                invokeWaitTime += FadeOutFadeInUI.instance.fadeOutTime;
                Invoke("ShowGameOverUI", invokeWaitTime);

                // 업적 달성
                if (!(responseChoiceItem.achievementId.Length == 0 || responseChoiceItem.achievementId.Equals(string.Empty)))
                {
                    invokeWaitTime += FadeOutFadeInUI.instance.fadeInTime;
                    Invoke("Achievement", invokeWaitTime);
                }
            }
        }

        private void ShowFadeOutFadeIn()
        {
            FadeOutFadeInUI.instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// Closes the messenger through the top bar's exit routine, then hides the top bar and
        /// messenger button again, because that exit reactivates the button.
        /// </summary>
        private void ShowSituation()
        {
            StageManager.instance.SituationGameObject.SetActive(true);
            CameraControl.instance.moveCameraToStartPosition();

            TopBarUI.instance.HideButtons();
            MessengerTopBarUI.instance.exitButtonEvent();
            MessengerTopBarUI.instance.gameObject.SetActive(false);
            MessengerButtonUI.instance.gameObject.SetActive(false);
        }

        private void ShowGameClearUI()
        {
            MessengerInputBlockerUI.instance.gameObject.SetActive(false);
            HardwareButtonManager.instance.IsEnableBackButton = true;

            // The rate-us popup opens over the clear screen only when the answer asks for it; its
            // OK opens a store page.
            if (responseChoiceItem.isRateUs)
            {
                PopUpUI.instance.ShowRateUsPopUp(delegate ()
                {
                    Application.OpenURL("market://details?id=com.drarivio.company");
                });
            }

            StageManager.instance.SituationGameObject.SetActive(false);
            GameOverUI.instance.ShowGameClear(responseChoiceItem.localizationGameClearMessage, responseChoiceItem.localizationGameClearReason);
        }

        private void ShowGameOverUI()
        {
            // Game over closes the messenger here directly, since it has no separate situation
            // step.
            TopBarUI.instance.HideButtons();
            MessengerTopBarUI.instance.exitButtonEvent();
            MessengerTopBarUI.instance.gameObject.SetActive(false);
            MessengerButtonUI.instance.gameObject.SetActive(false);
            MessengerInputBlockerUI.instance.gameObject.SetActive(false);

            HardwareButtonManager.instance.IsEnableBackButton = true;

            StageManager.instance.SituationGameObject.SetActive(false);
            GameOverUI.instance.ShowGameOver(responseChoiceItem.localizationGameOverMessage, responseChoiceItem.localizationGameOverReason);
        }

        private void Achievement()
        {
            if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SIGN_IN_SOCIAL, false))
            {
                // The map is indexed directly, so achievementId must be a key of AchievementMap;
                // progress 100 marks it complete.
                Social.ReportProgress(GameData.instance.AchievementMap[responseChoiceItem.achievementId].achievementId, 100, (bool success) =>
                {
                });
            }
        }

        /// <summary>
        /// Undoes the input block set in ResponseButtonEvent or at the game end.
        /// </summary>
        private void unActiveMessengerBlocker()
        {
            MessengerInputBlockerUI.instance.gameObject.SetActive(false);
            HardwareButtonManager.instance.IsEnableBackButton = true;
        }

        /// <summary>
        /// Runs after the chosen messages have been shown. If the answer names a next message, its
        /// choices are loaded but the panel appears only when every room is read, the top-bar
        /// action has run, the situation view is off and the conversation stays in the same room.
        /// Otherwise the ending check runs.
        /// </summary>
        private void SetNextResponseChoiceAndGameOver()
        {
            // 게임이 진행중이면
            // NEXT가 있거나
            if (!(responseChoiceItem.nextResponseMessageId.Length == 0 || responseChoiceItem.Equals(string.Empty)))
            {
                // Kept so that rooms can be compared after SetResponseMessage replaces the current
                // message.
                ResponseMessageItem beforeResponseMessageItem = this.responseMessageItem;
                // The map is indexed directly, so nextResponseMessageId must be a key of
                // ResponseMessageMap.
                SetResponseMessage(GameData.instance.ResponseMessageMap[responseChoiceItem.nextResponseMessageId]);

                // 모든 대화방의 대화를 읽은 후 표시, 채팅방 리스트에 숫자 표시가 사라 지면 숫자가 0인것.
                if (!ChatRoomListUI.instance.isReadAllChatRoom(this.responseMessageItem.chatRoomId))
                {
                    return;
                }

                // 눌러졌던 버튼이 되돌아 오고 몇가지 버튼을 한번만 누르게 하는 작업을 마친 후 게임오버 처리
                if (!MessengerTopBarUI.instance.IsInvokeOnceAction)
                {
                    return;
                }

                // 상황 보기가 활성화 되어 있다면
                if (this.IsActiveViewSituation)
                {
                    return;
                }

                // 마지막으로 대화한 룸아이디와 일치
                if (beforeResponseMessageItem.chatRoomId.Equals(this.responseMessageItem.chatRoomId))
                {
                    this.gameObject.SetActive(true);
                    // Shows the panel and has ChatListUI reserve its height.
                    ChatListUI.instance.SetSelectResponseGap(instance.Rect.rect.height, 0);
                }
            }
            // 게임이 종료되었으면 -> responseChoiceItem.nextResponseMessageId는 없음 -> 게임 오버뜸
            else
            {
                GameOverOrClear(this.responseMessageItem.chatRoomId);
            }
            
        }

        /// <summary>
        /// Removes the last answer's situation and chat messages, then forgets the answer, so
        /// GameOverOrClear stops at its null check.
        /// </summary>
        public void GoBackSelectResponseChoice()
        {
            ChatRoomListUI.instance.deleteMessage(this.responseChoiceItem.situationMessageIds);
            ChatRoomListUI.instance.deleteMessage(this.responseChoiceItem.messageIds);

            this.responseChoiceItem = null;
        }

        /// <summary>
        /// Forgets the answer but leaves its messages in the chat.
        /// </summary>
        public void DeleteResponseChoice()
        {
            this.responseChoiceItem = null;
        }
    }
}
