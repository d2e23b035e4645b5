/*
 * Fills each slot with a different randomly chosen wearable prefab. Once one of them is placed, it
 * records the success, slides the panel away and raises Hided. Placement is listened to from Start
 * when the wear tutorial is completed, otherwise only after SubscribeToEvents; Show plays the
 * slide-in tween.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Audio;
using DRARITEC.Statistics;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
  public class WearingObjectsPanel : SceneObject
  {
    public event Action<WearingObjectsPanel> Hided;

    [SerializeField]
    private PlacableObject[] _prefabs;
    [SerializeField]
    private GameObject[] _slots;

    private List<PlacableObject> _instances = new List<PlacableObject>();
    private TweenPosition _tweener;

    [Dependency]
    public StatsCollector StatsCollector { get; set; }

    public void Start()
    {
      _tweener = GetComponentInChildren<TweenPosition>();
      // Indices of prefabs not yet used; each slot removes one, so no prefab repeats and there
      // must be at least as many prefabs as slots. Example: with three prefabs and two slots, a
      // draw of 1 uses prefab 1 and leaves [0, 2] for the next slot.
      var indices = new List<int>(_prefabs.Length);
      for (int i = 0; i < _prefabs.Length; i++)
      {
        indices.Add(i);
      }

      for (int i = 0; i < _slots.Length; i++)
      {
        var slotIdx = UnityEngine.Random.Range(0, indices.Count);
        var objIdx = indices[slotIdx];
        indices.RemoveAt(slotIdx);

        var slot = _slots[i];

        var child = NGUITools.AddChild(slot, _prefabs[objIdx].gameObject);
        var instance = child.GetComponent<PlacableObject>();
        if (WearTutorial.IsCompleted)
        {
          instance.Placed += WearingObjectPlaced;
        }
        _instances.Add(instance);
      }
    }

    public void Show()
    {
      _tweener.PlayForward();
    }

    public void SubscribeToEvents()
    {
      foreach (var item in _instances)
      {
        item.Placed += WearingObjectPlaced;
      }
    }

    private void WearingObjectPlaced(PlacableObject placableObject)
    {
      // Each instance reports at most once per subscription, and the stats entry is named after
      // the placed object.
      placableObject.Placed -= WearingObjectPlaced;
      StatsCollector.MinigameSuccessfullyComplete("Wearing_" + placableObject.name);
      // Hiding and raising Hided only happen when a tween was found.
      if (_tweener != null)
      {
        Sound.ClothesBarHid.Play();
        _tweener.PlayReverse();
        OnHided();
      }
    }

    private void OnHided()
    {
      if (Hided != null)
      {
        Hided(this);
      }
    }
  }
}
