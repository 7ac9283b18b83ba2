/*
 * An animation curve paired with a scale factor that Unity can serialize; the curve defaults to a
 * straight line from (0,0) to (1,1).
 */
using System;
using UnityEngine;

[Serializable]
public class ScaledCurve
{
    public float scale = 1;
    public AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);
}
