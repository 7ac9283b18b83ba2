/*
 * A water-filling spot for the Hydria item. PlaceHydria consumes one Hydria from the inventory,
 * shows the empty vessel and sets TimeToFill to FillingTimeInSeconds from now. Update fills the
 * vessel once that time has passed, but only after AllowHydraToFill has been called. Filling swaps
 * the empty object for the filled one and plays a sound.
 */
using UnityEngine;

public class FallFillPoint : MonoBehaviour {
	public CharacterController2D Player;
	public GameObject Hydria;
	public GameObject HydriaFilled;
	public AudioClip PlaceHydriaSFX;
	public AudioClip FillHydriaSFX;
    public int FillingTimeInSeconds = 3;

	public bool CanFillHydria;
	public float TimeToFill;

	void Start () {
		if(!Player) Debug.LogError("You need to set the 'Player' field.");
		if(!Hydria) Debug.LogError("You need to set the 'Hydria' field.");
		if(!HydriaFilled) Debug.LogError("You need to set the 'HydriaFilled' field.");
	}

	public void PlaceHydria(){
		// Nothing is shown or timed unless the inventory use succeeds.
		if(Inventory.Instance.Use("Hydria")){
			Hydria.SetActive(true);
			Player.PlaySound(PlaceHydriaSFX);
			TimeToFill = Time.time + FillingTimeInSeconds;
            GameStateManager.Instance.OnInteraction(gameObject);
		}
	}

	public void AllowHydraToFill(){
		CanFillHydria = true;
	}

    void Update() {
        // The two calls can come in either order: if filling is allowed early, Update waits for
        // the timer; if it is allowed late, the vessel fills on the next frame.
        if (Hydria.activeSelf && CanFillHydria && Time.time > TimeToFill){
            FillHydriaWithWater();
        }
    }

    public void FillHydriaWithWater(){
        // Clearing the flag and hiding the empty vessel stop Update from filling a second time.
        CanFillHydria = false;
        Hydria.SetActive(false);
        HydriaFilled.SetActive(true);
        Player.PlaySound(FillHydriaSFX);
    }

}
