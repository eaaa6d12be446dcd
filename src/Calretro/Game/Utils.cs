/*
 * Returns random numbers in a range, seeding Unity's generator from the clock once, on first use.
 */
using UnityEngine;
using System;
namespace Calretro.Game
{
    public class Utils
    {
        private static bool firstRandomSeed = false;

        public static float RandomRange(float from, float to)
        {
            return GetRandomRange(from, to);
        }

        public static int RandomRange(int from, int to)
        {
            // The result is rounded, so both ends can come out: (1, 3) yields 1, 2 or 3.
            return Mathf.RoundToInt(GetRandomRange(from, to));
        }

        private static void FirstSeed()
        {
            if (!Utils.firstRandomSeed)
            {
                firstRandomSeed = true;
                UnityEngine.Random.seed = (int)(DateTime.Now.Ticks) + ((int)(UnityEngine.Random.value * 100));
            }
        }

        private static float GetRandomRange(float from, float to)
        {
            Utils.FirstSeed();
            // The *2 and *0.5 cancel out, so the result is from plus |to-from| times Random.value.
            // For example, (2, 5) gives 2 to 5.
            float diff = Mathf.Abs(to - from) * 2;
            float rnd = (diff * UnityEngine.Random.value);
            return from + (rnd * .5f);
        }
    }
}
