/*
 * A scene object that survives scene loads and passes banner calls to an injected IBannerSystem,
 * recording in Inited that Init has been called.
 */
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Zalravio.Banner
{
    public class BannerManager : SceneObject
    {
        [Dependency]
        public IBannerSystem BannerSystem { private get; set; }

        public bool BannerVisible
        {
            // This reads straight through to the injected system, so the dependency must be
            // injected before it is read.
            get { return BannerSystem.BannerVisible; }
        }

        public bool Inited { get; private set; }

        public override void Awake()
        {
            base.Awake();
            // This runs after the base Awake and keeps the manager's game object alive across
            // scene loads.
            DontDestroyOnLoad(gameObject);
        }

        public void Init()
        {
            BannerSystem.Init();
            Inited = true;
        }

        public void ShowBannerIfPossible()
        {
            BannerSystem.ShowBannerIfPossible();
        }
    }
}
