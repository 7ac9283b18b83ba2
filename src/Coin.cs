/*
 * A coin pickup: it spawns an optional effect prefab where it stands, then completes collection at
 * once and adds CoinValue to the player's coins.
 */
using UnityEngine;

public class Coin : Collectable
{
	public int CoinValue	= 1;
	public GameObject VisualEffect;

	protected override void StartVisualEffect()
	{
		if (VisualEffect)
		{	
			Instantiate(VisualEffect, transform.position, transform.rotation);
		}
		OnVisualEffectCompleted();
	}

	protected override void PerformAction()
	{
		_player.UpdateCoins(CoinValue);
	}
}
