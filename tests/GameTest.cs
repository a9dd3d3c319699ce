using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One engine, one frame loop: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine with the example's scenes, the server stand-in on a loopback
/// port answering from a copy of the default data (a test writes the answers it needs), and every
/// line the engine, the stand-ins and the server print, kept in order.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly List<string> lines = new List<string>();
    protected readonly string Data;
    private readonly StandInServer server;

    protected GameTest()
    {
        EngineHost.Reset();
        ResetStatics();
        Environment.SetEnvironmentVariable("STANDIN_NOFILL", null);
        Data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        CopyDir(DefaultData(), Data);
        EngineHost.Printed += Keep;
        server = StandInServer.Start(Data, Keep);
        Environment.SetEnvironmentVariable("STANDIN_SERVER", server.Url);
        Example.Scenes.Register();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.Printed -= Keep;
        server.Stop();
        Environment.SetEnvironmentVariable("STANDIN_NOFILL", null);
        Directory.Delete(Data, true);
    }

    private void Keep(string line)
    {
        lock (lines) lines.Add(line);
    }

    /// <summary>Every line printed so far.</summary>
    protected List<string> Lines
    {
        get { lock (lines) return lines.ToList(); }
    }

    protected bool Printed(string fragment)
    {
        return Lines.Any(l => l.Contains(fragment));
    }

    /// <summary>The server's request lines for a path (method, host, path, query, body).</summary>
    protected List<string> Requests(string path)
    {
        return Lines.Where(l => l.StartsWith("[Server] ") && l.Contains(" /" + path + " ")).ToList();
    }

    protected void ClearLines()
    {
        lock (lines) lines.Clear();
    }

    /// <summary>Writes the server's answer for a path: data in the game server's envelope.</summary>
    protected void Answer(string path, string dataJson, int status = 200, string msg = "ok")
    {
        AnswerRaw(path, "{\"status\":" + status + ",\"msg\":\"" + msg + "\",\"result\":{\"data\":" + dataJson + "}}");
    }

    protected void AnswerRaw(string path, string body)
    {
        string file = Path.Combine(Data, path + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, body);
    }

    protected static void NoFill(params string[] codeIds)
    {
        Environment.SetEnvironmentVariable("STANDIN_NOFILL", string.Join(",", codeIds));
    }

    /// <summary>Loads a scene and runs it until its first requests are answered.</summary>
    protected void Load(string scene, float seconds = 0.2f)
    {
        EngineHost.LoadScene(scene);
        EngineHost.Wait(seconds);
    }

    protected static void Wait(float seconds = 0.2f)
    {
        EngineHost.Wait(seconds);
    }

    /// <summary>The n-th (from 1) active component of type T.</summary>
    protected static T Find<T>(int n = 1) where T : Component
    {
        return (T)EngineHost.FindActive(typeof(T).Name)[n - 1];
    }

    /// <summary>Calls a component's method by name, as a button's click does, then runs the frames it starts.</summary>
    protected static void Click(Component target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Invoke(target, args);
        Wait();
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .GetValue(target);
    }

    protected static string TextOf(object target, string field)
    {
        return Field<Text>(target, field).text;
    }

    /// <summary>
    /// The program's statics live as long as the process: singletons get a fresh instance's state,
    /// static collections (caches, listeners, queues) are emptied.
    /// </summary>
    private static void ResetStatics()
    {
        foreach (Type t in typeof(AdManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = f.GetValue(null);
                if (value == null || f.IsLiteral) continue;
                if (value is IDictionary d) d.Clear();
                else if (value.GetType().GetMethod("Clear", Type.EmptyTypes) is MethodInfo clear && value is IEnumerable) clear.Invoke(value, null);
                else if (f.FieldType == t && !typeof(UnityEngine.Object).IsAssignableFrom(t))
                {
                    object fresh = Activator.CreateInstance(t, true);
                    foreach (FieldInfo i in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        i.SetValue(value, i.GetValue(fresh));
                }
            }
        }
    }

    private static string DefaultData()
    {
        for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
        {
            string candidate = Path.Combine(dir, "stubs", "GameServer", "data");
            if (Directory.Exists(candidate)) return candidate;
        }
        throw new DirectoryNotFoundException("stubs/GameServer/data");
    }

    private static void CopyDir(string from, string to)
    {
        foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(from, to));
    }
}
