/*
 * Fires the WindBlow trigger on the child Animators one at a time, in round robin, every
 * IntervalBetweenBlows seconds. With three torches, for example, it fires torches 0, 1, 2 and 0 at
 * 0, 5, 10 and 15 seconds.
 */
using System.Collections;
using UnityEngine;

public class WindOnTorches : MonoBehaviour
{
    public float IntervalBetweenBlows = 5;

    Animator[] _torches;
    int _torchIndex = 0;

    IEnumerator Start()
    {
        _torches = GetComponentsInChildren<Animator>();

        while (this.enabled)
        { 
            _torches[_torchIndex++].SetTrigger("WindBlow");

            if (_torchIndex >= _torches.Length)
            {
                _torchIndex = 0;
            }

            yield return new WaitForSeconds(IntervalBetweenBlows);
        }
    }
}
