/*
 * Contract for the player's coin count, exposed with an int change event, plus add, spend,
 * affordability check and reset operations; spending returns a bool.
 */
using System;

namespace Code.Gameplay.Coins
{
    /// <summary>
    /// Сервис для управления монетами игрока
    /// </summary>
    public interface ICoinService
    {
        int Coins { get; }
        event Action<int> OnCoinsChanged;
        
        void AddCoins(int amount);
        bool SpendCoins(int amount);
        bool HasEnoughCoins(int amount);
        void Reset();
    }
}
