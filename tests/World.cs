using System.IO;
using BeatemUp;
using UnityEngine;

namespace BeatemUp.Tests
{
    /// <summary>
    /// The start's scenes and assets loaded in this process, for tests that reach into the game.
    /// The game's singletons live for the whole process, so each test loads the scene it needs.
    /// </summary>
    static class World
    {
        static bool started;
        public static readonly StringWriter Output = new StringWriter();

        /// <summary>Loads a scene; GamePlay starts with the left character and no intro.</summary>
        public static void Load(string scene)
        {
            EngineHost.Out = Output;
            if (!started)
            {
                started = true;
                Example.Program.Start();
            }
            var game = GameController.Instance;
            game.lauchGameplayImmediately = false;
            game.SkipDialog = true;
            game.RichedCheckpoint = false;
            game.chosenCharacterIndex = 0;
            game.CameraIndex = 0;
            EngineHost.LoadScene(scene);
            Run(0.1f);
        }

        /// <summary>Plays that much game time and returns what was printed meanwhile.</summary>
        public static string Run(float seconds)
        {
            Output.GetStringBuilder().Clear();
            Example.Program.Run(seconds);
            return Output.ToString();
        }
    }
}
