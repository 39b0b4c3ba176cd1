/*
 * Static time accessors; GetDeltaTime returns Unity's fixed physics step, not the per-frame delta.
 */
using UnityEngine;

namespace Game.Extensions
{
    public static class ExtensionTime
    {
        public static float GetDeltaTime()
        {
            return Time.fixedDeltaTime;
        }

        public static float GetTime()
        {
            return Time.time;
        }
    }
}
