using System;
using UnityEngine;

namespace UnityEngine.Tilemaps
{
	/// <summary>
	/// An example of a custom Tile class.
	/// RandomTile will select a random Sprite to place on the Tile from a given list of Sprites.
	/// </summary>
	[Serializable]
	public class RandomTile : Tile
	{

		/// <summary>
		/// Array of Sprites to use as the Random Tile Sprites
		/// </summary>
		[SerializeField]
		public Sprite[] m_Sprites;

		/// <summary>
		/// Retrieves tile rendering data for the RandomTile.
		/// </summary>
		/// <param name="position">Position of the Tile on the Tilemap.</param>
		/// <param name="tilemap">The Tilemap the tile is present on.</param>
		/// <param name="tileData">Data to render the tile.</param>
		public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
		{
			// The base fills colour, flags and transform from the Tile fields; only the sprite is
			// replaced below.
			base.GetTileData(position, tilemap, ref tileData);

			// Select random Sprite from the array and assign it as the Tile.
			if (m_Sprites != null && m_Sprites.Length > 0)
			{
				// Mixing x and y into a seed gives the same sprite for a cell on every redraw.
				long hash = position.x;
				hash = hash + 2882343476 + (hash << 15);
				hash = (hash + 159903659) ^ (hash >> 11);
				hash ^= position.y;
				hash = (hash + 1185682173) + (hash << 7);
				hash = (hash + 3197579439) ^ (hash << 11);
				// The global random state is saved and restored so reseeding here does not disturb
				// other code's random sequence.
				UnityEngine.Random.State oldState = UnityEngine.Random.state;
				UnityEngine.Random.InitState((int)hash);
				tileData.sprite = m_Sprites[(int)(m_Sprites.Length * UnityEngine.Random.value)];
				UnityEngine.Random.state = oldState;
			}
		}
	}
}
