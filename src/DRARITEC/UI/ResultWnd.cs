/*
 * End-of-level screen whose Start launches two independent timers. One reveals the optional
 * effects object after _startEffectDelay seconds. The other calls FinishLevel after
 * _finishLevelDelay seconds, and by default FinishLevel waits two more seconds before asking the
 * UI controller to return to the map. With the default values the map request comes about five
 * seconds after Start.
 */
using System.Collections;		using System.Text;
using DRARITEC.Audio;				using DRARITEC.Bears;
using DRARITEC.Statistics;			using DarkTonic.MasterAudio;
using DRARITEC.UI;					using UnityEngine;
using UnityDI;					using Bears.UnitPooling;
using DRARITEC.Bears.InApp;			using DRARITEC.Unity.Notifications;
using DRARITEC.UserInput;			using MovementEffects;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.UI
{	
	public class ResultWnd : SceneObject
	{
		protected MinigameBase	_minigameBase;

		[SerializeField] protected float  _startEffectDelay = 1.0f;
		[SerializeField] protected float  _finishLevelDelay = 3.0f;

		virtual public void Start()
		{
			// Looked up among the parents here, and ScorePopup reads it right after base.Start.
			_minigameBase = GetComponentInParent<MinigameBase>();

			StartCoroutine(StartEffect());
			StartCoroutine(Finish());
		}

		#region Dependencies
		[Dependency]
		public UIController UiController					{ get; set; }
		#endregion

		public GameObject _effects;
		bool _;
		IEnumerator StartEffect()
		{
			if (_effects != null)
			{
				yield return new WaitForSeconds(_startEffectDelay);

				_effects.SetActive(true);
			}
		}

		IEnumerator Finish()
		{
			yield return	new WaitForSeconds(_finishLevelDelay);
			FinishLevel();
		}

		virtual public void FinishLevel()
		{
			StartCoroutine(GoToMap());	
		}

		IEnumerator GoToMap()
		{
		    yield return new WaitForSeconds(2f);
			UiController.GoToMap();
		}
	}
}
