/*
 * An inventory pickup whose collection spawns an optional effect and starts the player's victory
 * with secondsToContinue. It then hands off to the inherited animation, which flies the rose to
 * the inventory.
 */
using UnityEngine;

public class CollectRose : CollectableToInventory
{
	public float secondsToContinue = 3f;
	public GameObject VisualEffect;

	protected override void StartVisualEffect()
	{
		if (VisualEffect)
		{
			Instantiate(VisualEffect, transform.position, transform.rotation);
		}
		_player.Victory(true, secondsToContinue);
		base.StartVisualEffect();
	}
}
