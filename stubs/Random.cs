// Stand-in for Unity's UnityEngine.Random: a xorshift128 generator, seeded as Unity seeds it;
// one seed gives one sequence, and the state can be saved and restored.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        private static State _state;

        // Unseeded, each run starts somewhere else, as in Unity.
        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static State state
        {
            get => _state;
            set => _state = value;
        }

        public static void InitState(int seed)
        {
            _state.s0 = (uint)seed;
            _state.s1 = _state.s0 * 1812433253u + 1u;
            _state.s2 = _state.s1 * 1812433253u + 1u;
            _state.s3 = _state.s2 * 1812433253u + 1u;
        }

        // 0 and 1 both included.
        public static float value => (Next() & 0x7FFFFF) / 8388607f;

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // The max is excluded; if max < min the range is (max, min]; equal ends give min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive));
            }
            return minInclusive > maxExclusive ? minInclusive - (int)(Next() % (uint)(minInclusive - maxExclusive)) : minInclusive;
        }

        private static uint Next()
        {
            var t = _state.s0 ^ (_state.s0 << 11);
            _state.s0 = _state.s1;
            _state.s1 = _state.s2;
            _state.s2 = _state.s3;
            _state.s3 = _state.s3 ^ (_state.s3 >> 19) ^ t ^ (t >> 8);
            return _state.s3;
        }
    }
}
