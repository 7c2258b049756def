/*
 * Drives the tutorial speech widget with DOTween sequences: Show slides the background and message
 * in and fades the character in when hidden, or fades just the line out and back when already
 * visible, and both paths end in ShowLine, which types the localized text out character by
 * character. The background button, or the showDuration timer once typing stops, first completes a
 * line still typing and otherwise raises OnLineDismissed. Hide reverses the intro and deactivates
 * the object. Two flags, _isPlayingLine and _isChangingVisibility, gate the timer and clicks while
 * animations run.
 */
using System;
using zaltanix.ui;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialDialog : MonoBehaviour
    {
        [Header("Parameters")]
        [SerializeField] private int _charactersPerSecond;

        [Header("References")]
        [SerializeField] private CanvasGroup _backgroundContainer;
        [SerializeField] private CanvasGroup _messageContainer;
        [SerializeField] private CanvasGroup _characterContainer;
        [SerializeField] private CanvasGroup _lineContainer;
        [SerializeField] private Button _backgroundButton;
        [SerializeField] private TextLocalize _messageLabel;
        
        [Header("Face")]
        [SerializeField] private Image _face;
        [SerializeField] private Sprite _normalFaceSprite;
        [SerializeField] private Sprite _normal2FaceSprite;
        [SerializeField] private Sprite _happyFaceSprite;
        [SerializeField] private Sprite _worriedFaceSprite;
        [SerializeField] private Sprite _expectatingFaceSprite;

        /// <summary>
        /// Raised when the continue button or the timer fires while no line is typing.
        /// </summary>
        public UnityEvent OnLineDismissed;
        public UnityEvent OnClose;
        public UnityEvent OnLineFinishedDisplaying;

        [SerializeField] private TextMeshProUGUI _label;

        /// <summary>
        /// Holds the latest typing sequence so a click or the next ShowLine can jump it to its end.
        /// </summary>
        private Sequence _lineSequence;
        private bool _isSubscribedToEvents;
        /// <summary>
        /// True from the start of a line's typing until its last callback; while set, the
        /// auto-dismiss timer is paused.
        /// </summary>
        private bool _isPlayingLine;
        /// <summary>
        /// True while show, line-swap or hide animations run; clicks and timer expiry are ignored
        /// meanwhile.
        /// </summary>
        private bool _isChangingVisibility;
        private AudioSystem _audioSystem;

        /// <summary>
        /// Turns true only when the intro finishes and false when Hide completes, so Show called
        /// during the intro runs the intro again.
        /// </summary>
        public bool IsVisible { get; private set; }

        [Inject]
        public void InjectDependencies(AudioSystem audioSystem)
        {
            _audioSystem = audioSystem;
        }
        
        /// <summary>
        /// Removes an existing listener before adding, so repeated calls leave exactly one
        /// OnContinueButtonClicked registration.
        /// </summary>
        public void SubscribeToEvents()
        {
            if (_isSubscribedToEvents)
            {
                UnSubscribeToEvents();
            }
            
            _backgroundButton.onClick.AddListener(OnContinueButtonClicked);
            _isSubscribedToEvents = true;
        }
        
        public void UnSubscribeToEvents()
        {
            if (_isSubscribedToEvents)
            {
                _backgroundButton.onClick.RemoveListener(OnContinueButtonClicked);
                _isSubscribedToEvents = false;
            }
        }

        protected void Start()
        {
            SubscribeToEvents();
        }

        /// <summary>
        /// Face1 to Face5 map in order to the normal, second normal, happy, worried and expecting
        /// sprites in SetFace.
        /// </summary>
        public enum Face
        {
            Face1,
            Face2,
            Face3,
            Face4,
            Face5
        }

        /// <summary>
        /// Auto-dismiss delay that Show copies into showTime on every call.
        /// </summary>
        public float showDuration = 3f;
        private float showTime;

        /// <summary>
        /// Counts showTime down only while no line is typing and calls OnContinueButtonClicked on
        /// the frame it crosses zero; at or below zero it stays idle. The countdown also runs
        /// during show animations, e.g. with 3 s and a 0.8 s intro, 2.2 s remain once typing ends.
        /// If expiry lands during a transition the click is dropped and the timer does not retry.
        /// </summary>
        void Update()
        {
            if (_isPlayingLine)
            {
                return;
            }

            if (showTime <= 0)
            {
                return;
            }
            showTime -= Time.deltaTime;

            if (showTime > 0)
            {
                return;
            }
            
            OnContinueButtonClicked();
        }

        /// <summary>
        /// Plays the widget sound and resets the timer, then either runs the full intro when hidden
        /// or swaps lines when already visible; each path calls ShowLine from a callback.
        /// </summary>
        public void Show(string messageKey, string sheet, Face face = Face.Face1)
        {
            _audioSystem.Play("dialog_widget", AudioSystem.ECategory.Ui);

            var sequence = DOTween.Sequence().SetId("UI");

            showTime = this.showDuration;
            // Show dialog from hidden
            if (!IsVisible)
            {
                // Append on callback to avoid the tween going to sleep
                sequence.AppendCallback(() =>
                {
                    _isChangingVisibility = true;
                    
                    // Set initial face
                    SetFace(face);
                    gameObject.SetActive(true);
                });
                
                // Containers are placed at fixed start offsets before sliding in, so every intro
                // starts from the same layout.
                _backgroundContainer.rectTransform().anchoredPosition = new Vector2(0f, -100f);
                _messageContainer.rectTransform().anchoredPosition = new Vector2(0f, 194f);

                // The intro totals 0.8 s: two 0.2 s slides, a 0.2 s pause and a 0.2 s character
                // fade.
                sequence.Append(UIAnimations.ShowVerticalIn(_backgroundContainer, 0.2f, 100f));
                
                sequence.Append(UIAnimations.ShowVerticalIn(_messageContainer, 0.2f, -100f));
                
                sequence.AppendInterval(0.2f);
                
                sequence.Append(UIAnimations.ShowGroupFadeIn(_characterContainer, 0.2f));
                
                sequence.AppendCallback(() =>
                {
                    // Play character audio
                    PlayCharacterAudio(face);
                    
                    _isChangingVisibility = false;
                    IsVisible = true;
                    
                    ShowLine(messageKey, sheet, face);
                });
            }
            // Switch to another dialog line
            else
            {
                sequence.AppendCallback(() =>
                {
                    _isChangingVisibility = true;
                });
            
                // Fades the current line out over 0.2 s; ShowLine then resets the text while it is
                // invisible, and the fade-in below is instant.
                sequence.Append(UIAnimations.HideGroupFadeOut(_lineContainer, 0.2f));

                sequence.AppendCallback(() =>
                {
                    // Play character audio
                    PlayCharacterAudio(face);
                    
                    _isChangingVisibility = false;
                    
                    ShowLine(messageKey, sheet, face);
                });
                
                sequence.Append(UIAnimations.ShowGroupFadeIn(_lineContainer, 0f));
            }
            
            sequence.Play();
        }

        /// <summary>
        /// Only Face4 and Face5 play a voice clip; the other faces are silent.
        /// </summary>
        private void PlayCharacterAudio(Face face)
        {
            switch (face)
            {
                case Face.Face4:
                    _audioSystem.Play("voice_tuto_3", AudioSystem.ECategory.Ui);
                    break;

                case Face.Face5:
                    _audioSystem.Play("voice_tuto_5", AudioSystem.ECategory.Ui);
                    break;
            }
        }
        
        /// <summary>
        /// Sets the localization key and sheet on the label, then reveals the localized text by
        /// tweening maxVisibleCharacters from 0 to its length at a linear rate, e.g. 60 characters
        /// at 30 per second take 2 s.
        /// </summary>
        private void ShowLine(string messageKey, string sheet, Face face = Face.Face1)
        {
            _messageLabel.key = messageKey;
            _messageLabel.sheet = sheet;
            _messageLabel.Localize();
            
            // Get localized text
            var localizedText =Language.Get(messageKey, sheet);
            
            var duration = (float) localizedText.Length / _charactersPerSecond;

            _messageLabel.Localize();
            
            // Forcibly complete the original tween if we are in the middle of some text
            if (_isPlayingLine && _lineSequence != null && !_lineSequence.IsComplete())
            {
                _lineSequence.Complete();
            }
            
            // Reset label visible chars
            _label.maxVisibleCharacters = 0;
            
            var tweener = DOTween.To(() => _label.maxVisibleCharacters, (x) => _label.maxVisibleCharacters = x, localizedText.Length, duration)
                .SetEase(Ease.Linear);


            // Set before the sequence starts so the auto-dismiss timer stops at once.
            _isPlayingLine = true;

            Sequence sequence = DOTween.Sequence().SetId("UI");
            sequence.AppendCallback(() =>
            {
                // Set face
                SetFace(face);
            });
            
            sequence.AppendCallback(PlayTextSound);
                
            sequence.Append(tweener);

            sequence.AppendCallback(StopTextSound);
            
            sequence.AppendCallback(() =>
            {
                _isPlayingLine = false;
                    
                OnLineFinishedDisplaying.Invoke();
            });
            
            sequence.Play();

            _lineSequence = sequence;
        }
        
        private void SetFace(Face face)
        {
            switch (face)
            {
                case Face.Face1:
                    _face.sprite = _normalFaceSprite;
                    break;
                    
                case Face.Face2:
                    _face.sprite = _normal2FaceSprite;
                    break;
                case Face.Face3:
                    _face.sprite = _happyFaceSprite;
                    break;
                    
                case Face.Face4:
                    _face.sprite = _worriedFaceSprite;
                    break;
                    
                case Face.Face5:
                    _face.sprite = _expectatingFaceSprite;
                    break;
            }
        }

        private void PlayTextSound()
        {
            if (_audioSystem == null)
            {
                return;
            }
        }

        private void StopTextSound()
        {
            if (_audioSystem == null)
            {
                return;
            }
        }
        
        /// <summary>
        /// Fades the character out, slides message then background down, and only in the final
        /// callback resets the visible character count, clears IsVisible, deactivates the object
        /// and raises OnClose before onFinished. It runs whether or not the dialog is visible.
        /// </summary>
        public void Hide(Action onFinished = null)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.AppendCallback(() =>
            {
                _isChangingVisibility = true;
            });
            
            // Fade character container out
            sequence.Append(UIAnimations.HideGroupFadeOut(_characterContainer, 0.2f));

            // Slide message and background down
            sequence.Append(UIAnimations.HideVerticalOut(_messageContainer, 0.2f, -100f));
            
            sequence.Append(UIAnimations.HideVerticalOut(_backgroundContainer, 0.2f, -100f, false));

            sequence.AppendCallback(() =>
            {
                _isChangingVisibility = false;
                _label.maxVisibleCharacters = 0;
                IsVisible = false;
                gameObject.SetActive(false);
                
                OnClose.Invoke();
                
                onFinished?.Invoke();
            });
            
            sequence.Play();
        }

        /// <summary>
        /// A press while a line types jumps it to its end; a press after it has finished raises
        /// OnLineDismissed. Presses during show, swap or hide animations do nothing.
        /// </summary>
        private void OnContinueButtonClicked()
        {
            if (_isChangingVisibility)
            {
                return;
            }

            if (_isPlayingLine && _lineSequence != null && !_lineSequence.IsComplete())
            {
                _lineSequence.Complete();
            }
            else
            {
                OnLineDismissed.Invoke();
            }
        }
    }
}
