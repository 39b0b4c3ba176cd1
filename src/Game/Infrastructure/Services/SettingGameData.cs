/*
 * Settings that are saved; a language index of -1 means no language has been chosen yet.
 */
using System;
using Zenject;

namespace Game.Infrastructure.Services
{

    [Serializable]
    public class SettingGameData
    {
        public int CurrentLanguageIndex = -1;
        public bool IsActiveMusic = true;
        public bool IsActiveSfx = true;
    }
}
