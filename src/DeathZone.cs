/*
 * A player-collision zone that inflicts a fall injury on the player.
 */
using UnityEngine;

public class DeathZone : PlayerCollision
{
    protected override void DoSomething(GameObject other)
    {
        var player = other.gameObject.GetComponent<CharacterController2D>();
        player.Injury(InjuryType.FALL);
    }
}
