/*
 * Settings window that mirrors the audio settings into two toggles and switches between a settings
 * container and an info container from the settings tab. It opens the manual and privacy pages
 * through the UI controller and runs purchase restoring. Restoring checks connectivity and store
 * readiness, shows a message with a spinning button, subscribes to the manager's finish event and
 * then starts the restore. The handler unsubscribes, hides that message and reports the result.
 */
using System.Net.NetworkInformation;	using UnityEngine;
using DRARITEC.Audio;						using DRARITEC.Bears.InApp;
using DRARITEC.Unity.Notifications;			using UnityDI;

namespace DRARITEC.UI
{
   public class SettingsPanelPopup : WindowPopup
   {
      [SerializeField] private GameObject _containerSettings;
      [SerializeField] private GameObject _containerInfo;

      [SerializeField] private UIToggle _soundButton;
      [SerializeField] private UIToggle _musicButton;
      [SerializeField] private UIToggle _tabSettings;
      [SerializeField] private UIToggle _tabInfo;
      [SerializeField] private GameObject _restoreInApp;

      #region Dependencies
      [Dependency]
      public DRARITEC.Audio.AudioSettings AudioSettings          { private get; set; }
      [Dependency]
      public InAppPurchaseManager InAppManager              { private get; set; }
      #endregion
      
      public void Start()
      {
         // The toggles are seeded from the stored settings, and the OnCheck handlers write each
         // toggle's value back.
         _musicButton.value = AudioSettings.IsMusicOn();
         _soundButton.value = AudioSettings.IsSoundOn();
         // Only the settings tab's change is handled; both containers follow its value, so the
         // info container shows whenever it is off.
         _tabSettings.onChange.Add(new EventDelegate(OnChangedTab));
         _restoreInApp.SetActive(false);
      }

      public void OnCheckSettingsMusic()
      {
         AudioSettings.ChangeMusicSettings(_musicButton.value);
      }

      public void OnCheckSettingsSound()
      {
         AudioSettings.ChangeSoundSetting(_soundButton.value);
      }

      private void OnChangedTab()
      {
         _containerSettings.SetActive(_tabSettings.value);
         _containerInfo.SetActive(!_tabSettings.value);
      }

      public void ShowConfidentialPoliceButtonPressed()
      {
         UiController.ShowPrivacyPolicy();
      }

      public void ShowManualButtonPressed()
      {
         UiController.ShowManual();
      }

      public void RestoreInApp()
      {
      	if (!InAppManager.HasInternetConnection()) {
		    UiController.ShowMessage(Localization.Get("MESSAGE_TITLE_NO_INTERNET"),
		                             Localization.Get("MESSAGE_NO_INTERNET"),
                                     MessagePopup.MessagePopupButtonEnum.CloseButton);
		    return;
		}

		if (!InAppManager.Inited) {
		    UiController.ShowMessage(Localization.Get("RESTORE_TITLE"),
		                             Localization.Get("RESTORE_INAPP_ERROR"),
                                     MessagePopup.MessagePopupButtonEnum.CloseButton);
		    return;
		}

		UiController.ShowMessage(Localization.Get("RESTORE_TITLE"), 
            Localization.Get("RESTORING"),
            MessagePopup.MessagePopupButtonEnum.RotateButton);

		// Subscribing before RestorePurchases means that a finish reported during that call is
		// still caught.
		InAppManager.OnRestorePurchaseFinished += OnRestorePurchaseFinished;
		InAppManager.RestorePurchases();
      }

      private void OnRestorePurchaseFinished(bool isRestore)
      {
         // The handler removes itself, so each RestoreInApp call gets one result and a repeat
         // press subscribes again.
         InAppManager.OnRestorePurchaseFinished -= OnRestorePurchaseFinished;
         // HideCurrentPopup closes whatever popup is on top, which is the restoring message if
         // nothing else has opened since.
         UiController.HideCurrentPopup();

         UiController.ShowMessage(
            Localization.Get("RESTORE_TITLE"),
            Localization.Get(isRestore ? "RESTORE_INAPP_SUCCESS" : "RESTORE_INAPP_ERROR"),
            isRestore ? MessagePopup.MessagePopupButtonEnum.OkButton : MessagePopup.MessagePopupButtonEnum.CloseButton);
      }
   }
}
