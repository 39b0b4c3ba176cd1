/*
 * Holds the serialized list of card holders for a table and answers lookups over it: by cell
 * index, by joker slot number, and by the cards the holders contain. Every query scans the list in
 * its serialized order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Code.Gameplay.Holder.Behaviours
{
    public class TableCellGroup : MonoBehaviour
    {
        [SerializeField]
        private List<CardHolder> _cardHolders;

        // Получить CardHolder по индексу
        public CardHolder GetCardHolder(Vector2Int index)
        {
            // List.Find returns the first holder whose cell equals index, or null when none
            // matches.
            return _cardHolders.Find(x => x.GetIndexCell() == index);
        }

        // Получить все CardHolder'ы
        public IReadOnlyList<CardHolder> GetAllCardHolders()
        {
            // Returns the serialized list itself, not a copy.
            return _cardHolders;
        }

        // Получить CardHolder джокера по номеру
        public CardHolder GetJokerCardHolder(int number)
        {
            return _cardHolders.Find(x => x.IsJokerCell && x.NumberJokerCell == number);
        }

        // Получить все карты со всех холдеров с их позициями
        public List<(Cards.Behaviours.Card, Vector2Int)> GetAllCardsWithPositions()
        {
            List<(Cards.Behaviours.Card, Vector2Int)> result = new List<(Cards.Behaviours.Card, Vector2Int)>();

            foreach (var holder in _cardHolders)
            {
                if (holder.cards.Count > 0)
                {
                    // Every card is paired with its holder's cell index, and joker holders are
                    // included too. The order follows the holder list, then each holder's cards.
                    Vector2Int position = holder.GetIndexCell();
                    foreach (var card in holder.cards)
                    {
                        result.Add((card, position));
                    }
                }
            }

            return result;
        }

        // Получить все карты джокеров со всех холдеров
        public List<Cards.Behaviours.Card> GetAllJokerCards()
        {
            List<Cards.Behaviours.Card> jokerCards = new List<Cards.Behaviours.Card>();

            foreach (var holder in _cardHolders)
            {
                if (holder.IsJokerCell && holder.cards.Count > 0)
                {
                    jokerCards.AddRange(holder.cards);
                }
            }

            return jokerCards;
        }
    }
}
