/*
 * Builds rich-text hint strings for card, row and joker scoring and hands them to the hint view
 * obtained from the gameplay provider. Base and mult amounts are wrapped in their own color tags.
 * When the provider returns no view, showing and hiding do nothing.
 */
using System.Collections.Generic;

namespace Code.Gameplay.Hint
{
    public class HintService : IHintService
    {
        private const string BaseColor = "#4A90D9";
        private const string MultColor = "#D94A4A";

        private readonly IGameplayProvider _gameplayProvider;

        public HintService(IGameplayProvider gameplayProvider)
        {
            _gameplayProvider = gameplayProvider;
        }

        public void ShowHint(string text)
        {
            var hintView = _gameplayProvider.GetHintView();
            if (hintView != null)
            {
                hintView.ShowHint(text);
            }
        }

        public void HideHint()
        {
            var hintView = _gameplayProvider.GetHintView();
            if (hintView != null)
            {
                hintView.HideHint();
            }
        }

        public void ShowCardScoreHint(int nominal)
        {
            // The mult part is fixed at +1; only the base amount comes from nominal.
            string text = $"Карта: <color={BaseColor}>+{nominal} base</color> <color={MultColor}>+1 mult</color>";
            ShowHint(text);
        }

        public void ShowRowScoreHint(int cardsCount, string matchType)
        {
            string text = $"Ряд ({matchType}): <color={MultColor}>+{cardsCount} mult</color>";
            ShowHint(text);
        }

        public void ShowJokerHint(string jokerName, int baseBonus, int multBonus)
        {
            var parts = new List<string>();
            parts.Add($"{jokerName}:");

            // Bonuses of zero or less are left out. For example, ("Joker", 0, 5) yields "Joker:"
            // followed by a colored "+5 mult". With both bonuses at zero, only the name and colon
            // remain.
            if (baseBonus > 0)
            {
                parts.Add($"<color={BaseColor}>+{baseBonus} base</color>");
            }

            if (multBonus > 0)
            {
                parts.Add($"<color={MultColor}>+{multBonus} mult</color>");
            }

            string text = string.Join(" ", parts);
            ShowHint(text);
        }
    }
}
