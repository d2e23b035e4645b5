using DRARITEC.Bears.InApp;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// An object that stays locked while its purchase is not made.
    /// </summary>
    public class InappDependentActivatableObject : ActivatableObject
    {
        [SerializeField]
        private string _purchaseName;

        [Dependency]
        public InAppPurchaseManager InAppManager { private get; set; }

        public bool IsLocked
        {
            get { return !InAppManager.IsPurchased(_purchaseName); }
        }
    }
}
