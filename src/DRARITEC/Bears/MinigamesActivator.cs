/*
 * Gathers distances reported for each minigame during a frame. In LateUpdate, if the smallest of
 * them is above the threshold, it raises OnActiveted, marks that minigame active in the config,
 * and then empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace DRARITEC.Bears {
    public class MinigamesActivator : MonoBehaviour {
        private readonly Dictionary<MiniGame, List<float>> _distanceToMinigame = new Dictionary<MiniGame, List<float>>();
        [SerializeField] float _distanceForActiveted = 15f;
        public event Action<MiniGame> OnActiveted;
        public void AddDistance(MiniGame miniGame, float distance) {
            if(!_distanceToMinigame.ContainsKey(miniGame))
                _distanceToMinigame.Add(miniGame, new List<float>());
            _distanceToMinigame[miniGame].Add(distance);
        }
        private void LateUpdate() {
            foreach (var d in _distanceToMinigame) {
                if (d.Value.Count > 0) {
                    // With reports of 20 and 16, the minimum of 16 exceeds 15, so it fires; 20 and
                    // 10 do not. With no subscriber the config is not updated either.
                    if (d.Value.Min() > _distanceForActiveted && OnActiveted != null) {
                        OnActiveted(d.Key);
                        Config.BearsConfig.ActivedMiniGame(d.Key, true);
                    }
                    d.Value.Clear();
                }
            }
        }
    }
}
