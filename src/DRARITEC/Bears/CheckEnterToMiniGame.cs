/*
 * Decides whether the player may enter a mini-game and reports the outcome through OnEnter. If the
 * scene is already purchased, it shows an enter popup built from a prefab and passes on the
 * player's play-or-decline answer. Otherwise it opens a purchase popup and listens for purchase
 * success or cancellation: success leads on to the enter popup, while cancellation or a null
 * purchase result reports false. Handlers are subscribed when popups open and removed once they
 * fire, and the cached popup fields stop a second popup from opening while they are set.
 */
using DRARITEC.Bears.InApp;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
    public class CheckEnterToMiniGame : SceneObject
    {
        [SerializeField]
        private GameObject _prefabEnterMiniGamePopup;
        private EnterMiniGamePopup _enterMiniGamePopup;
        private PurchasePopup _purchasePopup;
        private PurchaseFullVersionPopup _purchaseFullVersionPopup;

        [Dependency]
        public UIController UiController { get; set; }

        [Dependency]
        public InAppPurchaseManager InAppManager { private get; set; }

        public event System.Action<bool> OnEnter;

        public string EntryName { get; set; }

        public void CheckEnter(string sceneName)
        {
            if (InAppManager.IsPurchased(sceneName))
            {
                ShowCheckEnter();
                return;
            }

            // This is skipped while a purchase popup is tracked or a purchase is running, so
            // repeated calls don't stack popups or subscribe OnPurchaseSuccess twice.
            if (_purchasePopup == null && !InAppManager.PurchaseInProgress)
            {
                ShowPurchasePopup(sceneName);
            }
        }

        private void ShowCheckEnter()
        {
            if (_enterMiniGamePopup == null)
            {
                _enterMiniGamePopup = (EnterMiniGamePopup)UiController.ShowPopup(_prefabEnterMiniGamePopup);
                _enterMiniGamePopup.SetEntry(EntryName);
                _enterMiniGamePopup.OnPlay += OnPlay;
            }
        }

        private void ShowPurchasePopup(string sceneName)
        {
            UiController.ShowPurchasePopup(sceneName);

            // Another popup may end up current, so subscriptions happen only when a PurchasePopup
            // actually became the current popup.
            if (UiController.CurrentPopup is PurchasePopup)
            {
                InAppManager.OnPurchaseSuccess += OnPurchaseSuccess;
                _purchasePopup = UiController.CurrentPopup as PurchasePopup;
                _purchasePopup.OnCanceledPurchase += OnCanceledPurchase;
                // Cancelling from the full-version popup goes to the same handler; one must be in
                // the scene, because the result is used without a null check.
                _purchaseFullVersionPopup = FindObjectOfType<PurchaseFullVersionPopup>();
                _purchaseFullVersionPopup.OnCanceledPurchase += OnCanceledPurchase;
            }
        }

        private void OnPurchaseSuccess(string[] obj)
        {
            InAppManager.OnPurchaseSuccess -= OnPurchaseSuccess;

            // A null array from the purchase event counts as failure and is reported as not
            // entering.
            if(obj!=null)
            {
                // ShowCheckEnter is scheduled by name through Invoke rather than called directly
                // inside the purchase callback.
                Invoke("ShowCheckEnter", 0f);
            }
            else
            {
                Enter(false);
            }
        }

        private void OnCanceledPurchase()
        {
            InAppManager.OnPurchaseSuccess -= OnPurchaseSuccess;

            // Either popup may be unset, so each is unsubscribed only when it is present.
            if (!Equals(_purchasePopup, null))
            {
                _purchasePopup.OnCanceledPurchase -= OnCanceledPurchase;
            }

            if (!Equals(_purchaseFullVersionPopup, null))
            {
                _purchaseFullVersionPopup.OnCanceledPurchase -= OnCanceledPurchase;
            }

            Enter(false);
        }

        private void OnPlay(bool play)
        {
            // Unsubscribing first means one answer from the popup raises OnEnter only once.
            _enterMiniGamePopup.OnPlay -= OnPlay;
            Enter(play);
        }

        /// <summary>
        /// OnEnter gets true only when the player chose to play from the enter popup; every cancel
        /// or failure path passes false.
        /// </summary>
        private void Enter(bool play)
        {
            if (OnEnter != null)
            {
                OnEnter(play);
            }
        }
    }
}
