using System.Collections.Generic;
using System.Globalization;
using GamePlayer;
using UnityEngine;
using Xunit;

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

        protected static void Play(params string[] commands)
        {
            foreach (string command in commands) Assert.Null(Commands.Execute(command));
        }

        protected static string Screen { get { return Commands.Screen(); } }

        protected static List<string> Log { get { return Engine.Lines; } }
    }
}
