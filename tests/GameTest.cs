using System;
using System.IO;
using Host;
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

        public void Dispose() => Assert.Empty(Engine.Errors);
    }
}
