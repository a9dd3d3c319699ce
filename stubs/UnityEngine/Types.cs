// Stand-in for the Unity engine: plain values and services. Vector3, Rect, Sprite, Texture/Texture2D,
// AudioClip and AudioSource (logs what is played), Application (identifier, LoadLevel), SystemInfo
// (this machine), Screen (a fixed 1080x1920 portrait phone), PlayerPrefs (in memory), GUI.Button
// (pressed by label through EngineHost.PressGui).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            EngineHost.Print("[Audio] " + name + " PlayOneShot " + (clip == null ? "Null" : clip.name));
        }
    }

    public static class Application
    {
        /// <summary>The engine's default bundle identifier (the project sets none here).</summary>
        public static string identifier => "com.Company.ProductName";

        /// <summary>False while the host has the application paused.</summary>
        public static bool isFocused => !EngineHost.paused;

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name);
        }
    }

    public static class SystemInfo
    {
        /// <summary>The machine's model where the system tells it, else the engine's "n/a".</summary>
        public static string deviceModel
        {
            get
            {
                const string product = "/sys/class/dmi/id/product_name";
                return File.Exists(product) ? File.ReadAllText(product).Trim() : "n/a";
            }
        }

        public static string deviceName => Environment.MachineName;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public static class GUI
    {
        /// <summary>True in the frame the host presses the button with this label.</summary>
        public static bool Button(Rect position, string text)
        {
            return EngineHost.GuiButton(text);
        }
    }
}
