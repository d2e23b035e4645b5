/*
 * Turns a slider drag released at 0.8 or more into completion: the slider animates to full, then
 * Complete is raised and the inspector-set actions run. Awake hooks the drag-finished callback,
 * and OnComplete starts the fill coroutine only once per component.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DRARITEC.Bears {
  public class WearingSlider : MonoBehaviour {
    #region Data fields

    #region Data fields - Serialized Fields

    [SerializeField]
    private EventDelegate OnCompleteActions;

    #endregion

    #region Data fields - Variables

    private bool _isComplete;
    private UISlider _slider;
    #endregion
    #endregion

    #region Events - Callbacks

    public event Action Complete;

    public void Awake() {
      _slider = GetComponent<UISlider>();
      _slider.onDragFinished += DragFinished;
    }

    private void DragFinished() {
      if (_slider.value >= 0.8f) {
        var ws = _slider.GetComponent<WearingSlider>();

        if (ws != null)
          ws.OnComplete();
      }
    }

    private IEnumerator CompleteSliderCoroutine() {
      var time = 0.0f;
      var startValue = _slider.value;

      while (time < 1.0f) {
        // At 60 fps each frame adds 0.05, so the fill takes about 20 frames; Mathf.Lerp clamps t,
        // so an overshoot still lands on exactly 1.
        time += Time.deltaTime * 3;

        _slider.value = Mathf.Lerp(startValue, 1.0f, time);

        yield return new WaitForEndOfFrame();
      }

      if (Complete != null)
        Complete();

      OnCompleteActions.Execute();
    }

    #endregion

    #region Events - Event handlers

    public void OnComplete() {
      if (_isComplete)
        return;

      _isComplete = true;

      StartCoroutine(CompleteSliderCoroutine());
    }
    #endregion
  }
}
