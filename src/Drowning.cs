/*
 * A player-collision zone that inflicts a drowning injury. When a Splash prefab is set, it spawns
 * the splash under the player and first reparents the player to this zone.
 */
using UnityEngine;

public class Drowning : PlayerCollision
{
    public GameObject Splash;

    protected override void DoSomething(GameObject other)
    {
        if(Splash)
        {
            Instantiate(Splash, other.transform);
            // The player then moves along with this zone's transform.
            other.transform.SetParent(gameObject.transform);
        }
        var player = other.gameObject.GetComponent<CharacterController2D>();
        player.Injury(InjuryType.DROWN);
    }
}
