/*
 * Popup offering the full version. Show and Hide slide it with a position tween, and the base Hide
 * runs only when the reverse tween finishes. When a PurchasePopup is current, BuyFullVersion
 * checks connectivity and store readiness and then opens a parent-control gate. Passing the gate
 * starts the purchase of the "AllInApps" product, and failing it raises OnCanceledPurchase.
 */
using System;
using DRARITEC.Bears;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DRARITEC.Bears.InApp;

namespace DRARITEC.UI
{
    public class PurchaseFullVersionPopup : Popup
    {
        public event System.Action OnCanceledPurchase;

        [SerializeField]
        private TweenPosition _moveTweener;

        [SerializeField]
        private GameObject _parentControlPrefab;

        private bool _isHiding;

        [UnityDI.Dependency]
        public InAppPurchaseManager InAppManager { private get; set; }

        public override void Awake()
        {
            base.Awake();

            // Registered once, it runs after every tween, both forward and reverse.
            _moveTweener.AddOnFinished(TweenComplete);
        }

        public override void Show()
        {
            _isHiding = false;

            _moveTweener.PlayForward();
        }

        public override void Hide()
        {
            _isHiding = true;

            _moveTweener.PlayReverse();
        }

        private void TweenComplete()
        {
            // A finished forward tween does nothing; only a finished slide-out destroys the popup.
            if (_isHiding)
            {
                base.Hide();

				_moveTweener.RemoveOnFinished(new EventDelegate(TweenComplete));
            }
        }

        public void BuyFullVersion()
        {
            // From any other popup, this only opens the purchase popup instead of buying.
            if (UiController.CurrentPopup is PurchasePopup)
            {
				if (InAppManager.HasInternetConnection() == false)
                {
                                UiController.ShowMessage(Localization.Get("MESSAGE_TITLE_NO_INTERNET"),
                                Localization.Get("MESSAGE_NO_INTERNET"), MessagePopup.MessagePopupButtonEnum.CloseButton);
                }
                else if (InAppManager.Inited == false)
                {
                    Debug.Log("InAppManager is not inited");
                    UiController.ShowMessage(Localization.Get("ERROR"),
                        Localization.Get("PURCHASE_FAILED"), MessagePopup.MessagePopupButtonEnum.CloseButton);
                }
                else
                {
                    // The product is stored on the manager so OnDone can buy it after the gate.
                    InAppManager.CurrentProduct = InAppManager.GetProductByPurchaseName("AllInApps");

                    UiController.HideCurrentPopup();
                    UiController.ShowPopup(_parentControlPrefab);
                    // Found by type after ShowPopup creates it; with more than one in the scene,
                    // FindObjectOfType returns just one of them.
                    ParentControlPopup parentControl = FindObjectOfType<ParentControlPopup>();
                    parentControl.Done += OnDone;
                }
            }
            else
            {
                UiController.ShowPurchasePopup("AllInApps");
            }
        }
        
        private void OnDone(ParentControlPopup sender, bool success)
        {
            // Unsubscribing first keeps later Done calls from the same gate, such as further wrong
            // taps, from running this again.
            sender.Done -= OnDone;

            UiController.HideCurrentPopup();

            if (success)
            {
                UiController.HidePurchaseFullVersionPopup();
                InAppManager.Purchase(InAppManager.CurrentProduct);
            }
            else
            {
                CanceledPurchase();
            }
        }

        private void CanceledPurchase()
        {
            if (OnCanceledPurchase != null)
            {
                OnCanceledPurchase();
            }
        }
    }
}
