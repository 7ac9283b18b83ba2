using UnityEngine;

/// <summary>
/// A spike hazard that gives the colliding player a spike injury.
/// </summary>
public class SpikeCollision : PlayerCollision
{
    protected override void DoSomething(GameObject other)
    {
        other.gameObject.GetComponent<CharacterController2D>().Injury(InjuryType.SPIKE);
    }
}
