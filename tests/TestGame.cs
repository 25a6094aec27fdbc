/*
 * Gives the tests one way in: Start resets the player on a data folder, creates GameMgr and runs
 * time. The lookups then reach UI through open panel names and the world through GameplayRoot.
 * Parallel test runs are switched off, since all tests share these singletons.
 */
using System;
using System.Globalization;
using System.IO;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Game.Tests
{
    /// <summary>
    /// Starts the game in the engine stand-in as the example does, on a data folder of its own.
    /// </summary>
    public static class TestGame
    {
        public static string Start(string dataPath = null, float seconds = 3)
        {
            // The culture is fixed to en-US so that labels such as $100 and 1.25K format the same
            // on any machine. A null path gets a fresh temp folder, and the returned path can be
            // passed back to restart on saved data.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "sydatia-test-" + Guid.NewGuid().ToString("N"));
            Player.Reset(dataPath);
            new GameObject("GameMgr").AddComponent<GameMgr>();
            Player.Run(seconds);
            return dataPath;
        }

        public static PlayerInfo player { get { return DataClassHandler<PlayerInfo>.data; } }

        public static Transform Find(string path)
        {
            // Splits only at the first slash: the head names an open panel and the rest is a path
            // below it. It returns null when no open panel has that name.
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.openPanels)
            {
                if (panel.name == parts[0])
                {
                    return parts.Length == 1 ? panel.transform : panel.transform.Find(parts[1]);
                }
            }
            return null;
        }

        public static Transform World(string path)
        {
            return UnityEngine.Object.FindObjectOfType<GameplayRoot>().transform.Find(path);
        }

        public static string Label(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        public static bool Click(string path)
        {
            return Find(path).GetComponent<Button>().Click();
        }

        public static bool IsOpen(System.Enum id)
        {
            return TMonoSingleton<UIMgr>.S.FindPanel(id) != null;
        }
    }
}
