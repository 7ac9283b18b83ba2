/*
 * Overrides DoSomething so the other object's CharacterController2D takes a fire injury.
 */
using UnityEngine;

public class FireCollision : PlayerCollision {
    protected override void DoSomething(GameObject other) {
        other.gameObject.GetComponent<CharacterController2D>().Injury(InjuryType.FIRE);
    }
}
