using System;
using DRARITEC.Audio;
using UnityEngine;

namespace UserRating
{
    /// <summary>
    /// The rating popup. Its buttons' onClick call OnStoreClick, OnFeedbackClick and OnCloseClick;
    /// the store and feedback buttons also close the window.
    /// </summary>
    public class RatingView : MonoBehaviour
    {
        [SerializeField]
        private UILabel _titleLabel;

        [SerializeField]
        private UILabel _messageLabel;

        [SerializeField]
        private UILabel _storeButtonLabel;

        [SerializeField]
        private GameObject _reviewPanel;

        public event Action GoToStore = () => { };
        public event Action GoToFeedback = () => { };
        public event Action CloseWindow = () => { };

        /// <summary>
        /// An empty string keeps the label's own (localized) text.
        /// </summary>
        public void Init(string title, string message, string storeButtonText)
        {
            SetText(_titleLabel, title);
            SetText(_messageLabel, message);
            SetText(_storeButtonLabel, storeButtonText);
        }

        /// <summary>
        /// Shows the popup with the review panel still hidden.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            _reviewPanel.SetActive(false);
        }

        public void ShowReview()
        {
            SoundExtensions.Play(Sound.PopupShow);
            _reviewPanel.SetActive(true);
        }

        public void Hide()
        {
            NGUITools.Destroy(gameObject);
        }

        public void OnStoreClick()
        {
            GoToStore();
            CloseWindow();
        }

        public void OnFeedbackClick()
        {
            GoToFeedback();
            CloseWindow();
        }

        public void OnCloseClick()
        {
            CloseWindow();
        }

        private static void SetText(UILabel label, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                label.text = text;
            }
        }
    }
}
