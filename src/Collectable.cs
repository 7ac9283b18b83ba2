/*
 * The base class for pickups. When the player touches it, it checks CanMove, CanCollect and the
 * price, marks itself Taken, plays its sound and starts the visual effect. OnVisualEffectCompleted
 * then applies PerformAction, reports analytics, destroys the object and notifies
 * GameStateManager.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
	public const string CoinPriceUnit = "Coin";

	/// <summary>
	/// Taken blocks a second collection by another touch while an effect is still running.
	/// </summary>
	public bool Taken;

	public int Price;
	public string PriceUnit        = CoinPriceUnit;


	public bool IsTraceable		= true;

	public AudioClip SFX;

	protected CharacterController2D _player;
	protected Renderer[] _renderers;
	
	protected void Start()
    {
		_renderers = GetComponentsInChildren<Renderer>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(!Taken && other.CompareTag("Player")) 
		{
			_player = other.gameObject.GetComponent<CharacterController2D>();
			// The && order means PriceCheck, which spends coins or an item, runs only after
			// movement and CanCollect have passed.
			if(_player.CanMove && CanCollect() && PriceCheck()) 
			{
				Taken = true;
				PlaySFX();
				StartVisualEffect();
			}
		}
	}

	void PlaySFX()
	{
		_player.PlaySound(SFX);
	}

	bool PriceCheck()
	{
		// A price of zero is free. A coin price is paid only if the player has enough coins; any
		// other unit is paid by using that inventory item.
		if (Price == 0)
		{
			return true;
		}
		if (PriceUnit == CoinPriceUnit)
		{
			if (_player.coins < Price)
			{
				return false;
			}
			_player.UpdateCoins(-Price);
			return true;
		}
		else
		{
			return Inventory.Instance.Use(PriceUnit);
		}
	}

	/**
	 * Can be overriden to condition the effects of the collectable
	 */
	protected virtual bool CanCollect()
    {
		return true;
    }

	/**
	 * Can be overriden to add visual effects to the object being collected
	 */
	protected virtual void StartVisualEffect()
    {
		OnVisualEffectCompleted();
	}

	public void OnVisualEffectCompleted()
	{
		PerformAction();
		if(Analytics.Instance != null && IsTraceable) 
		{
			Analytics.Instance.OnItemCollected(gameObject.name);
		}		
		// Destroy only takes effect at the end of the frame, so gameObject is still usable in the
		// notification below.
		Destroy(gameObject);
		if(GameStateManager.Instance != null)
		{
			GameStateManager.Instance.OnInteraction(gameObject);
		}
	}

	protected virtual void PerformAction()
    {
	}

	public void ComeForward()
    {
        foreach (Renderer renderer in _renderers)
        {
			renderer.sortingLayerID = SortingLayer.NameToID("Animation");
        }
    }
}
