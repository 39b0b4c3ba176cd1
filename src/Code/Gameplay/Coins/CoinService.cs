/*
 * Keeps the player's coin balance in memory, starting at zero. After each successful change it
 * raises OnCoinsChanged with the new total so views can redraw. Spending is all-or-nothing, and
 * the balance never drops below zero.
 */
using System;
using UnityEngine;

namespace Code.Gameplay.Coins
{
    public class CoinService : ICoinService
    {
        private int _coins;

        public int Coins => _coins;

        public event Action<int> OnCoinsChanged;

        public CoinService()
        {
            _coins = 0;
        }

        public void AddCoins(int amount)
        {
            // Zero or negative amounts are logged and ignored, so this method can only raise the
            // balance.
            if (amount <= 0)
            {
                Debug.LogWarning($"CoinService: Попытка добавить неположительное количество монет: {amount}");
                return;
            }

            _coins += amount;
            Debug.Log($"CoinService: +{amount} монет. Всего: {_coins}");
            OnCoinsChanged?.Invoke(_coins);
        }

        public bool SpendCoins(int amount)
        {
            if (amount <= 0)
            {
                Debug.LogWarning($"CoinService: Попытка потратить неположительное количество монет: {amount}");
                return false;
            }

            // With 5 coins, SpendCoins(10) returns false and leaves the balance at 5, while
            // SpendCoins(5) leaves 0 and returns true.
            if (_coins < amount)
            {
                Debug.Log($"CoinService: Недостаточно монет. Нужно: {amount}, есть: {_coins}");
                return false;
            }

            _coins -= amount;
            Debug.Log($"CoinService: -{amount} монет. Осталось: {_coins}");
            OnCoinsChanged?.Invoke(_coins);
            return true;
        }

        public bool HasEnoughCoins(int amount)
        {
            // This is a pure check that raises no event and changes nothing. Since the balance is
            // never negative, zero or negative amounts always count as enough.
            return _coins >= amount;
        }

        /// <summary>
        /// The event fires even when the balance was already zero.
        /// </summary>
        public void Reset()
        {
            _coins = 0;
            Debug.Log("CoinService: Монеты сброшены до 0");
            OnCoinsChanged?.Invoke(_coins);
        }
    }
}
