// The example host: the part Unity's player would play. It starts the server stand-in, registers
// the scenes (built in code, see Scenes.cs), loads build index 0 and runs the commands read from
// standard input: scene, click, gui, wait, show, pause, resume, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Main drives the whole session. It reads one command per line until end of input or "quit",
    /// so a file piped to standard input can script scene loads, clicks and waits in order.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Returns 2 for any argument that is not a "--data DIR" pair, or when no data folder
        /// exists. Returns 0 once the command loop ends. For example, "--data d" sets data to d,
        /// while a lone "--data" with nothing after it falls to the usage error.
        /// </summary>
        public static int Main(string[] args)
        {
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                // The ++i consumes the folder name so the loop does not treat it as another
                // argument.
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Example [--data DIR]   (commands on standard input)");
                    return 2;
                }
            }
            // Without --data, the folder is searched for upward from the working directory and
            // then from the program's folder.
            data = data ?? FindDefaultData();
            if (data == null || !Directory.Exists(data))
            {
                // When data is null, the message names the searched path instead of a given
                // folder.
                Console.Error.WriteLine("no data folder: " + (data ?? "stubs/GameServer/data not found above " + Directory.GetCurrentDirectory()));
                return 2;
            }

            StandInServer server = StandInServer.Start(data, EngineHost.Print);
            // The address is set in the process environment before the first scene is built, so
            // anything the scenes create can read it from there.
            Environment.SetEnvironmentVariable("STANDIN_SERVER", server.Url);
            EngineHost.Print("[Host] server stand-in at " + server.Url + " answering from " + Path.GetFullPath(data));
            try
            {
                // Listeners are added before scene 0 is built, so broadcasts sent while it builds
                // or during its first frame are already caught.
                ListenToDialogs();
                Scenes.Register();
                // Index 0 is the first scene Scenes.Register adds; one frame is run before the
                // first command is read.
                EngineHost.LoadScene(0);
                EngineHost.Frame();
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    line = line.Trim();
                    // Blank lines and lines starting with # are skipped before the echo, so notes
                    // in a command file do not show in the output.
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    EngineHost.Print("> " + line);
                    // "quit" is echoed, then ends the loop; Run never sees it.
                    if (line == "quit") break;
                    try
                    {
                        Run(line);
                    }
                    catch (Exception e)
                    {
                        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                        // A method called through reflection has its exception wrapped in
                        // TargetInvocationException; unwrapping shows the script's own exception
                        // type and message. The loop then carries on with the next line.
                        EngineHost.Print("ERROR: " + e.GetType().Name + ": " + e.Message);
                    }
                }
                // Reached both on "quit" and at end of input.
                EngineHost.Quit();
            }
            finally
            {
                // The finally stops the server even when scene loading or a frame throws outside
                // the per-command catch.
                server.Stop();
            }
            return 0;
        }

        /// <summary>stubs/GameServer/data in the repo root, looked for above the working directory and the program.</summary>
        static string FindDefaultData()
        {
            // The working directory is tried first, so running from inside the repository finds
            // its data before the program's output folder is searched.
            foreach (string start in new[] {Directory.GetCurrentDirectory(), AppContext.BaseDirectory})
            {
                // Walks up to the file system root, where GetDirectoryName returns null. From
                // /r/example/bin it checks /r/example/bin/stubs/GameServer/data, then
                // /r/example/stubs/GameServer/data, then /r/stubs/GameServer/data.
                for (string dir = Path.GetFullPath(start); dir != null; dir = Path.GetDirectoryName(dir))
                {
                    string candidate = Path.Combine(dir, "stubs", "GameServer", "data");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            // Main then reports the search in its "no data folder" message.
            return null;
        }

        /// <summary>
        /// The dialogs these broadcasts open are not in the project; the host prints the broadcast and
        /// its argument so the result can be seen.
        /// </summary>
        static void ListenToDialogs()
        {
            // The generic type argument names the value each broadcast carries. ALL_SPEED_DIALOG
            // carries none, so it is printed without JSON.
            EventCenter.AddListener<VideoStatusBean>(MyEventType.WATET_DIALOG, bean => PrintBroadcast(MyEventType.WATET_DIALOG, bean));
            EventCenter.AddListener(MyEventType.ALL_SPEED_DIALOG, () => EngineHost.Print("[Host] broadcast " + MyEventType.ALL_SPEED_DIALOG));
            EventCenter.AddListener<RewardBean>(MyEventType.REWARD_DIALOG, bean => PrintBroadcast(MyEventType.REWARD_DIALOG, bean));
            EventCenter.AddListener<WithDrawDialogBean>(MyEventType.WITHDRAW_DIALOG, bean => PrintBroadcast(MyEventType.WITHDRAW_DIALOG, bean));
        }

        static void PrintBroadcast(MyEventType type, object arg)
        {
            // LitJson writes non-ASCII characters as \uXXXX; they are turned back for reading.
            string json = Regex.Replace(JsonMapper.ToJson(arg), @"\\u([0-9A-Fa-f]{4})",
                m =>
                {
                    int code = int.Parse(m.Groups[1].Value, NumberStyles.HexNumber);
                    return code < 0x80 ? m.Value : ((char) code).ToString();
                });
            EngineHost.Print("[Host] broadcast " + type + " " + json);
        }

        static void Run(string line)
        {
            // A split count of 2 keeps the spaces inside the rest. "click CarControl#2 Pick 5"
            // gives "click" and "CarControl#2 Pick 5".
            string[] words = line.Split(new[] {' '}, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "scene":
                    EngineHost.LoadScene(rest);
                    // One frame runs after the load, so the new scene's start-up happens before
                    // the next command.
                    EngineHost.Frame();
                    break;
                case "click":
                    Click(rest);
                    break;
                case "gui":
                    // PressGui returns false when no GUI button with that label was drawn.
                    if (!EngineHost.PressGui(rest)) EngineHost.Print("[Host] no GUI button \"" + rest + "\" drawn");
                    break;
                case "wait":
                    // Seconds are parsed with the invariant culture, so "0.5" works under any
                    // locale. A bad number throws, and Main reports it.
                    EngineHost.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    break;
                default:
                    EngineHost.Print("[Host] unknown command: " + words[0] + " (scene, click, gui, wait, show, pause, resume, quit)");
                    break;
            }
        }

        /// <summary>click TYPE[#N] METHOD [ARG]: calls METHOD on the N-th active component of TYPE, as a button does.</summary>
        static void Click(string rest)
        {
            // At most three parts, so ARG keeps any spaces it contains; RemoveEmptyEntries drops
            // repeated spaces between the first words.
            string[] words = rest.Split(new[] {' '}, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
            {
                EngineHost.Print("[Host] usage: click TYPE[#N] METHOD [ARG]");
                return;
            }
            string typeName = words[0];
            int n = 1;
            int hash = typeName.IndexOf('#');
            if (hash >= 0)
            {
                // N is 1-based: "CarControl#3" picks the third match. Anything but a number after
                // # throws, and Main reports it.
                n = int.Parse(typeName.Substring(hash + 1), CultureInfo.InvariantCulture);
                typeName = typeName.Substring(0, hash);
            }
            // Any namespace prefix is dropped: "Game.CarControl" becomes "CarControl". With no
            // dot, LastIndexOf gives -1 and the whole name stays.
            typeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
            string methodName = words[1];
            string arg = words.Length > 2 ? words[2] : null;

            // Active matches come first, so #N counts among active objects whenever at least one
            // is active.
            List<Component> found = EngineHost.FindActive(typeName);
            if (found.Count == 0)
            {
                // A button can call a script on an inactive object (a closed dialog's open method).
                found = EngineHost.FindActive(typeName, true);
            }
            // Also rejects N of 0 or below.
            if (n < 1 || n > found.Count)
            {
                EngineHost.Print("[Host] no " + typeName + "#" + n + " in the scene (" + found.Count + " found)");
                return;
            }
            Component target = found[n - 1];
            int argCount = arg == null ? 0 : 1;
            MethodInfo method = null;
            // Searches the component's own type, then each base type, declared members only per
            // level. This finds private methods of base classes too, and the nearest declaration
            // wins. Methods are matched by name and parameter count only.
            for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argCount);
            }
            if (method == null)
            {
                EngineHost.Print("[Host] " + typeName + " has no method " + methodName + " taking " + argCount + " argument(s)");
                return;
            }
            object[] values = null;
            if (argCount == 1)
            {
                Type p = method.GetParameters()[0].ParameterType;
                // A string parameter gets ARG unchanged. Any other type is converted with the
                // invariant culture, so "3" for an int parameter becomes 3; a value Convert cannot
                // handle throws to Main.
                values = new[] {p == typeof(string) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture)};
            }
            // values stays null for a method with no parameters.
            method.Invoke(target, values);
        }

        /// <summary>The scene: active objects, their scripts, Texts, Images' sprite and fill, RawImage textures and moved positions.</summary>
        static void Show()
        {
            EngineHost.Print("[Host] scene at t=" + EngineHost.Time.ToString("F2", CultureInfo.InvariantCulture) + "s");
            foreach (GameObject go in EngineHost.Objects)
            {
                // activeInHierarchy also skips every child of an inactive parent.
                if (!go.activeInHierarchy) continue;
                int depth = 0;
                // Depth counts parents. Car3 under Parking under Canvas has depth 2, so its line
                // starts with 2 + 4 spaces.
                for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
                var sb = new StringBuilder("  " + new string(' ', 2 * depth) + go.name);
                // Only one MonoBehaviour per object is named.
                MonoBehaviour script = go.GetComponent<MonoBehaviour>();
                if (script != null) sb.Append(" [" + script.GetType().Name + "]");
                Text text = go.GetComponent<Text>();
                if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"" + text.text + "\"");
                Image image = go.GetComponent<Image>();
                if (image != null)
                {
                    if (image.sprite != null) sb.Append(" sprite=" + image.sprite.name);
                    // Fill is printed only below 1, so full images show no fill.
                    if (image.fillAmount < 1) sb.Append(" fill=" + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
                }
                RawImage raw = go.GetComponent<RawImage>();
                if (raw != null) sb.Append(" texture=" + (raw.texture == null ? "none" : raw.texture.name));
                Vector3 pos = go.transform.localPosition;
                // Position is printed only when it is off the origin.
                if (pos.x != 0 || pos.y != 0 || pos.z != 0) sb.Append(" pos=" + pos);
                EngineHost.Print(sb.ToString());
            }
        }
    }
}
