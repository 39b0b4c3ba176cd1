/*
 * Random helpers. Unseeded draws wrap UnityEngine.Random. The seeded overloads build a fresh
 * System.Random from the seed on each call, so equal seeds always give equal results.
 */
using System;
using UnityEngine;

namespace Code.Gameplay.Common.Random
{
    public class UnityRandomService : IRandomService
    {
        public float Range(float inclusiveMin, float inclusiveMax)
        {
            return UnityEngine.Random.Range(inclusiveMin, inclusiveMax);
        }

        /// <summary>
        /// The integer overload excludes the maximum: Range(1, 5) yields 1, 2, 3 or 4.
        /// </summary>
        public int Range(int inclusiveMin, int exclusiveMax)
        {
            return UnityEngine.Random.Range(inclusiveMin, exclusiveMax);
        }

        public float Next()
        {
            return Range(0f, 1f);
        }

        /// <summary>
        /// The value acts as a probability between 0 and 1: Chance(0.25f) is true about a quarter
        /// of the time.
        /// </summary>
        public bool Chance(float value)
        {
            return Next() < value;
        }

        public float Range(float inclusiveMin, float inclusiveMax, int seed)
        {
            var random = new System.Random(seed);
            // Maps NextDouble's result, which is at least 0 and below 1, onto the range, so the
            // result runs from min up to but not including max.
            return (float)(inclusiveMin + random.NextDouble() * (inclusiveMax - inclusiveMin));
        }

        public int GetInitSeed()
        {
            return Range(0, 1000000);
        }

        /// <summary>
        /// The next seed is previous × 1664525 + 1013904223; from 1 this gives 1015568748. Integer
        /// overflow wraps in C#'s default unchecked context, so large seeds turn negative instead
        /// of throwing.
        /// </summary>
        public int GetNextSeed(int previousSeed)
        {
            // Простой LCG (Linear Congruential Generator)
            return previousSeed * 1664525 + 1013904223;
        }

        public int Range(int inclusiveMin, int exclusiveMax, int seed)
        {
            var random = new System.Random(seed);
            return random.Next(inclusiveMin, exclusiveMax);
        }
    }
}
