using System;
using System.IO;
using System.Linq;
using Calretro.Game.Preferences;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test plays the game from the start, as the start joins the scenes, on its own saved
    // progress; the engine is one per process, so tests run one at a time.
    public abstract class Play : IDisposable
    {
        static Play()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "calretro-test-" + Environment.ProcessId + ".prefs"));
        }

        protected readonly StringWriter printed = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected Play()
        {
            Console.SetOut(printed);
            PlayerPrefs.DeleteAll();
            Scenes.Boot();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Assert.Empty(Engine.Errors);
        }

        protected static PreferencesManager Prefs { get { return PreferencesManager.instance; } }

        /// <summary>Restarts the game from the start on the progress saved so far.</summary>
        protected static void Restart()
        {
            Scenes.Boot();
        }

        protected static string Do(params string[] lines)
        {
            StringWriter output = new StringWriter();
            foreach (string line in lines)
                Commands.Run(line, output);
            return output.ToString();
        }

        protected static void ToMenu()
        {
            Do("wait 3.1");
        }

        protected static void ToLevel(string card = "1")
        {
            Do("wait 3.1", "tap Menu/Menu_Start/Levels/List/" + card + "/B_Play", "wait 0.1");
        }

        protected static GameObject Find(string path)
        {
            return GameObject.Find(path);
        }

        protected static T Get<T>(string path) where T : Component
        {
            return Find(path).GetComponent<T>();
        }

        protected static string TextAt(string path)
        {
            return Get<UnityEngine.UI.Text>(path).text;
        }

        protected static bool Active(string path)
        {
            return Find(path) != null;
        }

        protected static bool Enabled(string path)
        {
            return Get<UnityEngine.UI.Button>(path).interactable;
        }

        /// <summary>Runs frames until the condition holds, for at most that many seconds.</summary>
        protected static bool WaitUntil(Func<bool> condition, float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds * Engine.FPS); i > 0 && !condition(); i--)
                Engine.Frame();
            return condition();
        }

        protected int Count(string printedLine)
        {
            return printed.ToString().Split('\n').Count(l => l.Contains(printedLine));
        }
    }
}
