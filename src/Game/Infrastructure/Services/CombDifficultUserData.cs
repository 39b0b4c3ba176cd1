/*
 * Holds one integer counter that is saved as part of UserData's JSON.
 */
using System;
using Zenject;

namespace Game.Infrastructure.Services
{

    [Serializable]
    public class CombDifficultUserData
    {
        public int CountGuaranteedEasy;
    }
}
