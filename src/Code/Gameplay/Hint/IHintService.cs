/*
 * Contract for showing and hiding player hints, with helpers for card score, row score and joker
 * bonus hints built from their values.
 */
namespace Code.Gameplay.Hint
{
    /// <summary>
    /// Сервис для показа подсказок игроку
    /// </summary>
    public interface IHintService
    {
        void ShowHint(string text);
        void HideHint();
        void ShowCardScoreHint(int nominal);
        void ShowRowScoreHint(int cardsCount, string matchType);
        void ShowJokerHint(string jokerName, int baseBonus, int multBonus);
    }
}
