/*
 * Runs a one-time app rating prompt. TryStartRatingDialog refuses when the PlayerPrefs flag
 * "ReviewShow" is 1. Otherwise it hooks the RatingView's store, feedback and close events to this
 * controller and sets that flag. Closing is reported to the owner through CloseUserRating.
 */
using UnityEngine;

namespace UserRating
{
    public class UserRatingController : MonoBehaviour
    {
        private RatingView _ratingView;

        [SerializeField]
        private string _appleStoreId = "YOUR_APPLE_STORE_ID";

        [SerializeField]
        private string _googleStoreId = "YOUR_GOOGLE_PLAY_APP_ID";

        /// <summary>
        /// Starts with an empty handler, so it can be invoked even when nothing has subscribed.
        /// </summary>
        public event System.Action CloseUserRating = () => { };

        public bool TryStartRatingDialog()
        {
            var userAlreadyRated = IsShowReview();
            if (userAlreadyRated)
                return false;

            StartRatingDialog();
            return true;
        }

        private void StartRatingDialog()
        {
            if (IsShowReview())
            {
                CloseReview();
                return;
            }

            // Needs a RatingView on the same GameObject; Init receives three empty strings.
            _ratingView = gameObject.GetComponent<RatingView>();
            _ratingView.Init(string.Empty, string.Empty, string.Empty);

            _ratingView.GoToStore += OpenStoreUrl;
            _ratingView.GoToFeedback += OpenFeedbackForm;
            _ratingView.CloseWindow += CloseReview;
            ShowReview();
        }

        private void ShowReview()
        {
            _ratingView.gameObject.SetActive(true);
            _ratingView.ShowReview();
            // Saved at once, so the prompt stays suppressed after a restart.
            PlayerPrefs.SetInt("ReviewShow", 1);
            PlayerPrefs.Save();
        }

        private void CloseReview()
        {
            CloseUserRating();
        }

        private bool IsShowReview()
        {
            var ratingReviewShow = 0;

            // A missing key counts as not shown (0).
            if (PlayerPrefs.HasKey("ReviewShow"))
                ratingReviewShow = PlayerPrefs.GetInt("ReviewShow");

            return ratingReviewShow == 1;
        }

        public void OpenFeedbackForm()
        {
            Application.OpenURL(
                "mailto:feedback@mail.example");
        }

        private void OpenStoreUrl()
        {
            var url = string.Empty;

            // Always opens the Google Play listing; _appleStoreId is not read here.
            url = "market://details?id=" + _googleStoreId;

            Application.OpenURL(url);
        }
    }
}
