using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: what Unity does for the project here. It builds the assets, registers the three
    /// scenes, loads "Menu" and runs the loop from the key script on standard input until the input
    /// ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main() => Play(Console.In);

        /// <summary>Loads the project: its layers, assets and scenes, then "Menu".</summary>
        public static void Start()
        {
            Scenes.Layers();
            Assets.Load();
            Scenes.Register();
            EngineHost.LoadScene("Menu");
        }

        public static void Play(TextReader input)
        {
            Start();
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0) Command(words);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0 && !EngineHost.QuitRequested; i--) EngineHost.Frame();
        }

        static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static void Command(string[] w)
        {
            switch (w[0])
            {
                case "wait": Run(Seconds(w[1])); break;
                case "press": Input.SetKey(Key(w[1]), true); break;
                case "release": Input.SetKey(Key(w[1]), false); break;
                case "click":
                    var button = GameObject.Find(w[1])?.GetComponent<Button>();
                    if (button != null) button.onClick.Invoke();
                    else EngineHost.Out.WriteLine($"No button {w[1]}");
                    break;
                case "set": Inspector(w[1], w[2], w[3]); break;
                default:
                    Input.SetKey(Key(w[0]), true);
                    Run(Seconds(w[1]));
                    Input.SetKey(Key(w[0]), false);
                    break;
            }
        }

        /// <summary>The inspector: sets a public field of a component on an active object.</summary>
        static void Inspector(string objectName, string field, string value)
        {
            var target = GameObject.Find(objectName)?.GetComponentsInChildren<Component>()
                .Select(c => (c, f: c.GetType().GetField(field))).FirstOrDefault(x => x.f != null);
            if (target?.f == null) { EngineHost.Out.WriteLine($"No field {objectName}.{field}"); return; }
            target.Value.f.SetValue(target.Value.c, Convert.ChangeType(value, target.Value.f.FieldType, CultureInfo.InvariantCulture));
        }
    }
}
