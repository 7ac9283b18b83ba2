// Stand-in for Unity's UnityEngine.Tilemaps tile types: tiles fill TileData as Unity's do; no
// tilemap draws them.
using System;

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// Unity's TileFlags also defines LockAll and further flags; this stub has only None, LockColor
    /// and LockTransform.
    /// </summary>
    [Flags]
    public enum TileFlags
    {
        None = 0,
        LockColor = 1,
        LockTransform = 2
    }

    // A class in Unity too, despite the name: the tilemap a tile is asked about.
    public class ITilemap
    {
    }

    public struct TileData
    {
        public Sprite sprite;
        public Color color;
        public Matrix4x4 transform;
        public GameObject gameObject;
        public TileFlags flags;
        public Tile.ColliderType colliderType;
    }

    public class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
        }
    }

    public class Tile : TileBase
    {
        public enum ColliderType
        {
            None,
            Sprite,
            Grid
        }

        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public Matrix4x4 transform { get; set; } = Matrix4x4.identity;

        public GameObject gameObject { get; set; }

        public TileFlags flags { get; set; } = TileFlags.LockColor;

        public ColliderType colliderType { get; set; } = ColliderType.Sprite;

        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = sprite;
            tileData.color = color;
            tileData.transform = transform;
            tileData.gameObject = gameObject;
            tileData.flags = flags;
            tileData.colliderType = colliderType;
        }
    }
}
