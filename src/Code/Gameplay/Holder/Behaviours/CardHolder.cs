using System.Collections.Generic;
using Code.Gameplay.Cards.Behaviours;
using UnityEngine;

namespace Code.Gameplay.Holder.Behaviours
{
    /// <summary>
    /// A place that holds cards: the hand, a table cell or a joker cell. Card slots are parented
    /// to the card group, their visuals to the VisualCardsHandler.
    /// </summary>
    public class CardHolder : MonoBehaviour
    {
        [SerializeField] public CardHolderTypeId HolderType;
        [SerializeField] private Vector2Int _indexCell;
        [SerializeField] public int NumberJokerCell;
        [SerializeField] public VisualCardsHandler VisualCardsHandler;
        [SerializeField] private Transform _cardGroup;

        public List<Card> cards = new List<Card>();

        public bool IsJokerCell => HolderType == CardHolderTypeId.JokerCardCell;

        public Vector2Int GetIndexCell() => _indexCell;

        public Transform GetCardGroup() => _cardGroup;

        public void RegisterCard(Card card)
        {
            cards.Add(card);
            card.SetCardHolder(this);
        }

        public void UnregisterCard(Card card) => cards.Remove(card);

        public Card GetCard(int index) => cards[index];

        public int GetCountCards() => cards.Count;

        public bool IsEmpty() => cards.Count == 0;
    }
}
