/*
 * A pickup that flies toward the virus UI element and then heals the player by HealingValue.
 */
using UnityEngine;

public class CollectableToHeal : CollectableWithAnimation
{
	public float HealingValue = 1;

	protected override Vector3 CalculateTargetPosition()
	{
		var target = GameManager.Instance.UIVirus.transform;
		// Treats the UI element's position as screen coordinates, converts it to world space,
		// applies a fixed offset and sets z to zero.
		Vector3 position = Camera.main.ScreenToWorldPoint(target.position);
		position.x += 0.36f;
		position.y += -0.28f;
		position.z = 0;
		return position;
	}

	protected override void PerformAction()
	{
		_player.Heal(HealingValue);
	}
}
