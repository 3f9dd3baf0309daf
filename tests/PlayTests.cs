/*
 * Each test plays one feature end to end through the GameTest helpers: it sends player commands as
 * text, then checks the rendered screen text, the engine log and the values saved through
 * SecurityPlayerPrefs. Preferences written before ToTitle decide what the launch shows. The saved
 * last stage sets which stage buttons are checked or locked, and OfferMadeToday keeps the daily
 * banner popup from covering stage select. Commands that must fail go through Commands.Execute
 * directly, because Play asserts that every command returns null. The persistence and text-file
 * tests change files and the working directory, and restore them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using GamePlayer;
using GameUI;
using UnityEngine;
using Xunit;
using Keys = SecurityPlayerPrefs.Keys;

namespace Tests
{
    /// <summary>One test for each thing the game does, played through the player.</summary>
    public class PlayTests : GameTest
    {
        [Fact]
        public void Launch_shows_the_warning_signs_in_and_loads_the_title()
        {
            // Launch settles only the first scene, so the entry warning is checked before any time
            // passes.
            Launch();
            Assert.Contains("EntryUI: \"이 게임은 허구이며 실제 인물과 관계가 없습니다.\"", Screen);
            // Two seconds carry the game past the entry scene to the title. Sign-in is checked
            // twice: once as a log line and once as the saved flag that later code reads.
            Play("wait 2");
            Assert.Contains("Play Games: signed in", Log);
            Assert.True(SecurityPlayerPrefs.GetBool(Keys.IS_SIGN_IN_SOCIAL, false));
            Assert.Contains("TitleUI: [start: 게임 시작]", Screen);
            Assert.DoesNotContain("EntryUI", Screen);
            // The engine logs a caught exception as a line starting with "Exception". This assert
            // checks that the whole launch logged none.
            Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
        }

        [Fact]
        public void Title_plays_music_requests_the_banner_and_its_back_key_quits()
        {
            // ToTitle is Launch plus the same two-second wait, so the title's music and its banner
            // request are already in the log.
            ToTitle();
            Assert.Contains("Sound: GAME", Log);
            Assert.Contains("AdMob: banner ADMOB_BANNER_UNIT_ID shown at Bottom", Log);
            // The banner's 50 dp at 320 dpi, and the notch above the safe area.
            Assert.Equal(100, CanvasList.instance.contaniners[1].offsetMin.y);
            // The top margin is 80 units tall.
            Assert.Equal(80, CanvasList.instance.topMargin.sizeDelta.y);
            // "back" stands for the device back key. On the title it only opens a confirmation,
            // and only okButton on that popup sets QuitRequested.
            Play("back");
            Assert.Contains("PopUpUI: \"게임을 종료할까요?\" [okButton: 종료]", Screen);
            Play("click okButton");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void Start_offers_the_banner_removal_and_opens_stage_select()
        {
            // Without OfferMadeToday the day's offer has not been made yet. Start therefore opens
            // stage select with the offer popup on top of it, and the test asserts both.
            ToTitle();
            Play("click start");
            Assert.Contains("PopUpUI: \"광고를 보면 오늘 하루 배너가 사라집니다.\"", Screen);
            Assert.Contains("StageSelectUI", Screen);
            // Accepting plays a rewarded ad from whichever network has the turn; every network's
            // log line contains ": showing". The banner then hides, "off" is saved, and the
            // container's bottom offset drops from 100 to 0.
            Play("click okButton");
            Assert.Contains(Log, line => line.Contains(": showing"));
            Assert.Contains("AdMob: banner hidden", Log);
            Assert.False(SecurityPlayerPrefs.GetBool(Keys.IS_SHOW_BANNER, true));
            Assert.Equal(0, CanvasList.instance.contaniners[1].offsetMin.y);
            Assert.DoesNotContain("PopUpUI", Screen);
        }

        [Fact]
        public void Stage_select_shows_progress_and_returns_to_the_title()
        {
            // A saved last stage of 1 means stage 1 is cleared. Button 1 gets the check, button 2
            // is open and button 3 is locked.
            SecurityPlayerPrefs.SetInt(Keys.INT_LAST_STAGE, 1);
            OfferMadeToday();
            ToTitle();
            Play("click start");
            Assert.Contains("  StageSelectButtonUI: [stageButton: 1] (check)\n  StageSelectButtonUI: [stageButton: 2]\n  StageSelectButtonUI: [stageButton: 3 locked]\n", Screen);
            var buttons = StageSelectUI.instance.StageSelectButtonUIList;
            // Buttons 1 and 3 share a row, and button 3 sits 360 units to the right of button 1.
            Assert.Equal(buttons[0].rectTransform.position.y, buttons[2].rectTransform.position.y);
            Assert.Equal(360, buttons[2].rectTransform.position.x - buttons[0].rectTransform.position.x);
            // A locked stage refuses the click. Execute then returns a non-null result, which Play
            // would treat as a failure, so the call is made here without Play.
            Assert.NotNull(Commands.Execute("click 3"));
            Play("click homeButton");
            Assert.Contains("TitleUI", Screen);
            Assert.DoesNotContain("StageSelectUI", Screen);
            // The back key on stage select does the same as homeButton: stage select closes and
            // the title stays.
            Play("click start", "back");
            Assert.Contains("TitleUI", Screen);
            Assert.DoesNotContain("StageSelectUI", Screen);
        }

        [Fact]
        public void Story_stage_types_its_opening_then_shows_the_situation_under_a_movable_camera()
        {
            // Last stage 2 unlocks stage 3, whose alarm is the stage's own because it has no
            // opening.
            SecurityPlayerPrefs.SetInt(Keys.INT_LAST_STAGE, 2);
            OfferMadeToday();
            ToTitle();
            // DAY3 has no opening: the alarm is the stage's own, and vibration is off.
            Play("click start", "click 3");
            Assert.Equal("Sound: ALARM", Log.Last());
            Assert.DoesNotContain("Vibrate", Log);
            // Vibration is switched on between runs. Leaving the stage needs okButton to confirm,
            // and stage 1 then rings and vibrates as the last two log lines.
            SecurityPlayerPrefs.SetBool(Keys.IS_ENABLE_VIBRATION, true);
            Play("click homeButton", "click okButton", "click start", "click 1");
            Assert.Equal(new[] { "Sound: ALARM", "Vibrate" }, Log.Skip(Log.Count - 2));
            // The opening types its text one letter at a time, so right after the start only the
            // first letter shows. skipButton completes the text at once and begins a fade. After
            // one second of fade, the situation replaces the opening.
            Assert.Contains("OpeningUI: \"입", Screen);
            Assert.DoesNotContain("입사 첫 주, 휴대폰이 울린다.", Screen);
            Play("click skipButton");
            Assert.Contains("OpeningUI: \"입사 첫 주, 휴대폰이 울린다.\"", Screen);
            Assert.Contains("FadeOutFadeInUI", Screen);
            Play("wait 1");
            Assert.DoesNotContain("OpeningUI", Screen);
            Assert.Contains("Situation: situation_office", Screen);
            // The log's tail is unchanged, so the fade and the situation add no sound of their
            // own.
            Assert.Equal(new[] { "Sound: ALARM", "Vibrate" }, Log.Skip(Log.Count - 2));
            // The badge shows all nine unread messages at the start: seven in the boss's room and
            // two in the friend's room.
            Assert.Contains("MessengerButtonUI: [messengerButton] \"9\"", Screen);
            // After a drag of 135 screen units, the camera is at x -1 and z stays -10.
            Play("drag 135 0");
            Assert.Contains("Camera: (-1, 0, -10) size 9.6", Screen);
            // A very large drag stops at (-5, 5), the camera's limits. A pinch of 10 then takes
            // the size from 9.6 to 7.6.
            Play("drag 100000 -100000", "pinch 10");
            Assert.Contains("Camera: (-5, 5, -10) size 7.6", Screen);
            // A much larger pinch stops at size 4, the smallest the camera allows.
            Play("pinch 1000");
            Assert.Contains("size 4\n", Screen);
        }

        [Fact]
        public void Messenger_lists_rooms_and_shows_a_room_as_bubbles()
        {
            // Each row in the room list shows its profile image and, while unread messages remain,
            // their count.
            ToDay1();
            Play("click messengerButton");
            Assert.Contains("  ChatRoomUI: [chatRoomButton: 김부장] (profile_boss) \"7\"\n  ChatRoomUI: [chatRoomButton: 민수] (profile_friend) \"2\"\n", Screen);
            Play("click 김부장");
            string room = Screen;
            // A bubble's kind names the sender side, Other or Me, and one of three sizes. Other
            // bubbles carry the profile image and name; Me bubbles carry only text and time.
            Assert.Contains("  ChatOtherSmall: (profile_boss) \"김부장\" \"좋은 아침\" \"08:50\"\n  ChatOtherMid: (profile_boss) \"김부장\" \"오늘 회의 자료는 준비됐나?\" \"08:51\"\n  ChatMeSmall: \"네, 부장님\" \"08:52\"\n  ChatOtherBig: ", room);
            Assert.Contains("  ChatMeMid: \"알겠습니다. 바로 하겠습니다.\" \"08:54\"\n  ChatMeBig: ", room);
            // All seven are unread, so the view starts at the first, with more below.
            Assert.Contains("ChatListUI scroll 0: (more)", room);
            // A drag of 200 upward scrolls the list by 200, and more content still lies below.
            Play("drag 0 200");
            Assert.Contains("ChatListUI scroll 200: (more)", Screen);
            // After reading, the room's row loses its count.
            Play("click backButton");
            Assert.Contains("ChatRoomUI: [chatRoomButton: 김부장] (profile_boss)\n", Screen);
            // Read, the room opens again at its newest messages.
            Play("click 김부장");
            // A read room reopens scrolled to its end, at 510, with nothing more below.
            Assert.Contains("ChatListUI scroll 510: \n", Screen);
            // A drag well past the end stays at 510, so the scroll is clamped.
            Play("drag 0 5000");
            Assert.Contains("ChatListUI scroll 510: \n", Screen);
            Play("click exitButton");
            // Nine minus the boss's seven leaves the friend's two unread.
            Assert.Contains("MessengerButtonUI: [messengerButton] \"2\"", Screen);
            Assert.Contains("Situation: situation_office", Screen);
        }

        [Fact]
        public void Reply_blocks_input_delivers_its_messages_and_shows_the_next_reply()
        {
            ToDay1();
            // Choosing a reply puts a blocker over the messenger while that reply's messages are
            // delivered.
            Play("click messengerButton", "click 김부장", "click choice2");
            Assert.Contains("MessengerInputBlockerUI", Screen);
            // The back key during delivery keeps the room open. The sent message is already shown,
            // and the boss's answer arrives one second later, when the blocker lifts.
            Play("back");
            Assert.Contains("ChatMeSmall: \"지금 회의실로 가겠습니다.\"", Screen);
            Assert.DoesNotContain("자료 빠뜨리지 말고", Screen);
            Play("wait 1");
            Assert.Contains("ChatOtherMid: (profile_boss) \"김부장\" \"자료 빠뜨리지 말고 챙겨 오게.\"", Screen);
            Assert.DoesNotContain("MessengerInputBlockerUI", Screen);
            // The choice asks for a look at the new situation before the next reply.
            Assert.DoesNotContain("SelectResponseUI", Screen);
            Play("click exitButton");
            // Leaving the messenger shows the situation that the choice moved to.
            Assert.Contains("Situation: situation_meeting", Screen);
            Assert.Contains("MessengerButtonUI: [messengerButton] \"2\"", Screen);
            // The message that the choice held back comes once the messenger is left.
            Play("wait 1.5");
            // The held message raises the badge from 2 to 3 and lands in the friend's room.
            Assert.Contains("MessengerButtonUI: [messengerButton] \"3\"", Screen);
            Play("click messengerButton");
            Assert.Contains("[chatRoomButton: 민수] (profile_friend) \"3\"", Screen);
            Play("click 김부장");
            // The next reply waits in the boss's room with two choices.
            Assert.Contains("SelectResponseUI: [choice1: 보고서를 제출한다.] [choice2: 보고서를 잃어버렸다고 말한다.]\n", Screen);
        }

        [Fact]
        public void Game_over_types_its_reason_and_offers_restart_stage_and_an_ad_to_undo()
        {
            // Reading the friend's room first lets the fatal first choice end the stage two
            // seconds later.
            ToDay1();
            ReadFriendThenBoss();
            Play("click choice1", "wait 2");
            // The reason types out like the opening: at first only its first letter shows.
            Assert.Contains("GameOverUI: \"게임 오버\" \"첫", Screen);
            Assert.DoesNotContain("첫 주에 회사를 그만두었다.", Screen);
            Play("click skipButton");
            // After the skip, the full game-over screen shows its title, reason, ending name and
            // three buttons. stageButton is in its "over" state.
            Assert.Contains("GameOverUI: \"게임 오버\" \"첫 주에 회사를 그만두었다.\" \"자진 퇴사\" [ADButton: 광고 보고 되돌리기] [stageButton: 스테이지 (over)] [restartButton: 다시 하기]", Screen);
            // Restart replays the stage from its opening, with the badge back at nine.
            Play("click restartButton");
            Assert.Contains("OpeningUI", Screen);
            Assert.Contains("MessengerButtonUI: [messengerButton] \"9\"", Screen);
            Play("click skipButton", "wait 1");
            // A second game over checks stageButton, which leads to stage select. A third game
            // over checks the ad.
            ToGameOver();
            Play("click stageButton");
            Assert.Contains("StageSelectUI", Screen);
            Play("click 1", "click skipButton", "wait 1");
            ToGameOver();
            // The ad undoes the last choice. The game returns to the room list, the fatal reply is
            // not in the boss's room, and the same choice is offered again.
            Play("click ADButton");
            Assert.Contains(Log, line => line.Contains(": showing"));
            Assert.Contains("ChatRoomListUI", Screen);
            Play("click 김부장");
            Assert.DoesNotContain("ChatMeSmall: \"오늘부로 그만두겠습니다.\"", Screen);
            Assert.Contains("SelectResponseUI: [choice1: 오늘부로 그만두겠습니다.]", Screen);
        }

        [Fact]
        public void Stage_clear_saves_progress_shows_the_situation_and_leads_to_the_next_stage()
        {
            ToDay1();
            // The last reply's first choice clears DAY1, and progress is saved after one second,
            // before any clear screen.
            ToDay1LastReply();
            Play("click choice1", "wait 1");
            Assert.Equal(1, SecurityPlayerPrefs.GetInt(Keys.INT_LAST_STAGE, 0));
            // The first fade leads to the meeting situation with the messenger closed.
            Assert.Contains("FadeOutFadeInUI", Screen);
            Play("wait 1");
            Assert.Contains("Situation: situation_meeting", Screen);
            Assert.DoesNotContain("ChatListUI", Screen);
            // The second fade, before the clear screen.
            Play("wait 2.8");
            Assert.Contains("FadeOutFadeInUI", Screen);
            Assert.DoesNotContain("GameOverUI", Screen);
            // The clear screen types its text like a game over. The clear's achievement is
            // reported at 100 by the time the screen appears.
            Play("wait 1.1");
            Assert.Contains("GameOverUI: \"클리어\" \"무", Screen);
            Assert.DoesNotContain("무사히 하루를 마쳤다.", Screen);
            Assert.Contains("Play Games: achievement ACHIEVEMENT_ID_SILENT_INTERN 100", Log);
            Play("click skipButton");
            Assert.Contains("GameOverUI: \"클리어\" \"무사히 하루를 마쳤다.\" \"조용한 인턴\" [stageButton: 스테이지 (clear)] [nextButton: 다음]", Screen);
            // The next stage, 2, is an ad stage.
            Play("click nextButton");
            Assert.Contains("ADStageUI: [AD: AD]", Screen);
        }

        [Fact]
        public void Ad_stage_unlocks_the_next_stage_after_its_ad()
        {
            SecurityPlayerPrefs.SetInt(Keys.INT_LAST_STAGE, 1);
            OfferMadeToday();
            ToTitle();
            Play("click start", "click 2");
            Assert.Contains("ADStageUI: [AD: AD]", Screen);
            // The ad stage's last sound is the HOME music.
            Assert.Equal("Sound: HOME", Log.Last());
            Play("click AD");
            Assert.Contains(Log, line => line.Contains(": showing"));
            // Watching the ad raises the saved last stage to 2. Stage select then shows stage 2
            // checked and stage 3 open, and the ad stage is gone.
            Assert.Equal(2, SecurityPlayerPrefs.GetInt(Keys.INT_LAST_STAGE, 0));
            Assert.Contains("[stageButton: 2] (check)\n  StageSelectButtonUI: [stageButton: 3]\n", Screen);
            Assert.DoesNotContain("ADStageUI", Screen);
        }

        [Fact]
        public void Home_or_back_in_a_stage_asks_to_quit_and_returns_to_the_title()
        {
            ToDay1();
            // Inside a stage, homeButton asks for confirmation instead of leaving at once.
            Play("click homeButton");
            Assert.Contains("PopUpUI: \"스테이지를 그만둘까요?\" [okButton: 그만두기]", Screen);
            Play("click okButton");
            Assert.Contains("TitleUI: [start: 게임 시작]", Screen);
            // Confirming ends the stage, so the stage's messenger button is gone from the title.
            Assert.DoesNotContain("MessengerButtonUI", Screen);
            StartDay1();
            // The back key inside a stage opens the same confirmation.
            Play("back");
            Assert.Contains("PopUpUI: \"스테이지를 그만둘까요?\"", Screen);
        }

        [Fact]
        public void Settings_switch_and_save_sound_effects_and_vibration()
        {
            ToTitle();
            Play("click settingButton");
            // Each switch is a pair of images, and the "(on)" marker shows which image is
            // selected.
            Assert.Contains("SettingUI: \"설정\" \"배경음\" \"효과음\" \"진동\" [BGMOnImage: 켜기 (on)] [BGMOffImage: 끄기 (off)]", Screen);
            Play("click BGMOffImage");
            Assert.False(SecurityPlayerPrefs.GetBool(Keys.IS_ENABLE_BGM, true));
            // Turning music off both saves the setting and disables the background source.
            Assert.False(SoundManager.instance.backgorundSource.enabled);
            Assert.Contains("[BGMOnImage: 켜기 (off)] [BGMOffImage: 끄기 (on)]", Screen);
            Play("click BGMOnImage");
            // Turning music back on restarts the title music at once.
            Assert.Equal("Sound: GAME", Log.Last());
            Play("click SFXOffImage", "click vibrationOnImage");
            Assert.False(SecurityPlayerPrefs.GetBool(Keys.IS_ENABLE_SFX, true));
            Assert.True(SecurityPlayerPrefs.GetBool(Keys.IS_ENABLE_VIBRATION, false));
            // With effects off, the vibration switch adds no sound, so the title music is still
            // the last log line.
            Assert.Equal("Sound: GAME", Log.Last());
            Play("click SFXOnImage");
            Assert.True(SecurityPlayerPrefs.GetBool(Keys.IS_ENABLE_SFX, false));
            Play("click vibrationOffImage");
            Assert.False(SecurityPlayerPrefs.GetBool(Keys.IS_ENABLE_VIBRATION, true));
            // With effects on, a switch click plays BEEP.
            Assert.Equal("Sound: BEEP", Log.Last());
            Play("click credits");
            Assert.Contains("CreditsUI: \"기획, 개발, 그림: 개발팀\" [exit]", Screen);
            // The back key closes only the credits. Settings stays open, so rateUs can still be
            // clicked.
            Play("back");
            Assert.DoesNotContain("CreditsUI", Screen);
            Play("click rateUs");
            // rateUs opens the game's store page.
            Assert.Contains("Open URL: market://details?id=com.drarivio.company", Log);
            Play("click exit");
            Assert.DoesNotContain("SettingUI", Screen);
            // Once settings is closed, the back key reaches the title's quit confirmation.
            Play("back");
            Assert.Contains("게임을 종료할까요?", Screen);
        }

        [Fact]
        public void Language_buttons_save_the_choice_and_refresh_every_text()
        {
            ToDay1();
            // The language changes while a room, its pending choice and the settings screen are
            // all open. This shows that each visible text is redrawn in place, not only on the
            // next screen.
            Play("click messengerButton", "click 김부장", "click settingButton", "click englishButton");
            // englishButton saves SystemLanguage.Japanese, and the texts that follow are Japanese.
            Assert.Equal((int)SystemLanguage.Japanese, SecurityPlayerPrefs.GetInt(Keys.INT_LANGUAGE, 0));
            string japanese = Screen;
            Assert.Contains("ChatOtherSmall: (profile_boss) \"キム部長\" \"おはよう\"", japanese);
            Assert.Contains("[choice1: 本日付で辞めます。]", japanese);
            Assert.Contains("SettingUI: \"設定\"", japanese);
            Play("click koreanButton");
            Assert.Equal((int)SystemLanguage.Korean, SecurityPlayerPrefs.GetInt(Keys.INT_LANGUAGE, 0));
            Assert.Contains("\"좋은 아침\"", Screen);
            Assert.Contains("[choice1: 오늘부로 그만두겠습니다.]", Screen);
        }

        [Fact]
        public void Top_bar_links_twitter_lists_achievements_and_labels_the_stage()
        {
            OfferMadeToday();
            ToTitle();
            // On the title, the top bar has twitter, achievements and settings.
            Assert.Contains("TopBarUI: [twitterButton] [achivementButton] [settingButton]\n", Screen);
            Play("click twitterButton");
            Assert.Contains("Open URL: https://twitter.com/drarivio", Log);
            Play("click achivementButton");
            // The achievement list starts empty.
            Assert.Contains("Play Games achievements: none", Log);
            Play("click start", "click 1");
            // Inside a stage, homeButton takes the twitter button's place, and the stage's name
            // appears.
            Assert.Contains("TopBarUI: [homeButton] [achivementButton] [settingButton] \"DAY1\"", Screen);
        }

        [Fact]
        public void Achievements_are_reported_for_the_opening_and_an_ending()
        {
            ToDay1();
            ToGameOver();
            Play("click stageButton", "click achivementButton");
            // Both achievements are listed in the order they were earned: the one from the launch
            // and the one from the game over.
            Assert.Contains("Play Games achievements: ACHIEVEMENT_ID_THANK_YOU_FOR_DOWNLOADING 100, ACHIEVEMENT_ID_VOLUNTARY_RESIGNATION 100", Log);
        }

        [Fact]
        public void Rewarded_ads_take_turns_over_the_three_networks()
        {
            ToTitle();
            int rewards = 0;
            // Six rewarded ads are shown directly, and each one calls its reward once.
            for (int i = 0; i < 6; i++) AdsManager.instance.showAdvertise(() => rewards++);
            // A network's name is the part of its showing line before the first colon.
            string[] shown = Log.Where(line => line.Contains(": showing")).Select(line => line.Split(':')[0]).ToArray();
            Assert.Equal(6, rewards);
            // The tests' generator starts from seed 0; registration order is Unity Ads, AdMob, AdColony.
            Assert.Equal(new[] { "AdColony", "AdMob", "Unity Ads" }, shown.Take(3));
            // The next three ads repeat the first three in the same order, so the turns cycle
            // every three ads.
            Assert.Equal(shown.Take(3), shown.Skip(3));
        }

        [Fact]
        public void Preferences_last_across_runs_of_the_player()
        {
            // Both runs use a new temporary folder as their working directory. They share whatever
            // the player writes there, and nothing from other runs.
            string folder = Directory.CreateTempSubdirectory().FullName, here = Directory.GetCurrentDirectory();
            TextWriter output = Console.Out;
            try
            {
                Directory.SetCurrentDirectory(folder);
                // The first run turns music off. Engine.Reset comes between the runs, so the
                // second run has to find that setting among the saved preferences.
                RunPlayer("wait 2\nclick settingButton\nclick BGMOffImage\n");
                Engine.Reset();
                string screens = RunPlayer("wait 2\nclick settingButton\n");
                // The player separates its printed screens with "--- screen ---", and the last one
                // is the settings screen.
                Assert.Contains("[BGMOnImage: 켜기 (off)] [BGMOffImage: 끄기 (on)]", screens.Split("--- screen ---").Last());
            }
            finally
            {
                // Console output, the working directory and the folder are restored in finally, so
                // that a failed assert does not send later tests' output or files elsewhere.
                Console.SetOut(output);
                Directory.SetCurrentDirectory(here);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Program.Main reads its commands from Console.In one per line and prints to Console.Out.
        /// Both are swapped for in-memory text here, and everything printed is returned.
        /// </summary>
        static string RunPlayer(string input)
        {
            var screens = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(screens);
            Program.Main();
            return screens.ToString();
        }

        [Fact]
        public void SituationUI_tells_whether_a_pointer_is_held_on_it()
        {
            ToDay1();
            // SituationUI reports a pointer as held only between a press and its release.
            Play("press SituationUI");
            Assert.True(SituationUI.instance.isPointerDown());
            Play("release SituationUI");
            Assert.False(SituationUI.instance.isPointerDown());
        }

        [Fact]
        public void Text_lookups_show_a_placeholder_for_a_missing_key_and_keep_a_duplicate_key_first_value()
        {
            // The test adds a second entry with the same key to the Korean text file, and restores
            // the file afterwards in finally.
            string file = Path.Combine(Application.streamingAssetsPath, "ko.json"), original = File.ReadAllText(file);
            try
            {
                File.WriteAllText(file, original.Replace("{\"key\":\"TITLE_GAME_START\",\"value\":\"게임 시작\"},", "{\"key\":\"TITLE_GAME_START\",\"value\":\"게임 시작\"},{\"key\":\"TITLE_GAME_START\",\"value\":\"두 번째\"},"));
                ToTitle();
                // The first value of a duplicated key is kept, and the repeat is logged as "Same
                // Key".
                Assert.Contains("TitleUI: [start: 게임 시작]", Screen);
                Assert.Contains("Debug: Same Key : TITLE_GAME_START", Log);
                // An unknown key returns a fixed placeholder and does not throw.
                Assert.Equal("Localized text not found", LocalizationManager.instance.GetLocalizedValue("NO_SUCH_KEY"));
            }
            finally
            {
                File.WriteAllText(file, original);
            }
        }
    }
}
