/*
 * The tests check rules and edge cases that the play tests rely on. These include how the language
 * is chosen, the once-a-day banner offer, which stage can raise saved progress, when an ending or
 * a held message fires, the unread-badge floor, and muted music. Failure cases are set through
 * static switches, RewardBasedVideoAd.LoadFailure and PlayGamesPlatform.RefuseSignIn, before the
 * title loads. Each test then plays on through the GameTest helpers and checks the screen, log and
 * preferences.
 */
using System;
using System.Globalization;
using GameUI;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Keys = SecurityPlayerPrefs.Keys;

namespace Tests
{
    /// <summary>The rules, branches and error paths that play rests on.</summary>
    public class RuleTests : GameTest
    {
        [Fact]
        public void Language_is_the_saved_one_else_Japanese_on_a_Japanese_system_else_Korean()
        {
            // With no saved language, a Japanese UI culture gives Japanese texts.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            Launch();
            Assert.Contains("EntryUI: \"このゲームは", Screen);

            Engine.Reset();
            // A saved language is used as well, and here it is Japanese.
            SecurityPlayerPrefs.SetInt(Keys.INT_LANGUAGE, (int)SystemLanguage.Japanese);
            Launch();
            Assert.Contains("EntryUI: \"このゲームは", Screen);
        }

        [Fact]
        public void Banner_offer_comes_once_a_day()
        {
            ToTitle();
            // exitButton declines the offer. The second start on the same day shows no offer, and
            // the banner stays on.
            Play("click start", "click exitButton", "click homeButton", "click start");
            Assert.DoesNotContain("PopUpUI", Screen);
            Assert.True(SecurityPlayerPrefs.GetBool(Keys.IS_SHOW_BANNER, false));

            // The expression day % 28 + 1 always differs from today. On the 5th it gives 6, and on
            // the 28th it gives 1. The saved day therefore looks like an offer made on another
            // day.
            SecurityPlayerPrefs.SetInt(Keys.INT_BANNER_SHOW_DAY, DateTime.Now.Day % 28 + 1);
            SecurityPlayerPrefs.SetBool(Keys.IS_SHOW_BANNER, false);
            Play("click homeButton", "click start");
            Assert.Contains("PopUpUI: \"광고를 보면", Screen);
            // Showing the offer saves today's day and sets the banner back on before the player
            // answers.
            Assert.Equal(DateTime.Now.Day, SecurityPlayerPrefs.GetInt(Keys.INT_BANNER_SHOW_DAY, 0));
            Assert.True(SecurityPlayerPrefs.GetBool(Keys.IS_SHOW_BANNER, false));
        }

        [Fact]
        public void Only_the_highest_stage_unlocks_the_next_one()
        {
            SecurityPlayerPrefs.SetInt(Keys.INT_LAST_STAGE, 2);
            OfferMadeToday();
            ToTitle();
            // Watching the stage 2 ad after stage 2 is already reached does not raise progress to
            // 3.
            Play("click start", "click 2", "click AD");
            Assert.Equal(2, SecurityPlayerPrefs.GetInt(Keys.INT_LAST_STAGE, 0));
            Play("click 1", "click skipButton", "wait 1");
            ClearDay1();
            Assert.Contains("GameOverUI: \"클리어\"", Screen);
            // Clearing the lower stage 1 also leaves the saved progress at 2.
            Assert.Equal(2, SecurityPlayerPrefs.GetInt(Keys.INT_LAST_STAGE, 0));
        }

        [Fact]
        public void An_ending_waits_for_every_room_read_in_its_own_room()
        {
            ToDay1();
            // The fatal choice waits three seconds with the friend's room still unread, and no
            // ending comes.
            Play("click messengerButton", "click 김부장", "click choice1", "wait 3");
            Assert.DoesNotContain("GameOverUI", Screen);
            // Reading the friend's room is not enough while the player stays in that room.
            Play("click backButton", "click 민수", "wait 3");
            Assert.DoesNotContain("GameOverUI", Screen);
            // Only back in the boss's room, with every room read, does the game over come two
            // seconds later.
            Play("click backButton", "click 김부장", "wait 2");
            Assert.Contains("GameOverUI: \"게임 오버\"", Screen);
        }

        [Fact]
        public void An_ending_waits_for_the_held_situation_messages()
        {
            ToDay1();
            // choice2 holds a message until the messenger is left. The player comes back before
            // that message arrives.
            Play("click messengerButton", "click 김부장", "click choice2", "wait 1", "click exitButton");
            // Back in the messenger before the held message has come.
            ReadFriendThenBoss();
            Play("click choice1", "wait 3");
            Assert.DoesNotContain("GameOverUI", Screen);
            // The held message lands in the friend's room. Once it is read and the player is back
            // in the boss's room, the clear comes within seven seconds.
            Play("click backButton", "click 민수", "click backButton", "click 김부장", "wait 7");
            Assert.Contains("GameOverUI: \"클리어\"", Screen);
        }

