/*
 * Groups the save sections that SaveLoadService serializes as one JSON string; each section starts
 * from its type's defaults.
 */
using System;
using UnityEngine;
using Zenject;


namespace Game.Infrastructure.Services
{
    [Serializable]
    public class UserData
    {
        public StatsUserData StatsUserData = new();
        public SettingGameData SettingGameData = new();
        public RewardAdsCoinsUserData RewardAdsCoinsData = new();
        public CombDifficultUserData CombDifficultData = new();
        public SocialPlayerData SocialPlayerData= new();
    }
}
