/*
 * A pickup that flies toward the satiation UI and then feeds the player SatitionValue.
 */
using UnityEngine;

public class CollectableToSatiation : CollectableWithAnimation
{
	public int SatitionValue = 1;

	protected override Vector3 CalculateTargetPosition()
	{
		var target = GameManager.Instance.UISatiation.transform;
		// Converts the satiation UI position from screen to world space, applies a fixed offset
		// and sets z to zero.
		Vector3 position = Camera.main.ScreenToWorldPoint(target.position);
		position.x -= 0.25f;
		position.y += 0.37f;
		position.z = 0;
		return position;
	}

	protected override void PerformAction()
	{
		_player.Eat(SatitionValue);
	}
}
