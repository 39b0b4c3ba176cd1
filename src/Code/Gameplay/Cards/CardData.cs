/*
 * Plain card state models that notify listeners through the shared CardDataChanged delegate
 * whenever one of their mutating methods runs. JokerCardData adds a price and a placed flag.
 * PlayingCardData adds nominal, color and figure, and fires a second delegate when the nominal
 * runs out.
 */
using Code.Gameplay.Cards.Behaviours;

namespace Code.Gameplay.Cards
{
        public class CardData
        {
                /// <summary>
                /// This is a public delegate field, not an event, so any holder of the data can
                /// assign or invoke it; every invocation below uses ?. so having no listener is
                /// harmless.
                /// </summary>
                public System.Action CardDataChanged;
        }

        public class JokerCardData : CardData
        {
                public JokerTypeId JokerTypeId;
                public int Price;

                /// <summary>
                /// Price falls back to 10 when it is omitted, and a new joker always starts
                /// unplaced.
                /// </summary>
                public JokerCardData(JokerTypeId jokerTypeId, int price = 10)
                {
                        JokerTypeId = jokerTypeId;
                        Price = price;
                        IsPlaced = false;
                }
                
                /// <summary>
                /// Флаг, что джокер был размещен в слоте джокеров
                /// </summary>
                public bool IsPlaced;

                public void MarkAsPlaced()
                {
                        IsPlaced = true;
                        CardDataChanged?.Invoke();
                }
        }

    public class PlayingCardData : CardData
    {
        public int Nominal;
        public int Color;
        public int Figure;
        
        /// <summary>
        /// Событие, вызываемое когда nominal карты достигает 0
        /// </summary>
        public System.Action OnNominalDepleted;

        public PlayingCardData(int nominal, int color, int figure)
        {
            Nominal = nominal;
            Color = color;
            Figure = figure;
        }

        /// <summary>
        /// Called without an argument, this sets the figure to 5.
        /// </summary>
        public void ChangeFigure(int figure = 5)
        {
            Figure = figure;
            CardDataChanged?.Invoke();
        }

        /// <summary>
        /// Decrements by one and reports whether the card is now depleted. From 1 it drops to 0,
        /// fires CardDataChanged and then OnNominalDepleted, and returns true. From 3 it drops to 2
        /// and returns false. At zero or below, every further call keeps decrementing and raises
        /// depletion again.
        /// </summary>
        public bool DecreaseNominal()
        {
            Nominal--;
            CardDataChanged?.Invoke();
            if (Nominal <= 0)
            {
                OnNominalDepleted?.Invoke();
                return true;
            }
            return false;
        }
    }
}
