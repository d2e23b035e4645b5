/*
 * Holds one landscape tile's hero homes and the static heroes standing in them. Awake gathers
 * aerostat positioners, chicken spawn points and the chicken. Init must then run before any hero
 * lookup, since it fills the dictionaries keyed by HeroType and spawns a playable hero into each
 * of the three homes. SetStaicHeroEnabled switches a home between showing and hiding its static
 * figure, and DeactiveSoundHome mutes inactive heroes until the player enters their zone.
 */
using System.Collections.Generic;
using DRARITEC.Animation;
using UnityEngine;

namespace DRARITEC.Bears
{
    public class Tile : MonoBehaviour
    {
        private ChickenSpawnPoint[] _chickenSpawnPoints;
        private Chicken _chickenInstance;
        
        [SerializeField]
        private GameObject[] Quads;

        [SerializeField]
        private Transform _keshaHome;
        [SerializeField]
        private Transform _clodHome;
        [SerializeField]
        private Transform _foxHome;

        /// <summary>
        /// Filled only by Init; a lookup before Init, or for a type that no StaticHero child
        /// carries, throws KeyNotFoundException.
        /// </summary>
        private Dictionary<HeroTypes, StaticHero> _staticHeroes = new Dictionary<HeroTypes, StaticHero>();
        /// <summary>
        /// Local positions are recorded at Init, so they keep the original homes even after
        /// SetStaticHeroTransform moves a hero.
        /// </summary>
        private Dictionary<HeroTypes, Vector3> _homesPositions = new Dictionary<HeroTypes, Vector3>();
            
        public Chicken Chicken
        {
            get { return _chickenInstance; }
        }

        public AerostatPositioner[] AerostatPositions { get; private set; }
        public Transform KeshaHome { get { return _keshaHome; } }
        public Transform ClodHome { get { return _clodHome; } }
        public Transform FoxHome { get { return _foxHome; } }

        public void Awake()
        {
            AerostatPositions = GetComponentsInChildren<AerostatPositioner>();

            _chickenSpawnPoints = GetComponentsInChildren<ChickenSpawnPoint>();
            _chickenInstance = GetComponentInChildren<Chicken>();
        }


        public void SetStaicHeroEnabled(HeroTypes heroType, bool isEnabled)
        {
           StaticHero staticHero = _staticHeroes[heroType]; 

            // Activating first matters because GetComponentInChildren skips inactive objects, so
            // the PlayerControl lookup below would otherwise return null.
            if (isEnabled)
            {
                staticHero.gameObject.SetActive(true);
                staticHero.OnEnabledChanged(true);

                PlayerControl playerControl = staticHero.GetComponentInChildren<PlayerControl>();
                if (playerControl != null)
                {
                    playerControl.CharacterController.enabled = false;

                    if (staticHero.InteractableObject != null)
                    {
                        playerControl.TakeObject(staticHero.InteractableObject);
                    }
                }
            }
            else
            {
                staticHero.OnEnabledChanged(false);

                PlayerControl playerControl = staticHero.GetComponentInChildren<PlayerControl>();
                if (playerControl != null)
                {
                    playerControl.CharacterController.enabled = true;

                    if (staticHero.InteractableObjectSlot != null)
                    {
                        playerControl.ReturnObject(staticHero.InteractableObjectSlot);
                    }
                }
                // Deactivation comes last so the PlayerControl under it can still be found and
                // restored first.
                staticHero.gameObject.SetActive(false);
            }
        }

        public StaticHero GetStaticHero(HeroTypes heroesType)
        {
            return _staticHeroes[heroesType];
        }

        public Vector3 GetStaticHeroPositionInTile(HeroTypes heroeType)
        {
            return _homesPositions[heroeType];
        }

        /// <summary>
        /// Places one hero at another hero's recorded home; for example, heroToBeSet Fox with home
        /// Kesha puts the Fox figure at Kesha's original local position.
        /// </summary>
        public void SetStaticHeroTransform(HeroTypes heroToBeSet, HeroTypes home)
        {
            _staticHeroes[heroToBeSet].transform.localPosition = _homesPositions[home];
        }

        public void Init(PlayerControl[] Heroes)
        {
            foreach (var staticHero in GetComponentsInChildren<StaticHero>())
            {
                // Dictionary.Add throws on a repeated HeroType, so each type may appear once among
                // the children and Init may run only once.
                _staticHeroes.Add(staticHero.HeroType, staticHero);
                _homesPositions.Add(staticHero.HeroType, staticHero.transform.localPosition);
            }

            Transform[] Homes = { KeshaHome, ClodHome, FoxHome };

            // Heroes must hold at least three prefabs in the same order as Homes (0 Kesha, 1 Clod,
            // 2 Fox), and each home needs a StaticHero on its own transform.
            for (int i = 0; i < 3; i++)
            {
                StaticHero staticHero = Homes[i].GetComponent<StaticHero>();
                PlayerControl instantiatedHero = Instantiate(Heroes[i]);
                instantiatedHero.name = instantiatedHero.name.Replace("(Clone)", string.Empty);
                staticHero.Init(instantiatedHero);
            }
        }

        public void DeactiveSoundHome()
        {
            Transform[] Homes = { KeshaHome, ClodHome, FoxHome };

            foreach (var home in Homes)
            {
                StaticHero staticHero = home.GetComponentInChildren<StaticHero>();

                // The hero the player currently controls keeps its animation, shadow and zone
                // untouched.
                if (EndlessLandscape.Instance.ActiveHero.HeroType == staticHero.HeroType)
                {
                    continue;
                }

                BaseAnimationController animator = home.GetComponentInChildren<BaseAnimationController>();

                Animator animatorHero = animator.gameObject.GetComponentInChildren<Animator>();
                animator.Disable();
                animatorHero.enabled = false;
                staticHero.PlayerControl.SetShadowEnabled(false);

                InteractiveZone soundZone = home.GetComponent<InteractiveZone>();
                soundZone.OnEnter.Add(new EventDelegate(delegate()
                {
                    animatorHero.enabled = true;
                    staticHero.PlayerControl.SetShadowEnabled(true);
                    animator.Enable();
                }));

                // Leaving the zone hides the shadow and disables the controller but leaves the
                // Animator enabled.
                soundZone.OnExit.Add(new EventDelegate(delegate()
                {
                    staticHero.PlayerControl.SetShadowEnabled(false);
                    animator.Disable();
                }));

                soundZone.OnStay.Add(new EventDelegate(delegate()
                {
                    animatorHero.enabled = true;
                    staticHero.PlayerControl.SetShadowEnabled(true);
                    animator.Enable();
                    // Clearing OnStay makes this re-enable run only on the first stay
                    // notification.
                    soundZone.OnStay.Clear();
                }));
            }
        }
    }
}
