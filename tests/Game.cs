using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BeatemUp.Tests
{
    /// <summary>
    /// Plays the start (example/) in a process of its own, so the game's statics start fresh,
    /// with a key script on its standard input, and returns what it printed.
    /// </summary>
    static class Game
    {
        /// <summary>Title, the left character, straight to play: no intro, camera 0 current.</summary>
        public const string LeftNoIntro = "set GameController SkipDialog True\nset GameController CameraIndex 0\n" + ChooseLeft;
        public const string ChooseLeft = "click StartButton\nwait 2\nA 0.1\nSpace 0.05\nwait 6\n";
        public const string ChooseRight = "click StartButton\nwait 2\nD 0.1\nSpace 0.05\nwait 6\n";

        public static string Play(string script)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using var process = Process.Start(start);
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            return output;
        }

        /// <summary>Each line fragment appears, after the one before it.</summary>
        public static void InOrder(string output, params string[] fragments)
        {
            int at = 0;
            foreach (var f in fragments)
            {
                int found = output.IndexOf(f, at, StringComparison.Ordinal);
                Assert.True(found >= 0, $"'{f}' not found after position {at}:\n{Tail(output, at)}");
                at = found + f.Length;
            }
        }

        public static int Count(string output, string fragment) =>
            output.Split(fragment).Length - 1;

        static string Tail(string output, int at) => output.Substring(at, Math.Min(3000, output.Length - at));
    }
}
