// Stand-in for UnityEngine.LayerMask (Unity engine): the project's fixed layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // The layer names this project uses (Tags and Layers settings).
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Ground", 8 }, { "Hitable Object", 9 }, { "Hitable Champion", 10 }, { "Attack", 11 },
        };

        public static int NameToLayer(string layerName) =>
            layerName != null && layers.TryGetValue(layerName, out var layer) ? layer : -1;
    }
}
