/*
 * When Splash is set, spawns it on the player and parents the player to the lava; the lava injury
 * is inflicted either way.
 */
using UnityEngine;

public class LavaCollision : PlayerCollision
{
    public GameObject Splash;
    protected override void DoSomething(GameObject other)
    {
        if (Splash)
        {
            Instantiate(Splash, other.transform);
            other.transform.SetParent(gameObject.transform);
        }

        other.gameObject.GetComponent<CharacterController2D>().Injury(InjuryType.LAVA);
    }
}
