// Stand-in for Unity's sprites and renderers: they record what the game sets (sprite, colour,
// flips, sorting layer, material values); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    // A plain value here, so each renderer (and each Instantiate copy) has its own, as Unity's
    // renderer.material gives.
    public class Material
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out var value) ? value : 0f;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingLayerID { get; set; }

        public Material material { get; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }

        public bool flipY { get; set; }
    }

    public class SpriteMask : Renderer
    {
    }

    public static class SortingLayer
    {
        // The project's layers get ids as they are first named; "Default" is 0.
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int> { ["Default"] = 0 };

        public static int NameToID(string name)
        {
            return _ids.TryGetValue(name, out var id) ? id : _ids[name] = _ids.Count;
        }
    }
}
