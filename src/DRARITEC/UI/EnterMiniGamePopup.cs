/*
 * Popup offering to enter a mini-game. SetEntry picks the preview sprite by entry name, and OnPlay
 * reports true when the player enters and false when the popup is closed.
 */
using System.Linq;
using UnityEngine;

namespace DRARITEC.UI
{
    public class EnterMiniGamePopup : WindowPopup 
    {
        [SerializeField]
        private UISprite _gameSprite;

        [SerializeField]
        private Entry[] _entries;

        private bool _isEntering;

        public event System.Action<bool> OnPlay;

        public void SetEntry(string entryName)
        {
            // SingleOrDefault throws if two entries share the name; no match leaves the sprite as
            // it was.
            var entry = _entries.SingleOrDefault(e => e.EntryName == entryName);
            if (entry != null)
            {
                _gameSprite.spriteName = entry.SpriteName;
            }
        }

        public void Enter()
        {
            // Only the first Enter on this instance acts, because the flag is never cleared here.
            if (_isEntering)
            {
                return;
            }
            _isEntering = true;

            UiController.HideCurrentPopup();

            if (OnPlay != null)
            {
                OnPlay(true);
            }
        }

        public override void Close()
        {
            base.Close();

            if (OnPlay != null)
            {
                OnPlay(false);
            }
        }

        [System.Serializable]
        public class Entry
        {
            public string EntryName;
            public string SpriteName;
        }
    }
}
