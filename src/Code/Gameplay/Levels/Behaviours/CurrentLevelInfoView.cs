/*
 * Shows the next station's name and target score. It refreshes once when enabled and again each
 * time the level service reports a new level number. The handler is attached in OnEnable and
 * detached in OnDisable, so a disabled view gets no updates. Injection must happen before
 * OnEnable, because both methods use the injected service.
 */
using Code.Gameplay.Levels.Config;
using TMPro;
using UnityEngine;
using Zenject;

namespace Code.Gameplay.Levels.Behaviours
{
    public class CurrentLevelInfoView : MonoBehaviour
    {
        [SerializeField]
        public TextMeshProUGUI NameLevel;

        [SerializeField]
        public TextMeshProUGUI TargetScore;

        private ILevelService _levelService;
        
        [Inject]
        private void Construct(ILevelService levelService)
        {
            _levelService = levelService;
        }

        private void OnEnable()
        {
            UpdateInfoLevel();
            _levelService.NumberLevelChanged += OnNumberLevelChanged;
        }

        private void OnNumberLevelChanged(int numberLevel)
        {
            UpdateInfoLevel();
        }

        private void OnDisable()
        {
            _levelService.NumberLevelChanged -= OnNumberLevelChanged;
        }

        private void UpdateInfoLevel()
        {
            LevelData currentData = _levelService.GetCurrentLevelData();

            // When no level has the current number, the route is over: the final-station text is
            // shown and the score text is emptied.
            if (currentData == null)
            {
                NameLevel.text = "Конечная станция";
                TargetScore.text = "";
                return;
            }

            NameLevel.text = "Следующая станция: " + currentData.NameStation;
            TargetScore.text = "Нужно очков: " + currentData.TargetScore;
        }
    }
}
