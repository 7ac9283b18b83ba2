/// <summary>
/// An inventory pickup that also records the oracle map as collected in GameManager when AtOracle
/// is set.
/// </summary>
public class CollectMap : CollectableToInventory
{
	public bool AtOracle;

	protected override void PerformAction()
	{
		base.PerformAction();

		if (AtOracle)
		{
			GameManager.Instance.IsOracleMapCollected = true;
		}
	}
}
