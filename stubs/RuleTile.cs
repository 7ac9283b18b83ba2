// Stand-in for the 2D tilemap extras' non-generic UnityEngine.RuleTile, the base of the game's
// RuleTile<T>: only the neighbour type it lets subclasses pin. No rule matching.
using System;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class RuleTile : TileBase
    {
        // The class naming the neighbour rules a tile's rules use.
        public virtual Type m_NeighborType => typeof(Neighbor);

        public class Neighbor
        {
        }
    }
}
