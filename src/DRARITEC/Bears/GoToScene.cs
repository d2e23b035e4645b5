/*
 * Sends the player to the scene named SceneName. GotoScene does nothing while the map is disabled.
 * With a CheckEnterToMiniGame assigned, it waits for that check's answer and loads only on a yes.
 * Otherwise it loads at once. RunScene clears the hero's animation event, saves game state, raises
 * the static SceneChanging event and asks UIController to load the scene with Playlist.
 */
using System;
using System.Collections;
using DRARITEC.Audio;
using DRARITEC.Bears.InApp;
using DRARITEC.Zalravio.UI;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
    public class GoToScene : SceneObject
    {
        public string SceneName;

        [SerializeField]
        private CheckEnterToMiniGame _checkEnterToMiniGame;

        public static event Action SceneChanging;

        public Playlist Playlist { get; set; }

        [Dependency]
        public UIController UiController { get; set; }

        [Dependency]
        public InAppPurchaseManager InAppManager { private get; set; }

        [Dependency]
        public SceneController SceneController { get; set; }

        public CheckEnterToMiniGame CheckEnterToMiniGame
        {
            get { return _checkEnterToMiniGame; }
        }

        public bool CanGotoScene
        {
            // This is true when the scene has no purchase id in the in-app table, as well as when
            // its product is bought.
            get { return InAppManager.IsPurchased(SceneName); }
        }

        public void OnSceneChanging()
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if a handler unsubscribes.
            var tmp = SceneChanging;
            if (tmp != null)
            {
                tmp();
            }
        }

        public void GotoScene()
        {
            if (UiController.IsMapDisabled)
            {
                return;
            }

            if (_checkEnterToMiniGame != null)
            {
                // OnEnter removes itself when it fires, so each check gets exactly one callback
                // from this handler.
                _checkEnterToMiniGame.OnEnter += OnEnter;
                _checkEnterToMiniGame.CheckEnter(SceneName);
            }
            else
            {
                RunScene();
            }
        }

        private void OnEnter(bool play)
        {
            _checkEnterToMiniGame.OnEnter -= OnEnter;

            if (play)
            {
                RunScene();
            }
        }

        private void RunScene()
        {
            EndlessLandscape.Instance.ActiveHero.CurrentAnimationEvent = null;
            // State is saved before SceneChanging listeners run and before the load starts, while
            // the current scene's objects still exist.
            SceneController.SaveGameState();
            OnSceneChanging();
            UiController.GotoScene(SceneName, Playlist);
        }

        private IEnumerator GoToSceneCoroutine()
        {
            yield return new WaitForSeconds(1f);

            UiController.GotoScene(SceneName, Playlist);
        }
    }
}
