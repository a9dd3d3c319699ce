// Stand-in for the Unity engine: Debug (Log, LogError, unityLogger) writing through EngineHost.Print
// ("message", "ERROR: message", "tag: message"), and nothing while unityLogger.logEnabled is false.
namespace UnityEngine
{
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            unityLogger.Log(message);
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled) EngineHost.Print("ERROR: " + Logger.Text(message));
        }
    }

    public interface ILogger
    {
        /// <summary>
        /// This interface has only these members; Unity's ILogger also has filterLogType,
        /// logHandler and more.
        /// </summary>
        bool logEnabled { get; set; }
        void Log(object message);
        void Log(string tag, object message);
        void LogError(string tag, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(object message)
        {
            if (logEnabled) EngineHost.Print(Text(message));
        }

        public void Log(string tag, object message)
        {
            if (logEnabled) EngineHost.Print(tag + ": " + Text(message));
        }

        public void LogError(string tag, object message)
        {
            if (logEnabled) EngineHost.Print("ERROR: " + tag + ": " + Text(message));
        }

        internal static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
