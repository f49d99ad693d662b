// Stand-in for UnityEngine.Random: one global seedable generator (engine stand-in run headless by host/).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        /// <summary>Reseeds the one generator every draw comes from.</summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>[0, 1], both ends included.</summary>
        public static float value => rng.Next(16777217) / 16777216f;

        /// <summary>min inclusive, max exclusive; min when they are equal.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            long span = (long)maxExclusive - minInclusive;
            long off = (long)(rng.NextDouble() * Math.Abs(span));
            return (int)(minInclusive + (span > 0 ? off : -off));
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * Math.PI * 2.0, r = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
    }
}
