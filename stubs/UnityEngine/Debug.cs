// Stand-in for UnityEngine.Debug (Unity engine, not available here): Log prints its line to EngineHost.Output.
namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) => EngineHost.Print(message == null ? "Null" : message.ToString());
    }
}
