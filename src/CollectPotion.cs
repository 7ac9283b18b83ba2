/*
 * An inventory pickup that also heals the player after the item has been added.
 */
using UnityEngine;

public class CollectPotion : CollectableToInventory
{
	protected override void PerformAction()
	{
		base.PerformAction();
		_player.Heal();
	}
}
