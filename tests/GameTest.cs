using System;
using System.IO;
using System.Linq;
using Controllers.Scenes;
using Host;
using Managers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts the game on a fresh engine, in an empty data folder, in English unless it says
    /// otherwise, and drives it with the host's commands.</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR",
                Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
            Engine.Reset();
        }

        protected static void Start()
        {
            Engine.Boot();
            Engine.Run(1f);
        }

        protected static void Do(string command) => Program.Execute(command);

        protected static string Screen => Program.Screen();

        protected static GameController Game => Engine.AllComponents(false).OfType<GameController>().Single();

        /// <summary>From Home, with the daily bonus open, to the given level of chapter 1, after the tutorial
        /// unless asked.</summary>
        protected static void OpenLevel(int level, bool tutorial = false)
        {
            if (!tutorial) PrefsManager.SetTutorialToOff();
            Do("press Thanks");
            Do("press Play");
            Engine.Run(2f);
            Do("press Start");
            Engine.Run(1.5f);
            Do("press Level#" + level);
            Engine.Run(1f);
        }

        /// <summary>Taps the word's letters on the rack, as the screen shows them.</summary>
        protected static void Tap(string word)
        {
            foreach (var c in word)
            {
                var line = Screen.Split('\n').First(l => l.Contains("/TileLetter") && l.EndsWith(": " + c));
                Do("press " + line.Split('/').Last().Split(':')[0]);
            }
        }

        /// <summary>Taps the first answer of each word.</summary>
        protected static void Solve(int words = 10)
        {
            for (var i = 0; i < words; i++)
            {
                Tap(Game.CurrentWordsPool.Answers[0]);
                Engine.Run(0.5f);
            }
        }

        public void Dispose() => Assert.Empty(Engine.Errors);
    }
}
