// Stand-in for UnityEngine.Resources (Unity engine, not available here): serves the assets the start registered by path.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            foreach (KeyValuePair<string, Object> r in EngineHost.resources)
                if (r.Key == path && r.Value is T t) return t;
            return null;
        }

        // Everything registered under "path/" (at any depth) of that type, in registration order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            var list = new List<T>();
            foreach (KeyValuePair<string, Object> r in EngineHost.resources)
                if ((path.Length == 0 || r.Key.StartsWith(prefix)) && r.Value is T t) list.Add(t);
            return list.ToArray();
        }
    }
}
