// Stand-in for the Unity player on a phone (the start): loads build scene 0, runs frames, and reads the host's
// commands from standard input, one a line, so a file of commands can be piped in. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Controllers.Dialogs;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            Engine.Reported += what => Console.WriteLine("* " + what);
            Engine.Boot();
            Engine.Run(1f);

            string line;
            // No frames run while a line is awaited, so game time stands still between commands,
            // unlike a Unity player, which keeps running frames on its own; only wait, frames and
            // back advance it here.
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try
                {
                    Execute(line);
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException ||
                                          e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }

            PlayerPrefs.Save();
        }

        public static void Execute(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var rest = string.Join(" ", words.Skip(2));
            switch (words[0])
            {
                case "screen":
                    Console.Write(Screen());
                    break;
                case "press":
                    var button = Find<Button>(words[1]);
                    if (!button.interactable || !button.enabled) throw new InvalidOperationException(words[1] + " is not pressable");
                    // The click handlers are called directly, with no pointer event or raycast
                    // through the EventSystem, so a button covered by a raycast-blocking object is
                    // still pressed, which a tap on a phone would not do.
                    button.onClick.Invoke();
                    break;
                case "toggle":
                    var toggle = Find<Toggle>(words[1]);
                    toggle.isOn = !toggle.isOn;
                    break;
                case "type":
                    Find<InputField>(words[1]).text = rest;
                    break;
                case "call":
                    Call(Find<MonoBehaviour>(words[1], true), words[2], words.Skip(3).ToArray());
                    break;
                case "swipe":
                    LeanTouch.Swipe(new Vector2(words[1] == "left" ? -300f : 300f, 0f));
                    break;
                case "up":
                    LeanTouch.Up();
                    break;
                case "back":
                    Input.Press(KeyCode.Escape);
                    Engine.Step();
                    break;
                case "wait":
                    var end = DateTime.UtcNow;
                    var frames = Math.Max(1, (int) Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameTime));
                    for (var i = 1; i <= frames; i++)
                    {
                        Engine.Step();
                        var due = end.AddSeconds(i * Engine.FrameTime) - DateTime.UtcNow;
                        if (due > TimeSpan.Zero) Thread.Sleep(due);
                    }

                    break;
                case "frames":
                    for (var i = 0; i < int.Parse(words[1]); i++) Engine.Step();
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }

        private static string Clean(string name) => name.Replace("(Clone)", string.Empty);

        private static IEnumerable<GameObject> ActiveObjects()
        {
            var seen = new HashSet<GameObject>();
            foreach (var component in Engine.AllComponents(false))
            {
                if (seen.Add(component.gameObject)) yield return component.gameObject;
            }
        }

        /// <summary>NAME or NAME#k: the k-th active object of that name (or, by type, component) having a T.</summary>
        private static T Find<T>(string reference, bool byType = false) where T : Component
        {
            var parts = reference.Split('#');
            var index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            var found = byType
                ? Engine.AllComponents(false).OfType<T>().Where(c => c.GetType().Name == parts[0])
                : ActiveObjects().Where(o => Clean(o.name) == parts[0]).Select(o => o.GetComponent<T>());
            return found.Skip(index - 1).FirstOrDefault() ??
                   throw new ArgumentException($"no active {typeof(T).Name} {reference}");
        }

        private static void Call(MonoBehaviour target, string methodName, string[] args)
        {
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName &&
                                                                            m.GetParameters().Length == args.Length)
                         ?? throw new ArgumentException($"no public method {methodName} with {args.Length} arguments");
            var values = method.GetParameters().Select((p, i) =>
                Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            Engine.Call(target, method, values);
        }

        private static string PathOf(GameObject go) =>
            go.transform.parent == null ? Clean(go.name) : PathOf(go.transform.parent.gameObject) + "/" + Clean(go.name);

        /// <summary>The active scene, open dialogs, visible texts and pictures, and the buttons to press.</summary>
        public static string Screen()
        {
            var screen = new StringBuilder();
            var objects = ActiveObjects().ToList();
            screen.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            screen.AppendLine("dialogs: " + string.Join(", ",
                objects.Select(o => o.GetComponent<DialogController>()).Where(d => d != null).Select(d => Clean(d.name))));

            string Name(GameObject go)
            {
                var same = objects.Where(o => Clean(o.name) == Clean(go.name)).ToList();
                return same.Count > 1 ? $"{PathOf(go)}#{same.IndexOf(go) + 1}" : PathOf(go);
            }

            foreach (var go in objects)
            {
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled && text.color.a > 0f) screen.AppendLine($"  {Name(go)}: {text.text}");
                var animator = go.GetComponent<Animator>();
                if (animator != null && animator.State != null) screen.AppendLine($"  {Name(go)} <{animator.State}>");
                var image = go.GetComponent<Image>();
                if (image != null && image.sprite != null && !go.CompareTag("Star"))
                    screen.AppendLine($"  {Name(go)} [{image.sprite.name}]");
            }

            var buttons = objects.Where(o => o.GetComponent<Button>() is Button b && b.interactable && b.enabled ||
                                             o.GetComponent<Toggle>() != null);
            screen.AppendLine("buttons: " + string.Join(", ", buttons.Select(o => Name(o).Split('/').Last())));
            return screen.ToString();
        }
    }
}
