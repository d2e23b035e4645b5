/*
 * Reports each press of the UIButton on the same object to StatsCollector.ButtonPush under a
 * configured name. When the field is empty, the button object's name is used.
 */
using DRARITEC.Statistics;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Statistics {
	/// <summary>
	/// RequireComponent guarantees that the GetComponent call in Awake finds a button.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	internal class ButtonStatEvent : SceneObject {
		[SerializeField]
		private string _buttonName;

		[Dependency]
		public StatsCollector StatsCollector {
			private get; 
			set;
		}

		public string ButtonName {
			get { return _buttonName; }
			set { _buttonName = value; }
		}

		public override void Awake() {
			base.Awake();
			UIButton button = GetComponent<UIButton>();
			if (string.IsNullOrEmpty(_buttonName)) {
				_buttonName = button.name;
			}
			button.AddListener(OnButtonPressed);
		}

		private void OnButtonPressed() {
			StatsCollector.ButtonPush(_buttonName);
		}
	}
}
