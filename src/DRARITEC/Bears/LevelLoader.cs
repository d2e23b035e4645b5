using System;
using System.Linq;
using DRARITEC.Bears.InApp;
using DRARITEC.Config;
using DRARITEC.State;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Holds the minigame list (recently played first) and shows the chosen minigame under itself.
    /// Start shows the most recently played purchased one.
    /// </summary>
    public class LevelLoader : SceneObject
    {
        private const string MinigamesPath = "Config/Generated/Minigames";

        [SerializeField]
        private GameObject _selectMinigameButton;

        private GameObject _minigameInstance;

        [Dependency]
        public IStateSerializer StateSerializer { private get; set; }

        [Dependency]
        public InAppPurchaseManager InAppManager { private get; set; }

        public MinigameItem[] MinigameItems { get; private set; }

        public SelectMinigameWnd SelectShapeWnd
        {
            get { return GetComponentInChildren<SelectMinigameWnd>(true); }
        }

        public virtual void Start()
        {
            if (MinigameItems == null)
            {
                LoadMinigames();
            }
            ShowMinigame(MinigameItems.First(item => InAppManager.IsPurchased(item.Name)).Name);
        }

        /// <summary>
        /// Items named in the saved progress come first, in its order; the others keep the list's
        /// order.
        /// </summary>
        public void LoadMinigames()
        {
            var items = JsonUtils.GetObjectFromJson<MinigameItem[]>(Resources.Load<TextAsset>(MinigamesPath).text);
            var recent = StateSerializer.LoadMinigamesProgress() ?? new string[0];
            MinigameItems = items.OrderBy(item => Array.IndexOf(recent, item.Name) < 0 ? recent.Length : Array.IndexOf(recent, item.Name)).ToArray();
        }

        /// <summary>
        /// Replaces the shown minigame and moves the item to the front of the saved order.
        /// </summary>
        public void ShowMinigame(string name)
        {
            var item = MinigameItems.First(i => i.Name == name);
            if (_minigameInstance != null)
            {
                Destroy(_minigameInstance);
            }
            _minigameInstance = NGUITools.AddChild(gameObject, Resources.Load<GameObject>(item.PathToResourcePrefab));

            MinigameItems = new[] { item }.Concat(MinigameItems.Where(i => i != item)).ToArray();
            StateSerializer.SaveMinigamesProgress(MinigameItems);
        }

        public void HideSelectMinigameButton()
        {
            _selectMinigameButton.SetActive(false);
        }
    }
}
