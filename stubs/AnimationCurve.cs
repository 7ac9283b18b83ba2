// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: keys with tangents, evaluated as
// Unity does (cubic Hermite between keys, the end values outside them).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent = 0f, float outTangent = 0f)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = (Keyframe[])keys.Clone();
        }

        // A copy, as in Unity.
        public Keyframe[] keys => (Keyframe[])_keys.Clone();

        public int length => _keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            var tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Unlike Unity's EaseInOut, equal start and end times still give two keys here, so any
            // time after timeStart evaluates to valueEnd rather than valueStart.
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            for (var i = 1; i < _keys.Length; i++)
            {
                if (time < _keys[i].time)
                {
                    Keyframe k0 = _keys[i - 1], k1 = _keys[i];
                    var dt = k1.time - k0.time;
                    var s = (time - k0.time) / dt;
                    float s2 = s * s, s3 = s2 * s;
                    return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
                        + (3f * s2 - 2f * s3) * k1.value + (s3 - s2) * dt * k1.inTangent;
                }
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
