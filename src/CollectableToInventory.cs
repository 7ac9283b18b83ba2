/*
 * A pickup that flies to the next free inventory slot. It is refused if an item with the same
 * GameObject name is already held; otherwise it adds its name to the player's items.
 */
using UnityEngine;

public class CollectableToInventory : CollectableWithAnimation
{
	protected override Vector3 CalculateTargetPosition()
	{
		var target = Inventory.Instance.UIInventoryImages;
		Vector3 position = Camera.main.ScreenToWorldPoint(target.position);
		// Slots step 0.65 units left for each held item. With 2 items, the target is 0.35 + 1.3 =
		// 1.65 units left of the bar's position.
		position.x -= 0.35f + (0.65f * Inventory.Instance.Count);
		position.z = 0;
		return position;
	}

	protected override bool CanCollect()
	{
		return !Inventory.Instance.Contains(gameObject.name);
	}

	protected override void PerformAction()
	{
		_player.CollectItem(gameObject.name);
	}
}
