using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh engine and scene for each test, loaded as the example loads it, with the engine log kept.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        /// <summary>
        /// Each test gets its own data folder, so saved values never carry over between tests;
        /// Restart keeps the same folder to act as a relaunch.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "survival-tests", Guid.NewGuid().ToString("N"));
        protected ProjectContext Context;

        protected GameTest()
        {
            Host.Reset();
            // Leaves the rewarded video loaded before the scene starts; tests that need it missing
            // clear TorchAdProvider.rewardedVideoLoaded themselves.
            Torch.TorchAdProvider.loadRewardVideo();
            Restart();
        }

        // A new start of the game over the same saved data.
        protected void Restart()
        {
            Host.Reset();
            Application.logMessageReceived += (condition, stackTrace, type) => Log.Add(condition);
            Context = Scene.Load(DataPath);
        }

        protected T Resolve<T>() => Context.Container.Resolve<T>();

        protected int Logged(string text) => Log.Count(line => line.Contains(text));

        public void Dispose()
        {
            Host.Reset();
            // Deletes the saved data together with the folder.
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
