/*
 * A draggable, selectable UI card that turns pointer input into its own movement and into
 * UnityEvents for other listeners. After Zenject injects services, Init must run to bind the card
 * data, record the parent transform as Slot and spawn a separate CardVisual under the visual
 * handler or the canvas. The card moves while its visual lives elsewhere in the hierarchy. Update
 * keeps the card on screen and, while dragging, pulls it toward the pointer at a capped speed. It
 * also plays score and draw sounds, with one rising score pitch shared by all cards, and builds
 * DOTween score and joker sequences on the visual.
 */
using System.Collections;
using Code.Common.Extensions;
using Code.Gameplay.Cards.Configs;
using Code.Gameplay.Cards.Services;
using Code.Gameplay.Holder.Behaviours;
using Code.Gameplay.StaticData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Code.Gameplay.Cards.Behaviours
{
    public class Card : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
    { 
        
        [Header("Events")]
        [HideInInspector] public UnityEvent<Card> PointerEnterEvent;
        [HideInInspector] public UnityEvent<Card> PointerExitEvent;
        [HideInInspector] public UnityEvent<Card,bool> PointerUpEvent;
        [HideInInspector] public UnityEvent<Card> PointerDownEvent;
        [HideInInspector] public UnityEvent<Card> BeginDragEvent;
        [HideInInspector] public UnityEvent<Card> EndDragEvent;
        [HideInInspector] public UnityEvent<Card, bool> SelectEvent;
        Canvas canvas;
        Image imageComponent;
        /// <summary>
        /// Offset from the card to the pointer in world units, taken when a drag begins, so the
        /// card keeps its grab point instead of snapping its centre to the pointer.
        /// </summary>
        Vector3 offset;

        [Header("Selection")]
        public bool selected;
        /// <summary>
        /// Cap on drag speed in world units per second; Update shows how it bounds each frame's
        /// step.
        /// </summary>
        [Header("Movement")] [SerializeField] float moveSpeedLimit = 50;

        /// <summary>
        /// Distance a selected card is raised along the visual's up vector, or along its own up
        /// when there is no visual.
        /// </summary>
        public float selectionOffset = 50;
        /// <summary>
        /// Both are Time.time stamps; OnPointerUp compares them to tell a click (0.2 s or less)
        /// from a hold.
        /// </summary>
        float pointerDownTime;
        float pointerUpTime;

        [Header("Visual")] [SerializeField] GameObject cardVisualPrefab;
        [SerializeField] bool instantiateVisual = true;
        [HideInInspector] public CardVisual cardVisual;
        [Header("States")] public bool isHovering;
        public bool isDragging;
        VisualCardsHandler visualHandler;

        /// <summary>
        /// Stays true until the end of the frame in which the drag ended, so the pointer-up that
        /// ends a drag is not read as a click that toggles selection.
        /// </summary>
        [HideInInspector] public bool wasDragged;

        IInstantiator _instantiator;
        
        CardData _cardData;
        IStaticDataService _staticDataService;
        /// <summary>
        /// Parent transform recorded in Init. The transfer service moves and destroys this slot,
        /// and the card sits at the slot's local origin while not selected.
        /// </summary>
        public Transform Slot;
        IGameplayProvider _gameplayProvider;
        CardHolder _cardHolder;
        ITransferCardService _transferCardService;

        /// <summary>
        /// Static, so the pitch keeps rising across every card's score sound until ResetScorePitch
        /// is called.
        /// </summary>
        static float _scorePitch = 1f;

        [Space]
        [SerializeField] public AudioSource AudioSource;
        [SerializeField] public AudioClip AudioClipScore;
        [SerializeField] public AudioClip AudioClipDraw;
        
        private const float PitchIncrement = 0.05f;
        private const float MaxPitch = 1.5f;
        
        const float ScoreAnimationDuration = 0.25f;
        const float ScoreShakeStrength = 18f;
        const int ScoreShakeVibrato = 35;
        const float ScoreScaleAmount = 1.25f;

        const float EnemyAnimationDuration = 0.8f;
        const float EnemyShakeStrength = 45f;
        const int EnemyShakeVibrato = 60;
        const float EnemyScaleAmount = 1.6f;
        const float EnemyRotationAngle = 15f;
        const int EnemyPulseCount = 3;

        const float JokerAnimationDuration = 0.4f;
        const float JokerScaleAmount = 1.3f;
        const float JokerShakeStrength = 12f;
        const int JokerShakeVibrato = 25;

        [Inject]
        private void Construct(IInstantiator instantiator, IStaticDataService staticDataService,IGameplayProvider gameplayProvider, ITransferCardService transferCardService)
        {
            _gameplayProvider = gameplayProvider;
            _instantiator = instantiator;
            _staticDataService = staticDataService;
            _transferCardService = transferCardService;
        }
        public CardData GetCardData()
        {
            return _cardData;
        }
        
        public CardHolder GetCardHolder()
        {
            return _cardHolder;
        }
        
        public void Init(CardData cardData, VisualCardsHandler visualCardsHandler)
        {
            _cardData = cardData;
            // Init must run before a drag begins, since OnBeginDrag and OnEndDrag use the Image
            // fetched here.
            canvas = GetComponentInParent<Canvas>();
            Slot = transform.parent;
            imageComponent = GetComponent<Image>();

            // With visual instantiation off, cardVisual stays null, the score and joker
            // animations then return null, and a selection moves along the card's own up.
            if (instantiateVisual == false) return;
            visualHandler = visualCardsHandler;
            
            // The visual goes under the visual handler when one is given, otherwise under the
            // canvas, and never under the card, so it has to be moved and destroyed separately
            // from the slot.
            cardVisual = _instantiator
                .InstantiatePrefab(_staticDataService.GetGameplayConfig().CardVisual, visualHandler ? visualHandler.transform : canvas.transform).GetComponent<CardVisual>();
            cardVisual.Initialize(this);
        }

        void ClampPosition()
        {
            // Takes the world point of the screen's top-right corner, clamps x and y between minus
            // and plus that corner (a box centred on the world origin) and sets z to 0 every
            // frame.
            Vector2 screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
            Vector3 clampedPosition = transform.position;
            clampedPosition.x = Mathf.Clamp(clampedPosition.x, -screenBounds.x, screenBounds.x);
            clampedPosition.y = Mathf.Clamp(clampedPosition.y, -screenBounds.y, screenBounds.y);
            transform.position = new Vector3(clampedPosition.x, clampedPosition.y, 0f);
        }

        void Update()
        {
            ClampPosition();
            if (isDragging)
            {
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - offset;
                // The step is capped so the card never overshoots the pointer. With moveSpeedLimit
                // 50 and deltaTime 0.02 it moves at most 1 unit per frame. A target 0.4 units away
                // gives 0.4 / 0.02 = 20, which is under 50, so the card lands exactly on it.
                Vector2 mouseDir = (mousePos - (Vector2)transform.position).normalized * Mathf.Min(moveSpeedLimit, Vector2.Distance(transform.position, mousePos) / Time.deltaTime);
                transform.Translate(mouseDir * Time.deltaTime);
            }
        }

        /// <summary>
        /// Does nothing if the card is not selected; otherwise it drops the card back to the slot
        /// origin without raising SelectEvent.
        /// </summary>
        public void Deselect()
        {
            if (selected)
            {
                selected = false;
                transform.localPosition = Vector3.zero;
            }
        }

        public int ParentIndex()
        {
            // Index of the card's slot among its siblings in the holder's card group, not the
            // index of the card itself.
            return transform.parent.GetSiblingIndex();
        }

        public float NormalizedPosition()
        {
            // Passes the slot index to the Remap extension, with 0 to the group's child count as
            // the source range and 0 to 1 as the target range.
            return ParentIndex().Remap(0, transform.parent.parent.childCount, 0f, 1f);
        }
        public int SiblingAmount()
        {
            return transform.parent.parent.childCount;
        }

        /// <summary>
        /// Movement is done in Update while isDragging is set, so this handler is empty.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            BeginDragEvent.Invoke(this);
            
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            offset = pos - (Vector2)transform.position;
            isDragging = true;
            // Turning off raycasts lets pointer events pass through the dragged card to whatever
            // lies beneath it.
            imageComponent.raycastTarget = false;
            wasDragged = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDragEvent.Invoke(this);
            isDragging = false;
            imageComponent.raycastTarget = true;
            // wasDragged is cleared only at the end of this frame, so an OnPointerUp in the same
            // frame still sees the drag.
            StartCoroutine(ResetWasDragged());
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            PointerEnterEvent.Invoke(this);
            isHovering = true;
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            PointerExitEvent.Invoke(this);
            isHovering = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // The provider is notified on every pointer up, for any button, before the drag and
            // hover state is cleared.
            _gameplayProvider.OnPointerUpCard(this);
            
            // Ends any drag and hover first. This also invokes EndDragEvent and PointerExitEvent
            // when no drag happened.
            OnEndDrag(eventData);
            OnPointerExit(eventData);
            if (eventData.button != PointerEventData.InputButton.Left) return;
            pointerUpTime = Time.time;
            // The bool says whether the press was a hold. A press down at 3.00 and up at 3.15
            // gives 0.15, which is not over 0.2, so it passes false and the selection toggles. A
            // gap of 0.3 passes true and the method returns here.
            PointerUpEvent.Invoke(this, pointerUpTime - pointerDownTime > .2f);
            if (pointerUpTime - pointerDownTime > .2f) return;

            if (wasDragged) return;
            selected = !selected;
            SelectEvent.Invoke(this, selected);
            // Selecting adds the offset to the current local position; deselecting snaps the card
            // back to the slot origin.
            if (selected)
                transform.localPosition += (cardVisual != null ? cardVisual.transform.up : transform.up) * selectionOffset;
            else
                transform.localPosition = Vector3.zero;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only left-button presses record a time, so OnPointerUp measures left clicks only.
            if (eventData.button != PointerEventData.InputButton.Left) return;
            PointerDownEvent.Invoke(this);
            pointerDownTime = Time.time;
        }
        
        public bool IsPlayingCard()
        {
            // Both type checks go by the runtime type of the data passed to Init; before Init both
            // return false.
            return _cardData is PlayingCardData;
        }
        
        public bool IsJokerCard()
        {
            return _cardData is JokerCardData;
        }

        public void SetCardHolder(CardHolder cardHolder)
        {
            _cardHolder = cardHolder;
        }

        public static void ResetScorePitch()
        {
            _scorePitch = 1f;
        }

        public void PlayScoreSound()
        {
            if (AudioSource == null || AudioClipScore == null)
                return;

            // Plays at the current shared pitch, then raises it by 0.05 up to 1.5. The first call
            // plays at 1.0, and from the eleventh call on every sound plays at 1.5.
            AudioSource.pitch = _scorePitch;
            AudioSource.PlayOneShot(AudioClipScore);

            _scorePitch = Mathf.Min(_scorePitch + PitchIncrement, MaxPitch);
        }

        public void PlayDrawSound()
        {
            if (AudioSource == null || AudioClipDraw == null)
                return;

            // The same AudioSource plays score sounds at a raised pitch, so the draw sound resets
            // it to 1 first.
            AudioSource.pitch = 1f;
            AudioSource.PlayOneShot(AudioClipDraw);
        }

         public Tween PlayScoreAnimation()
        {
            // Returns null when there is no visual, so callers must handle a null tween. A playing
            // card with Figure 5 gets the enemy sequence; every other card, jokers included, gets
            // the normal one.
            if (cardVisual == null)
                return null;

            bool isEnemyCard = false;
            if (_cardData is PlayingCardData playingData)
            {
                isEnemyCard = playingData.Figure == 5;
            }

            if (!isEnemyCard)
            {
                return PlayNormalScoreAnimation();
            }

            return PlayEnemyScoreAnimation();
        }

        private Tween PlayNormalScoreAnimation()
        {
            // Lasts about 0.35 s. The card grows to 1.25x in 0.075 s with a 0.25 s shake joined to
            // it, so the first step lasts 0.25 s, then it takes 0.1 s to return to the captured
            // scale. The scale is captured when the method is called, so starting this
            // mid-animation returns to that in-between scale.
            Transform visualTransform = cardVisual.transform;
            Vector3 originalScale = visualTransform.localScale;
            
            var sequence = DOTween.Sequence();
            
            sequence.Append(visualTransform
                .DOScale(originalScale * ScoreScaleAmount, ScoreAnimationDuration * 0.3f)
                .SetEase(Ease.OutBack, 2f));
            
            
            sequence.Join(visualTransform
                .DOShakePosition(ScoreAnimationDuration, ScoreShakeStrength, ScoreShakeVibrato, 90f, false, true, ShakeRandomnessMode.Harmonic));
            
            
            sequence.Append(visualTransform
                .DOScale(originalScale, ScoreAnimationDuration * 0.4f)
                .SetEase(Ease.OutBounce));
            
            return sequence;
        }
        
        private Tween PlayEnemyScoreAnimation()
        {
            // Scale, rotation and local position are captured so the last steps can restore all
            // three. The timeline is a 0.12 s grow to 1.6x under 0.4 s shakes of position and
            // rotation, three 0.1 s pulses, a 0.05 s squash and a 0.12 s settle, about 0.87 s in
            // all.
            Transform visualTransform = cardVisual.transform;
            Vector3 originalScale = visualTransform.localScale;
            Quaternion originalRotation = visualTransform.localRotation;
            Vector3 originalPosition = visualTransform.localPosition;
            
            var sequence = DOTween.Sequence();
            
            sequence.Append(visualTransform
                .DOScale(originalScale * EnemyScaleAmount, EnemyAnimationDuration * 0.15f)
                .SetEase(Ease.OutExpo));
            
            sequence.Join(visualTransform
                .DOShakePosition(EnemyAnimationDuration * 0.5f, EnemyShakeStrength, EnemyShakeVibrato, 90f, false, true, ShakeRandomnessMode.Harmonic));
            
            sequence.Join(visualTransform
                .DOShakeRotation(EnemyAnimationDuration * 0.5f, new Vector3(0, 0, EnemyRotationAngle), EnemyShakeVibrato, 90f, true, ShakeRandomnessMode.Harmonic));
            

            for (int i = 0; i < EnemyPulseCount; i++)
            {
                // Each pulse peaks 0.15 lower than the one before and dips 0.3 below its own peak:
                // 1.6 to 1.3, then 1.45 to 1.15, then 1.3 to 1.0 times the captured scale.
                float pulseScale = EnemyScaleAmount - i * 0.15f;
                sequence.Append(visualTransform
                    .DOScale(originalScale * pulseScale, EnemyAnimationDuration * 0.075f)
                    .SetEase(Ease.OutQuad));
                sequence.Append(visualTransform
                    .DOScale(originalScale * (pulseScale - 0.3f), EnemyAnimationDuration * 0.05f)
                    .SetEase(Ease.InQuad));
            }
            
            // A 0.05 s squash to 1.3x while the card drops 10 units in local y, just before the
            // settle.
            sequence.Append(visualTransform
                .DOScale(originalScale * JokerScaleAmount, 0.05f)
                .SetEase(Ease.OutQuad));
            
            sequence.Join(visualTransform
                .DOLocalMoveY(originalPosition.y - 10, 0.05f)
                .SetEase(Ease.OutQuad));
            
            // Scale and position return over 0.12 s and rotation over 0.08 s, all starting
            // together, which undoes what the shakes left behind.
            sequence.Append(visualTransform
                .DOScale(originalScale, EnemyAnimationDuration * 0.15f)
                .SetEase(Ease.OutElastic, 0.7f, 0.3f));
            
            sequence.Join(visualTransform
                .DOLocalMove(originalPosition, EnemyAnimationDuration * 0.15f)
                .SetEase(Ease.OutBounce));
            
            sequence.Join(visualTransform
                .DORotateQuaternion(originalRotation, EnemyAnimationDuration * 0.1f)
                .SetEase(Ease.OutQuad));
            
            return sequence;
        }
        
        public Tween PlayJokerActivateAnimation()
        {
            // Returns null when there is no visual. Otherwise the card rises to 1.3x in 0.1 s with
            // a 0.2 s shake joined to it, dips to 1.2x in 0.06 s, returns to 1.3x in 0.04 s and
            // makes a 0.1 s elastic return, 0.4 s in all.
            if (cardVisual == null)
                return null;

            Transform visualTransform = cardVisual.transform;
            Vector3 baseScale = visualTransform.localScale;

            Vector3 highlightScale = baseScale * JokerScaleAmount;
            Vector3 pulseScale = baseScale * 1.2f;

            var sequence = DOTween.Sequence();

            sequence.Append(visualTransform
                .DOScale(highlightScale, 0.1f)
                .SetEase(Ease.OutBack, 1.5f));

            sequence.Join(visualTransform
                .DOShakePosition(0.2f, JokerShakeStrength, JokerShakeVibrato, 90f, false, true, ShakeRandomnessMode.Harmonic));

            sequence.Append(visualTransform
                .DOScale(pulseScale, 0.06f)
                .SetEase(Ease.InOutQuad));

            sequence.Append(visualTransform
                .DOScale(highlightScale, 0.04f)
                .SetEase(Ease.InOutQuad));

            sequence.Append(visualTransform
                .DOScale(baseScale, 0.1f)
                .SetEase(Ease.OutElastic, 0.6f, 0.3f));

            return sequence;
        }

        IEnumerator ResetWasDragged()
        {
            yield return new WaitForEndOfFrame();
            wasDragged = false;
        }
        
    }
}
