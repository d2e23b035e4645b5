using DRARITEC.UI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace UserRating
{
    public class UserRatingStarter : SceneObject
    {
        private UserRatingController _userRating;

        [UnityDI.Dependency]
        public UIController UiController { private get; set; }

        public void Start()
        {
            DontDestroyOnLoad(gameObject);

#if UNITY_ANDROID
            StartAndroidShowRating();
#endif
        }

        public void OnDestroy()
        {
        }

        private void StartAndroidShowRating()
        {
            int ratingGoToStartMap = 0;

            if (PlayerPrefs.HasKey("GoToStartMap"))
                ratingGoToStartMap = PlayerPrefs.GetInt("GoToStartMap");

            ratingGoToStartMap++;
            PlayerPrefs.SetInt("GoToStartMap", ratingGoToStartMap);
            PlayerPrefs.Save();

            if (ratingGoToStartMap == 3)
                ShowRating();
        }

        private void ShowRating()
        {
            var popup = UiController.ShowUserRatingPopup();
            _userRating = popup.GetComponent<UserRatingController>();

            _userRating.CloseUserRating += StopShowRating;
            var needShowReview = _userRating.TryStartRatingDialog();

            if (!needShowReview)
                StopShowRating();
        }

        private void StopShowRating()
        {
            _userRating.CloseUserRating -= StopShowRating;
            UiController.HideUserRatingPopup();
        }
    }
}
