using System.Collections;
using Code.Gameplay.Windows;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Gameplay.Enemy.Behaviours
{
    // Результат мини-игры
    public struct MiniGameResult
    {
        public int BaseScoreChange;   // Изменение базовых очков
        public int MultScoreChange;   // Изменение множителя
        public int CoinsChange;       // Изменение монет
        public string ResultMessage;  // Сообщение для отображения
        
        /// <summary>
        /// ResultMessage is left out of this string; the catch log prints only the three numeric
        /// changes.
        /// </summary>
        public override string ToString()
        {
            return $"Base:{BaseScoreChange}, Mult:{MultScoreChange}, Coins:{CoinsChange}";
        }
    }

    public class EnemyReactionMiniGameWindow : BaseWindow
    {
        /// <summary>
        /// FillImage shows the moving value through fillAmount, which has an effect only when the
        /// Image type is set to Filled.
        /// </summary>
        [Header("UI References")]
        [SerializeField] public Image FillImage;
        [SerializeField] private Button _catchButton;
        
        /// <summary>
        /// There is one label per zone in CalculateResult. Each label is optional, because
        /// SetZoneText skips any that are missing.
        /// </summary>
        [Header("Zone Description Texts (расставить в UI на уровне fill)")]
        [SerializeField] private TextMeshProUGUI _zone0_20Text;
        [SerializeField] private TextMeshProUGUI _zone20_40Text;
        [SerializeField] private TextMeshProUGUI _zone40_60Text;
        [SerializeField] private TextMeshProUGUI _zone60_80Text;
        [SerializeField] private TextMeshProUGUI _zone80_90Text;
        [SerializeField] private TextMeshProUGUI _zone90_95Text;
        [SerializeField] private TextMeshProUGUI _zone95_100Text;
        
        [Header("Result")]
        [SerializeField] private TextMeshProUGUI _resultText;
        /// <summary>
        /// This is how many seconds the result text stays up after a catch before IsCompleted turns
        /// true.
        /// </summary>
        [SerializeField] private float _resultDisplayDuration = 2f;
        
        [Header("Settings")]
        [SerializeField] private float _baseCycleDuration = 1.5f;
        [SerializeField] private float _durationDecreasePerGame = 0.15f;
        [SerializeField] private float _minCycleDuration = 0.5f;
        /// <summary>
        /// These are the clamp bounds for the bar value. The noise can push the zigzag up to 0.16
        /// beyond 0 or 1, and the clamp cuts that off.
        /// </summary>
        [SerializeField] private float _minValue = 0f;
        [SerializeField] private float _maxValue = 1f;

        // Состояние мини-игры
        public bool IsCompleted { get; private set; }
        public float CaughtPosition { get; private set; }
        public MiniGameResult Result { get; private set; }

        /// <summary>
        /// _isRunning gates both Update and the catch button, so only one catch is accepted per
        /// started game.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// StartMiniGame does not reset this value, so its fill update still shows the previous
        /// game's value until the first Update runs.
        /// </summary>
        private float _currentValue;
        private float _time;
        private float _cycleDuration;
        /// <summary>
        /// A random phase offset is drawn for each game so that the noise pattern differs between
        /// runs.
        /// </summary>
        private float _noiseOffset;

        protected override void OnAwake()
        {
            base.OnAwake();
            Id = WindowId.EnemyReactionMiniGame;
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            if (_catchButton != null)
            {
                // This listener is removed in Cleanup; the two calls stay paired so that the
                // handler is not attached twice.
                _catchButton.onClick.AddListener(OnCatchButtonClicked);
            }
            
            // Устанавливаем тексты зон
            SetZoneText(_zone0_20Text, "-10 Mult");
            SetZoneText(_zone20_40Text, "-20 Base");
            SetZoneText(_zone40_60Text, "-5 Mult");
            SetZoneText(_zone60_80Text, "---");
            SetZoneText(_zone80_90Text, "+3 Coins");
            SetZoneText(_zone90_95Text, "+5 Coins");
            SetZoneText(_zone95_100Text, "+10 Coins");
            
            // The result label starts hidden and appears only after a catch.
            if (_resultText != null)
            {
                _resultText.gameObject.SetActive(false);
            }
        }

        private void SetZoneText(TextMeshProUGUI text, string value)
        {
            if (text != null)
                text.text = value;
        }

        protected override void Cleanup()
        {
            base.Cleanup();
            
            if (_catchButton != null)
            {
                _catchButton.onClick.RemoveListener(OnCatchButtonClicked);
            }
        }

        /// <summary>
        /// gameNumber sets the difficulty, and the default of 0 gives the base cycle duration.
        /// </summary>
        public void StartMiniGame(int gameNumber = 0)
        {
            // Сбрасываем результат
            IsCompleted = false;
            CaughtPosition = 0;
            // The default struct has every change at 0 and a null message.
            Result = new MiniGameResult();

            // With the defaults, game 0 has a 1.5 s cycle, game 4 has 1.5 − 0.6 = 0.9 s, and from
            // game 7 on (1.5 − 1.05 = 0.45) the 0.5 s floor applies.
            _time = 0f;
            _isRunning = true;
            
            // Сложность: длительность цикла уменьшается с каждой игрой, но не ниже минимума
            _cycleDuration = Mathf.Max(_baseCycleDuration - _durationDecreasePerGame * gameNumber, _minCycleDuration);
            
            // Случайное смещение для хаоса (каждая игра уникальна)
            _noiseOffset = Random.Range(0f, 100f);
            
            if (_resultText != null)
            {
                // The previous game's result text is hidden again, so the window can be reused.
                _resultText.gameObject.SetActive(false);
            }
            
            UpdateFillImage();
            Debug.Log($"EnemyReactionMiniGameWindow: Mini-game started, game #{gameNumber}, cycle: {_cycleDuration:F2}s");
        }

        private void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            // Time counts from 0 in each game and drives both the zigzag phase and the noise.
            // Time.deltaTime is scaled, so a timeScale of 0 freezes the bar.
            _time += Time.deltaTime;
            _currentValue = CalculateChaoticValue();
            UpdateFillImage();
        }

        /// <summary>
        /// Вычисляет хаотичное значение от 0 до 1,
        /// используя комбинацию синусоид с разными частотами
        /// </summary>
        private float CalculateChaoticValue()
        {
            // Базовая синусоида (самая медленная)
            float phase = (_time % _cycleDuration) / _cycleDuration;
            // Преобразуем в зигзаг: 0 -> 1 -> 0
            float zigzag = 1f - Mathf.Abs(phase * 2f - 1f);
            
            // Добавляем хаотичность с разными частотами
            // Нормализуем amplitude относительно базовой частоты, чтобы сложность была одинаковой
            float normalizedTime = _time * (1f / _cycleDuration);
            // The three waves run at 7, 13 and 19 radians per normalized cycle, with amplitudes of
            // 0.08, 0.05 and 0.03 that stay small next to the zigzag. Because time is divided by
            // the cycle length, a faster game speeds up the noise by the same factor.
            float noise1 = Mathf.Sin(normalizedTime * 7f + _noiseOffset) * 0.08f;
            // The offset is scaled by 1.3 here and by 0.7 in the next wave, which keeps the three
            // waves out of step with each other.
            float noise2 = Mathf.Sin(normalizedTime * 13f + _noiseOffset * 1.3f) * 0.05f;
            float noise3 = Mathf.Sin(normalizedTime * 19f + _noiseOffset * 0.7f) * 0.03f;
            
            // For a 1.5 s cycle: at 0.375 s the phase is 0.25 and the zigzag is 0.5; at 0.75 s the
            // phase is 0.5 and the zigzag peaks at 1; at 1.5 s it is back to 0. The noise is then
            // added to these values.
            float result = zigzag + noise1 + noise2 + noise3;
            
            // Clamp в пределах min-max
            return Mathf.Clamp(result, _minValue, _maxValue);
        }

        private void UpdateFillImage()
        {
            if (FillImage != null)
            {
                // fillAmount expects a value from 0 to 1, which the clamp provides under the
                // default min and max.
                FillImage.fillAmount = _currentValue;
            }
        }

        /// <summary>
        /// Clicks outside a running game, including a second click after a catch, do nothing.
        /// </summary>
        private void OnCatchButtonClicked()
        {
            if (!_isRunning)
            {
                return;
            }

            // Останавливаем хаотичное движение
            _isRunning = false;
            
            // Сохраняем позицию
            CaughtPosition = _currentValue;
            
            // Вычисляем результат
            Result = CalculateResult(CaughtPosition);
            
            // The caught position and its result are fixed before the coroutine starts, so callers
            // can read them even before IsCompleted turns true.
            Debug.Log($"EnemyReactionMiniGameWindow: Caught at position {CaughtPosition:F2}, Result: {Result}");
            
            // Запускаем корутину для отображения результата
            StartCoroutine(ShowResultAndComplete());
        }

        /// <summary>
        /// Converts the caught fraction to a percent and picks the first zone whose upper bound
        /// exceeds it. Bounds are exclusive, so exactly 20% falls in the -20 Base zone, and 95% or
        /// more, including a full bar at 100%, gives +10 coins. For example, 0.83 becomes 83 and
        /// lands in the 80–90 zone, giving CoinsChange 3. Fields a branch does not set stay at 0.
        /// </summary>
        private MiniGameResult CalculateResult(float position)
        {
            float percent = position * 100f;
            
            // Зоны
            if (percent < 20f)
            {
                // 0-20%: -10 множителя
                return new MiniGameResult
                {
                    MultScoreChange = -10,
                    ResultMessage = "-10 Mult!"
                };
            }
            else if (percent < 40f)
            {
                // 20-40%: -20 базовых
                return new MiniGameResult
                {
                    BaseScoreChange = -20,
                    ResultMessage = "-20 Base!"
                };
            }
            else if (percent < 60f)
            {
                // 40-60%: -5 множителя
                return new MiniGameResult
                {
                    MultScoreChange = -5,
                    ResultMessage = "-5 Mult!"
                };
            }
            else if (percent < 80f)
            {
                // 60-80%: без изменений
                return new MiniGameResult
                {
                    ResultMessage = "---"
                };
            }
            else if (percent < 90f)
            {
                // 80-90%: +3 монеты
                return new MiniGameResult
                {
                    CoinsChange = 3,
                    ResultMessage = "+3 Coins!"
                };
            }
            else if (percent < 95f)
            {
                // 90-95%: +5 монет
                return new MiniGameResult
                {
                    CoinsChange = 5,
                    ResultMessage = "+5 Coins!"
                };
            }
            else
            {
                // 95-100%: +10 монет
                return new MiniGameResult
                {
                    CoinsChange = 10,
                    ResultMessage = "+10 Coins!"
                };
            }
        }

        /// <summary>
        /// The result text stays visible once IsCompleted turns true; it is hidden again only by
        /// the next StartMiniGame or Initialize.
        /// </summary>
        private IEnumerator ShowResultAndComplete()
        {
            // Показываем результат
            if (_resultText != null)
            {
                _resultText.text = Result.ResultMessage;
                _resultText.gameObject.SetActive(true);
            }
            
            // WaitForSeconds uses scaled time, so completion is held back while timeScale is 0.
            yield return new WaitForSeconds(_resultDisplayDuration);
            
            // Unity stops coroutines when the GameObject is deactivated, so if the window is
            // hidden during the wait, IsCompleted stays false.
            IsCompleted = true;
        }
    }
}
