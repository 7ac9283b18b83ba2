/*
 * An inventory pickup that asks the infected-NPC manager to update its yellow circles and, when
 * AtHouse is set, records the house thermometer as collected.
 */
using UnityEngine;

public class CollectThermometer : CollectableToInventory
{
	public bool AtHouse;

	protected override void PerformAction()
	{
		base.PerformAction();
		CharacterInfectingBehavior.InfectedNpcManager.Instance.UpdateAllYellowCircles();
		if (AtHouse)
		{
			GameManager.Instance.IsHouseThermometerCollected = true;
		}
	}
}
