/*
 * Map screen popup that alternates banners and a purchase offer on entry. Show runs
 * ShowBannersIfNeeded, as does each resume while the map is enabled, and that method counts visits
 * in PlayerPrefs. The settings button tweens with the activation state, and Back quits the
 * application.
 */
using System.Collections;
using DRARITEC.Bears;
using DRARITEC.Zalravio.Banner;
using DRARITEC.Bears.InApp;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.UI
{
	public class MapPopup : Popup
    {
        private const string CountGoToMap = "CountGoToMap";

        [SerializeField]
        private UITweener _buttonSettings;

		[UnityDI.Dependency]
		public InAppPurchaseManager InAppManager { private get; set; }

		[UnityDI.Dependency]
		public BannerManager BannerManager { private get; set; }

		public override void Show()
        {
               StartCoroutine(ShowBannersIfNeeded());
        }

        public void DisableMap()
        {
            UiController.DisableMap();            
        }

        public void EnableMap()
        {
            UiController.EnableMap();
        }

        public void ShowSettingsWnd()
        {
            UiController.ShowSettingsWnd();
        }

        public override void OnActived()
        {
            if (IsActived)
            {
                _buttonSettings.PlayForward();
            }
            else
            {
                _buttonSettings.PlayReverse();
                UiController.DisableMap();
            }
        }

		private IEnumerator ShowBannersIfNeeded()
		{
			yield return new WaitForSeconds(0.1f);

	        // The first pass only starts BannerManager and returns without counting a visit.
	        if (!BannerManager.Inited)
	        {
                BannerManager.Init();
	            yield break;
	        }

	        var count = PlayerPrefs.GetInt(CountGoToMap, 0);
	        count++;


            // Visits run in a cycle of three. Stored 0 becomes 1 and shows a banner, and 2 does
            // nothing. At 3, if online and not everything is unlocked, the purchase popup opens
            // and the count resets to 0; otherwise 3 is kept and 4 shows a banner next.
            if (count % 3 == 1)
            {
				BannerManager.ShowBannerIfPossible();
            }
			else if(count % 3 == 0 && InAppManager.HasInternetConnection() && !InAppManager.IsEverythingUnlocked())
			{
				count = 0;
				ShowPurchasePopup();
			}

	        PlayerPrefs.SetInt(CountGoToMap, count);
	        PlayerPrefs.Save();
		}

		private void ShowPurchasePopup()
		{
			UiController.DisableUi();
			UiController.ShowPurchasePopup("AllInApps");
		}

        public void OnApplicationPause(bool pauseStatus)
        {
            // Only a resume, not a pause, and only while the map is enabled, triggers a visit.
            if (pauseStatus == false && UiController.IsMapDisabled == false)
            {
                StartCoroutine(ShowBannersIfNeeded());
            }
        }

		public override void OnBackPressed()
		{
			Application.Quit();
		}
    }
}
