/*
 * Plays a list of dialog lines one at a time. StartDialog shows the window and the first line, and
 * each Next click advances. After the last line, the window fades out, deactivates itself and
 * raises OnDialogComplete. A single tween field holds whichever fade is running, so each new show
 * or hide kills the previous fade first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Gameplay.Dialog
{
    public class DialogWindow : MonoBehaviour
    {
        [SerializeField] public TextMeshProUGUI CharacterName;
        [SerializeField] public TextMeshProUGUI MessageText;
        [SerializeField] public Button Next;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private float _showDuration = 0.3f;
        [SerializeField] private float _hideDuration = 0.2f;

        private List<DialogLine> _currentLines;
        private int _currentLineIndex;
        private Tween _fadeTween;

        public event Action OnDialogComplete;

        private void OnEnable()
        {
            // The click listener is tied to the enable state, so clicks are handled only while the
            // object is active; Show activates it at the start of a dialog.
            Next.onClick.AddListener(ShowNextLine);
        }

        private void OnDisable()
        {
            Next.onClick.RemoveListener(ShowNextLine);
        }

        public void StartDialog(List<DialogLine> lines)
        {
            // A null or empty list completes at once without showing the window, so callers
            // waiting on the event still continue.
            if (lines == null || lines.Count == 0)
            {
                OnDialogComplete?.Invoke();
                return;
            }

            // The list is kept by reference, not copied, so changing it during the dialog changes
            // which lines are shown.
            _currentLines = lines;
            _currentLineIndex = 0;
            Show();
            DisplayCurrentLine();
        }

        private void DisplayCurrentLine()
        {
            // This repeats ShowNextLine's bound check, so calling it past the end hides the window
            // instead of indexing out of range.
            if (_currentLineIndex >= _currentLines.Count)
            {
                Hide();
                return;
            }

            var line = _currentLines[_currentLineIndex];
            CharacterName.text = line.CharacterName;
            MessageText.text = line.Text;
        }

        private void ShowNextLine()
        {
            // With three lines, clicks move the index from 0 to 1 and then to 2; the third click
            // reaches 3 and hides the window.
            _currentLineIndex++;
            if (_currentLineIndex >= _currentLines.Count)
            {
                Hide();
                return;
            }

            DisplayCurrentLine();
        }

        private void Show()
        {
            gameObject.SetActive(true);
            _fadeTween?.Kill();

            if (_canvasGroup != null)
            {
                // Alpha resets to 0 so every show fades in from fully transparent, while
                // interaction is enabled at once, before the fade ends.
                _canvasGroup.alpha = 0f;
                _canvasGroup.interactable = true;
                _canvasGroup.blocksRaycasts = true;
                _fadeTween = _canvasGroup.DOFade(1f, _showDuration).SetEase(Ease.OutCubic);
            }
        }

        private void Hide()
        {
            _fadeTween?.Kill();

            if (_canvasGroup != null)
            {
                // Input is cut off immediately, so Next cannot advance again during the fade-out;
                // completion fires only after the fade has finished.
                _canvasGroup.interactable = false;
                _canvasGroup.blocksRaycasts = false;
                _fadeTween = _canvasGroup.DOFade(0f, _hideDuration)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                        OnDialogComplete?.Invoke();
                    });
                return;
            }

            // Without a CanvasGroup there is no fade, so deactivation and completion happen
            // immediately.
            gameObject.SetActive(false);
            OnDialogComplete?.Invoke();
        }

        private void OnDestroy()
        {
            // Killing a running fade stops its completion callback from running after the object
            // is gone.
            _fadeTween?.Kill();
        }
    }
}
