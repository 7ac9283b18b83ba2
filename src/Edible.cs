/*
 * A pickup with no animation that completes at once and adds SatitionValue through the player's
 * Eat.
 */
using UnityEngine;

public class Edible : Collectable
{
	public int SatitionValue		= 1;

	protected override void PerformAction()
	{
		_player.Eat(SatitionValue);
	}
}
