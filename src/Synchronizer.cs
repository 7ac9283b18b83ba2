/*
 * Turns incoming times into a shared cap that moves forward only in steps of
 * MaximumSecondsToAdjust.
 */
using UnityEngine;

public class Synchronizer : MonoBehaviour
{
    public float MaximumSecondsToAdjust = 1f;
    private float _timeCap;

    public float Adjust(float baseTime)
    {
        // A time at or below the cap returns the same cap. With a step of 1, calls with 3, 3.5 and
        // 4.2 return 4, 4 and 5.2.
        if (baseTime > _timeCap)
        {
            _timeCap = baseTime + this.MaximumSecondsToAdjust;
        }

        return _timeCap;
    }
}
