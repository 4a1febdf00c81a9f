using System;
using Random = UnityEngine.Random;

namespace Sandbox
{
    /// <summary>
    /// Normally distributed random integers, used for traits that cluster around the middle of
    /// their range. Draws come from UnityEngine.Random, so the object keeps no state of its own.
    /// </summary>
    [System.Serializable]
    public class RandomND
    {
        /// <summary>
        /// An integer in [min, max): the mean is the middle of the range and three standard
        /// deviations reach its ends; draws outside the range are clamped to it.
        /// </summary>
        public int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            // Box-Muller transform of two uniform draws.
            double u1 = 1.0 - Random.Range(0f, 0.999999f);
            double u2 = Random.Range(0f, 1f);
            double z = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
            double mean = (min + max) / 2.0;
            double sigma = (max - min) / 6.0;
            int v = (int)Math.Floor(mean + z * sigma);
            return Math.Max(min, Math.Min(max - 1, v));
        }
    }
}
