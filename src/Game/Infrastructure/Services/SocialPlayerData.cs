/*
 * Holds a name and an avatar number saved in UserData, which default to empty and 1.
 */
using System;
using Zenject;

namespace Game.Infrastructure.Services
{

    [Serializable]
    public class SocialPlayerData
    {
        public string UserName = "";
        public int AvatarId = 1;
    }
}
