using System;
using System.Collections.Generic;
using System.Globalization;
using GamePlayer;
using UnityEngine;
using Xunit;
using Keys = SecurityPlayerPrefs.Keys;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts from a reset engine and drives the game through the player's scenes and
    /// commands, as a player would.
    /// </summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Engine.Reset();
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        protected static void Launch()
        {
            Scenes.Start();
            Engine.Run(Commands.Settle);
        }

        protected static void ToTitle()
        {
            Launch();
            Play("wait 2");
        }

        /// <summary>The day's banner offer is marked as made, so that it does not pop up.</summary>
        protected static void OfferMadeToday()
        {
            SecurityPlayerPrefs.SetInt(Keys.INT_BANNER_SHOW_DAY, DateTime.Now.Day);
        }

        /// <summary>From a fresh start into DAY1, past its opening.</summary>
        protected static void ToDay1()
        {
            OfferMadeToday();
            ToTitle();
            StartDay1();
        }

        /// <summary>From the title into DAY1, past its opening.</summary>
        protected static void StartDay1()
        {
            Play("click start", "click 1", "click skipButton", "wait 1");
        }

        /// <summary>Reads the friend's room, then opens the boss's room.</summary>
        protected static void ReadFriendThenBoss()
        {
            Play("click messengerButton", "click 민수", "click backButton", "click 김부장");
        }

        /// <summary>The first reply's first choice, which ends in a game over.</summary>
        protected static void ToGameOver()
        {
            ReadFriendThenBoss();
            Play("click choice1", "wait 2", "click skipButton");
        }

        /// <summary>DAY1 through the meeting, to the last reply in the boss's room.</summary>
        protected static void ToDay1LastReply()
        {
            Play("click messengerButton", "click 김부장", "click choice2", "wait 1", "click exitButton", "wait 1.5");
            ReadFriendThenBoss();
        }

        /// <summary>DAY1's clear choice, up to the clear screen.</summary>
        protected static void ClearDay1()
        {
            ToDay1LastReply();
            Play("click choice1", "wait 6", "click skipButton");
        }

        protected static void Play(params string[] commands)
        {
            foreach (string command in commands) Assert.Null(Commands.Execute(command));
        }

        protected static string Screen { get { return Commands.Screen(); } }

        protected static List<string> Log { get { return Engine.Lines; } }
    }
}
