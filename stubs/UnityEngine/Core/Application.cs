// Stand-in for UnityEngine.Application, SystemInfo and Debug (Unity engine): the data folder chosen by the host,
// a device id kept in it, and log lines routed through Engine.Log.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static string persistentDataPath => Engine.dataFolder;

        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);

        public static void Quit()
        {
            Engine.Log("Application.Quit");
            Engine.quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Generated once per data folder and kept in a file there.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var path = Path.Combine(Engine.dataFolder, "deviceUniqueIdentifier.txt");
                if (File.Exists(path)) return File.ReadAllText(path).Trim();
                var id = Guid.NewGuid().ToString("N");
                File.WriteAllText(path, id);
                return id;
            }
        }
    }

    public static class Debug
    {
        static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Engine.Log(Text(message));
        public static void LogWarning(object message) => Engine.Log("Warning: " + Text(message));
        public static void LogError(object message) => Engine.Log("Error: " + Text(message));
    }
}
