/*
 * Popup for the product held in the purchase manager's CurrentProduct. On Awake it fills the
 * price, title, description and sprite from the serialized entry whose ProductId matches that
 * product. BuyObject checks connectivity and store readiness, then hides the top popup and starts
 * the purchase. Closing the popup any other way raises OnCanceledPurchase, while the purchase path
 * clears that event first so its listeners get no cancel.
 */
using System;
using System.Linq;
using DRARITEC.Bears.InApp;
using DRARITEC.Unity.Notifications;
using UnityEngine;
using DRARITEC.ParentalControl;
using UnityDI;

namespace DRARITEC.UI
{
   public class PurchasePopup : WindowPopup
   {
      /// <summary>
      /// Per-product presentation row set in the inspector; the parent object of DescLabel is
      /// switched on only for the matched product.
      /// </summary>
      [Serializable]
      public class Entry
      {
         public string ProductId;
         public string SpriteName;
         public string TitleKey;
         public string DescKey;
         public UILabel DescLabel;
      }

      [SerializeField] private UISprite _sprite;
      [SerializeField] private UILabel _priceLabel;
      [SerializeField] private UILabel _titleLabel;
      [SerializeField] private Entry[] _entries;
      [SerializeField] private GameObject _parentControlPrefab;
      public event Action OnCanceledPurchase;

      #region Dependencies
      [Dependency]
      public InAppPurchaseManager InAppManager
      {
         protected get;
         set;
      }
      #endregion

      public override void Awake()
      {
         base.Awake();
         print(string.Format("PurchasePopup : localizedPrice = {0}, price = {1}, currency = {2}", InAppManager.CurrentProduct.LocalizedPrice, InAppManager.CurrentProduct.Price, InAppManager.CurrentProduct.Currency));
         // The localized format string receives the store price, and "xx" is used when the store
         // has no localized price.
         _priceLabel.text = string.Format(Localization.Get("INAPP_BUY"), InAppManager.CurrentProduct.LocalizedPrice ?? "xx");
         
         var entry = GetEntry();
         // With no matching entry the price label is still set, but the title, description and
         // sprite keep their prefab values.
         if(entry == null)
         {
            Debug.LogError("Can't find sprite name for product " + InAppManager.CurrentProduct.Id);
            return;
         }
         _titleLabel.text = Localization.Get(entry.TitleKey);
         entry.DescLabel.transform.parent.gameObject.SetActive(true);
         entry.DescLabel.text = Localization.Get(entry.DescKey);
         _sprite.spriteName = entry.SpriteName;
         _sprite.GetAtlasSprite();
      }

      private Entry GetEntry()
      {
         // SingleOrDefault throws if two entries share a ProductId, so each product id must appear
         // only once in _entries.
         return _entries.SingleOrDefault(e =>
              e.ProductId == InAppManager.CurrentProduct.Id);
      }

      public void BuyObject()
      {
         if (!InAppManager.HasInternetConnection()) {
            UiController.ShowMessage(Localization.Get("MESSAGE_TITLE_NO_INTERNET"), 
	            Localization.Get("MESSAGE_NO_INTERNET"),
               MessagePopup.MessagePopupButtonEnum.CloseButton);
	        return;
	    }

         if (!InAppManager.Inited) {
            Debug.Log("InAppManager is not inited");
            UiController.ShowMessage(Localization.Get("ERROR"), 
	            Localization.Get("PURCHASE_FAILED"),
               MessagePopup.MessagePopupButtonEnum.CloseButton);
	        return;
	    }

         // The top popup is hidden before the purchase is requested.
         UiController.HideCurrentPopup();
         OnDone();
      }

      private void OnDone(ParentControlPopup sender, bool success)
      {
         sender.Done -= OnDone;

         UiController.HideCurrentPopup();
         if(success)
         {
            OnCanceledPurchase = null;
            UiController.HidePurchaseFullVersionPopup();
             InAppManager.Purchase(InAppManager.CurrentProduct);
         }
         else
         {
            CanceledPurchase();
         }
      }

       private void OnDone()
       {
             // Clearing the event drops every cancel listener, so CanceledPurchase does nothing
             // for the rest of this popup's life.
             OnCanceledPurchase = null;
             UiController.HidePurchaseFullVersionPopup();
             InAppManager.Purchase(InAppManager.CurrentProduct);
       }

      public override void Close()
      {
         base.Close();
         // Close counts as a cancel, and WindowPopup.OnBackPressed also leads here.
         CanceledPurchase();
      }

      private void CanceledPurchase()
      {
         if (OnCanceledPurchase != null)
            OnCanceledPurchase();
      }
   }
}
