/*
 * An inventory pickup that puts the mask on the player and, when AtMaze is set, records the maze
 * mask as collected.
 */
using UnityEngine;

public class CollectMask : CollectableToInventory
{
	public bool AtMaze;

	protected override void PerformAction()
	{
		base.PerformAction();
		_player.WearMask(true);

		if (AtMaze)
		{
			GameManager.Instance.IsMazeMaskCollected = true;
		}
	}
}
