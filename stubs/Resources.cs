// Stand-in for Unity's UnityEngine.Resources: LoadAll returns the assets the host registered under
// that path (Host.RegisterResources).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> Assets = new Dictionary<string, List<Object>>();

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Assets.TryGetValue(path, out var assets) ? assets.OfType<T>().ToArray() : new T[0];
        }
    }
}
