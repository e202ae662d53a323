// Stand-in for UnityEngine.Application and Screen (Unity engine, not available here): quit and open-URL print and end the run; a fixed 1920x1080 screen.
using System;

namespace UnityEngine
{
    public class Application
    {
        public static string persistentDataPath => AppContext.BaseDirectory;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => EngineHost.scenes.ContainsKey(levelIndex);
        public static void CaptureScreenshot(string filename) { }
        public static void OpenURL(string url) => EngineHost.Print("open url: " + url);

        public static void Quit()
        {
            EngineHost.Print("quit");
            EngineHost.QuitRequested = true;
        }
    }

    public class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