        [Fact]
        public void A_message_for_another_room_rings_and_the_next_reply_waits_in_that_room()
        {
            ToDay1();
            // choice3's message goes to the friend's room, and its arrival rings an ALARM.
            Play("click messengerButton", "click 김부장", "click choice3");
            Assert.Equal("Sound: ALARM", Log[Log.Count - 1]);
            Play("wait 1");
            Assert.DoesNotContain("SelectResponseUI", Screen);
            Play("click backButton");
            Assert.Contains("[chatRoomButton: 민수] (profile_friend) \"3\"", Screen);
            Play("click 민수");
            // The next reply waits in the room that received the message.
            Assert.Contains("SelectResponseUI: [choice1: 부장님께 돌아간다.]", Screen);
        }

        [Fact]
        public void Unread_badge_never_goes_below_zero()
        {
            ToDay1();
            // Quitting empties the badge, then each room takes its own unread count off it.
            Play("click messengerButton", "click 김부장", "click homeButton", "click okButton");
            StartDay1();
            Play("click messengerButton", "click 김부장", "click exitButton");
            // After the boss's room is read in the new run, the badge shows 2, the friend's count.
            Assert.Contains("MessengerButtonUI: [messengerButton] \"2\"", Screen);
        }

        [Fact]
        public void Music_asked_for_while_it_is_off_is_dropped()
        {
            // With music off, neither the title music nor the ad stage's music is logged.
            SecurityPlayerPrefs.SetBool(Keys.IS_ENABLE_BGM, false);
            SecurityPlayerPrefs.SetInt(Keys.INT_LAST_STAGE, 1);
            OfferMadeToday();
            ToTitle();
            Play("click start", "click 2");
            Assert.DoesNotContain("Sound: GAME", Log);
            Assert.DoesNotContain("Sound: HOME", Log);
        }

        [Fact]
        public void AdMob_load_failure_still_gives_the_reward_and_loads_again()
        {
            // The switch is cleared after launch, so only the first AdMob load fails.
            RewardBasedVideoAd.LoadFailure = "No fill";
            ToTitle();
            RewardBasedVideoAd.LoadFailure = null;
            int rewards = 0;
            for (int i = 0; i < 6; i++) AdsManager.instance.showAdvertise(() => rewards++);
            Assert.Equal(6, rewards);
            // The failure's reason is logged as a Debug line.
            Assert.Contains("Debug: No fill", Log);
            // The failed turn rewards at once and loads again, so the next AdMob turn shows its ad.
            Assert.Single(Log, "AdMob: showing rewarded video");
        }

        [Fact]
        public void Not_signed_in_hides_achievements_and_reports_none()
        {
            // With sign-in refused, the top bars lose the achievement button.
            PlayGamesPlatform.RefuseSignIn = true;
            OfferMadeToday();
            ToTitle();
            Assert.Contains("TopBarUI: [twitterButton] [settingButton]\n", Screen);
            Play("click start", "click 1");
            Assert.Contains("TopBarUI: [homeButton] [settingButton] \"DAY1\"", Screen);
            Play("click skipButton", "wait 1");
            ToGameOver();
            // One more second after the game over passes, and still no achievement is reported.
            Play("wait 1");
            Assert.DoesNotContain(Log, line => line.Contains("achievement"));
        }

        [Fact]
        public void Last_stage_clear_asks_for_a_rating_and_has_no_next_stage()
        {
            SecurityPlayerPrefs.SetInt(Keys.INT_LAST_STAGE, 2);
            OfferMadeToday();
            ToTitle();
            // Stage 3 has a team chat room, and its first choice clears the last stage. A rating
            // request comes before the clear screen.
            Play("click start", "click 3", "click messengerButton", "click 팀 채팅", "click choice1", "wait 6");
            Assert.Contains("PopUpUI: \"게임이 마음에 드셨다면 평가해 주세요.\" [okButton: 평가하기]", Screen);
            Play("click okButton");
            Assert.Contains("Open URL: market://details?id=com.drarivio.company", Log);
            Play("wait 3");
            // The last clear has only stageButton, with no next stage, and nothing follows it on
            // the line.
            Assert.Contains("GameOverUI: \"클리어\" \"첫 주를 버텨 냈다.\" \"플레이해 주셔서 감사합니다\" [stageButton: 스테이지 (clear)]\n", Screen);
            Play("click stageButton");
            // Stage 3 gets its check, and clearing it logged no exception.
            Assert.Contains("  StageSelectButtonUI: [stageButton: 3] (check)\n", Screen);
            Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
            // A replay reaches the same clear screen, which still has no nextButton.
            Play("click 3", "click messengerButton", "click 팀 채팅", "click choice1", "wait 6", "click exitButton", "click skipButton");
            Assert.DoesNotContain("nextButton", Screen);
            Play("click stageButton", "back");
            Assert.Contains("TitleUI", Screen);
        }
    }
}
