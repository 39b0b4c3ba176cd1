/*
 * Holds two integer counters saved in UserData, both starting at zero.
 */
using System;

namespace Game.Infrastructure.Services
{

    [Serializable]
    public class StatsUserData
    {
        public int Score;
        public int CountCoins;
    }
}
