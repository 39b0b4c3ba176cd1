/*
 * Declares an empty serializable class with no fields.
 */
using System;
using Zenject;

namespace Game.Infrastructure.Services
{

    [Serializable]
    public class ServicePlayerData
    {
    }
}
