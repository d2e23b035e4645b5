/*
 * Base popup bound into the scene through UnityDI. Setting IsActived calls the OnActived hook, and
 * while active, Update turns Escape into OnBackPressed. Close hides only if this popup is
 * UiController's current one, and Hide raises Hided before destroying the GameObject.
 */
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.UI
{
    public class Popup : SceneObject, IPopup
	{
        public event System.Action Hided;

		public bool IsActived { protected get { return _isActived; }
		    set
            {
                _isActived = value;
                OnActived();
            }
		}

		private bool _isActived;

		[UnityDI.Dependency]
		public UIController UiController { get; set; }

		public virtual void Show()
		{
		}

		public virtual void Close()
		{
			// A popup that is not current is left open.
			if(UiController.CurrentPopup.Equals(this))
			{
				UiController.HideCurrentPopup();
			}
		}

		public virtual void Hide()
		{
            // Hided fires before destruction, so listeners run while the object still exists.
            OnHided();
            NGUITools.Destroy(gameObject);
		}

        public virtual void StartAnimation()
        {
        }

        public virtual void FinishAnimation()
        {
        }

        public virtual void OnActived()
		{
		}

        public void CallMethodInParent(string message)
        {
            SendMessageUpwards(message);
        }

        private void OnHided()
        {
            if (Hided != null)
            {
                Hided();
            }
        }

        public void Update()
        {
            if (IsActived && Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackPressed();
            }
        }

        public virtual void OnBackPressed()
        {
        }
	}
}
