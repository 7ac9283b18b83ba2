/*
 * A pickup that flies toward the health UI and then restores health by passing the negated
 * HealingValue to Damage.
 */
using UnityEngine;

public class CollectableToHealth : CollectableWithAnimation
{
	public float HealingValue = 1;

	protected override Vector3 CalculateTargetPosition()
	{
		var target = GameManager.Instance.UIHealth.transform;
		// Converts the health UI position from screen to world space, applies a fixed offset and
		// sets z to zero so it lies on the sprite plane.
		Vector3 position = Camera.main.ScreenToWorldPoint(target.position);
		position.x += 0.25f;
		position.y += 0.37f;
		position.z = 0;
		return position;
	}

	protected override void PerformAction()
	{
		_player.Damage(-HealingValue);
	}
}
