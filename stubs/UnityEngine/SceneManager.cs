// Stand-in for UnityEngine.SceneManagement.SceneManager and AsyncOperation (Unity engine, not available here): loads the scenes the start registered by build index.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float prog;
        internal int sceneIndex, frameQueued;

        public bool isDone => done;
        public float progress => prog;
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        // The scene is put in place at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!EngineHost.scenes.ContainsKey(sceneBuildIndex))
            {
                EngineHost.Print("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex, frameQueued = Time.frames };
            EngineHost.pendingLoads.Add(op);
            return op;
        }
    }
}
