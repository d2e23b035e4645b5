/*
 * Runs a wear sub-minigame around a zipper slider. The slider's value is clamped to a configured
 * range and a zipping sound plays as it moves after initialization; reaching the maximum locks it
 * there and completes the minigame.
 */
using DRARITEC.Audio;
using UnityEngine;

namespace DRARITEC.Bears
{
  public class ZipperWnd : WearSubMinigame
  {
    [SerializeField]
    private float _minSliderValue;
    [SerializeField]
    private float _maxSliderValue = 1f;
    private UISlider _slider;

    public override void Awake()
    {
      base.Awake();
      _slider = GetComponentInChildren<UISlider>();
    }

    public override void Start()
    {
      base.Start();

      // The flag added here is what locks the slider once it reaches the maximum.
      var activableObject = _slider.gameObject.AddComponent<SimpleActivableObject>();
      activableObject.IsActive = true;
    }

    protected override void InitSliders()
    {
      base.InitSliders();
      _slider.value = 0;
    }

    public override void SliderValueChanged(UISlider slider)
    {
      base.SliderValueChanged(slider);

      var activableObject = _slider.GetComponent<SimpleActivableObject>();
      // Once locked, any further change snaps the slider back to the maximum.
      if (activableObject != null && !activableObject.IsActive)
      {
        if (activableObject != null)
        {
          activableObject.IsActive = false;
        }

        _slider.value = _maxSliderValue;
      }
      else
      {
        _slider.value = Mathf.Clamp(_slider.value, _minSliderValue, _maxSliderValue);

        if (_slider.value == _maxSliderValue && activableObject != null)
        {
          activableObject.IsActive = false;
        }

        if (IsInitialized)
        {
          Sound.ZipperFasten.PlayAfterStop();
        }
      }
    }

    public void Update()
    {
      // OnCompleted is called on every frame while the slider stays at or above the maximum.
      if (_slider != null && _slider.value >= _maxSliderValue)
      {
        OnCompleted();
      }
    }
  }
}
