/*
 * Pairs an FX prefab with the name FXContainer uses to find it in Play, Stop and
 * GetMountPointsCount.
 */
using System;
using DRARITEC.Unity;
using UnityEngine;


namespace DRARITEC.Animation
{
    [Serializable]
    public class FXContainerEntry
    {
        #region Properties
        #region Public
        [SerializeField] public PrefabFX PrefabFX;
        [SerializeField] public string EntryName;
        #endregion Public
        #endregion Properties
    }

}
