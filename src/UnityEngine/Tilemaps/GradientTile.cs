using System;
using UnityEngine;

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// A GradientTile can generate a full map with a vertical gradient using a single background graphic
    /// You can add items on top of the map using other GradientTiles.
    /// </summary>
    [Serializable]
    public class GradientTile : TileBase
    {
        /// <summary>
        /// The single Sprite asset used to generate the background graphic.
        /// </summary>
        public Sprite m_Sprite;
        
        /// <summary>
        /// The y position at and above which the top color is used.
        /// </summary>
        [SerializeField]
        private int m_MaximumY = 10;

        /// <summary>
        /// The color at the top of the map. The colour below that point will be a mix between the top and the bottom color.
        /// </summary>
        [SerializeField]
        private Color m_TopColor = new Color(0.3843137f, 0.1921569f, 0.7490196f, 1f);

        /// <summary>
        /// The y position at and below which the bottom color is used.
        /// </summary>
        [SerializeField]
        private int m_MinimumY = -10;

        /// <summary>
        /// The color at the bottom of the map. The colour above that point will be a mix between the top and the bottom color.
        /// </summary>
        [SerializeField]
        private Color m_BottomColor = new Color(0.31764707f, 0.75686276f, 0.9490196f, 1f);

        /// <summary>
        /// Retrieves tile rendering data for the GradientTile.
        /// </summary>
        /// <param name="position">Position of the Tile on the Tilemap.</param>
        /// <param name="tilemap">The Tilemap the tile is present on.</param>
        /// <param name="tileData">Data to render the tile.</param>
        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            tileData.sprite = m_Sprite;
            tileData.color = CalculateColor(position);
            tileData.transform = Matrix4x4.identity;
            tileData.gameObject = null;
            // Locking colour and transform keeps tilemap-level colour or transform changes from
            // overriding the gradient computed here.
            tileData.flags = TileFlags.LockTransform | TileFlags.LockColor;
            // No collider, so these tiles act only as background.
            tileData.colliderType = Tile.ColliderType.None;
        }

        private Color CalculateColor(Vector3Int position)
        {
            // Checked before the bottom limit, so if the limits meet or cross, the top colour
            // wins.
            if (position.y >= m_MaximumY)
            {
                return m_TopColor;
            }
            
            if (position.y <= m_MinimumY)
            {
                return m_BottomColor;
            }

            // With the defaults of -10 and 10, y = 0 gives 0.5 (halfway) and y = 5 gives 0.75.
            var fillPercentage = Mathf.InverseLerp(m_MinimumY, m_MaximumY, position.y);

            
            var r = Mathf.Lerp(m_BottomColor.r, m_TopColor.r, fillPercentage);
            var g = Mathf.Lerp(m_BottomColor.g, m_TopColor.g, fillPercentage);
            var b = Mathf.Lerp(m_BottomColor.b, m_TopColor.b, fillPercentage);

            // Alpha is 1 between the limits; the alphas of the two colours apply only at or past
            // them.
            return new Color(r, g, b);
        }
    }
}
