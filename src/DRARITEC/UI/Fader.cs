/*
 * Base class for screen faders that track a fade state and toggle UI input. FadeIn disables the UI
 * and FadeOut starts the reverse, while subclasses start the visual effect. OnFadeComplete, called
 * when that effect ends, advances FadingIn to FadedIn or FadingOut to FadedOut, and re-enables the
 * UI only after a fade-out.
 */
using DRARITEC.Audio;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.UI
{
    public abstract class Fader : SceneObject
    {
        public int Id;
        public bool FadeComplete;

        public FaderStates CurrentState { get; private set; }
        [SerializeField]
        private Sound _soundFadeIn = Sound.None;
        [SerializeField]
        private Sound _soundFadeOut = Sound.None;

        [UnityDI.Dependency]
        public UIController UiController { private get; set; }

        public virtual void FadeIn()
        {
            UiController.DisableUi();

            FadeComplete = false;
            CurrentState = FaderStates.FadingIn;
            _soundFadeIn.Play();
        }

        public virtual void FadeOut()
        {
            FadeComplete = false;
            CurrentState = FaderStates.FadingOut;
            _soundFadeOut.Play();
        }

        public void OnFadeComplete()
        {
            if (CurrentState == FaderStates.FadingIn)
            {
                CurrentState = FaderStates.FadedIn;
            }
            // This is not an else branch, but a state just set to FadedIn cannot match here. A
            // call while already faded changes only FadeComplete.
            if (CurrentState == FaderStates.FadingOut)
            {
                CurrentState = FaderStates.FadedOut;

                UiController.EnableUi();
            }

            FadeComplete = true;
        }

        public enum FaderStates
        {
            FadingIn, 
            FadedIn,
            FadingOut,
            FadedOut
        }
    }
}
