/*
 * Drives a tiled landscape map. In play mode, Start loads a saved GameState and does one of two
 * things: it restores the active hero and its position, or, on a clean map, it waits for a touch
 * on the static Kesha before attractions are set up. The class tracks which named attractive
 * objects have been visited, picks a random unvisited name, and points the AttractionPointer at
 * the nearest object with that name. Each frame it blends sky, background and fog colors from the
 * four quads nearest the active hero. State is saved on quit and pause, and the map and camera
 * follower are exposed through statics.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Awake, Start and Update also run in the editor; each checks Application.isPlaying, so base
    /// calls, state loading and per-frame coloring happen only in play mode, while Start's shader
    /// and mesh-bounds setup runs in both.
    /// </summary>
    [ExecuteInEditMode()]
    public class EndlessLandscape : EndlessTiles
    {
        #region Serialized fields
        /// <summary>
        /// Handed to every Tile's Init right after the base class instantiates the tiles.
        /// </summary>
        [SerializeField]
        private PlayerControl[] _heroesPrefabs;

        /// <summary>
        /// Read once in Start to choose between DistortionAmount and zero for the global shader
        /// vector; setting IsDistortionEnabled later does not push a new value.
        /// </summary>
        [SerializeField]
        private bool _isDistortionEnabled;
        #endregion Serialized fields

        /// <summary>
        /// Includes inactive children, and several objects may share one Name, which is why visited
        /// tracking and selection work by name; it stays an empty array on a clean map until Kesha
        /// is touched.
        /// </summary>
        private AttractiveObject[] _attractiveObjects;
        private GameState _mapState = new GameState();
        private MapBackground _mapBackground;

        /// <summary>
        /// Squared diagonal of a quad one third of the tile width, e.g. tile width 30 gives side 10
        /// and 10*10*2 = 200.
        /// </summary>
        private float _quadSqrDiagonal;
        private float _quadSideLength;
        private Quad[] _quads;
        private MeshFilter[] _meshes;
        
        // read from a persitent state.
        private HeroTypes _activeHeroType;

        // read from a persitent state.
        private Vector3 _activeHeroPos;


        #region Public fields

        /// <summary>
        /// Assigned in Awake, so the last instance to wake is the one exposed.
        /// </summary>
        public static EndlessLandscape Instance;

        public GameObject Aerostat;

        /// <summary>
        /// Indexed by (int)HeroTypes in the pool methods, so element order has to match the enum
        /// values.
        /// </summary>
        public PlayerControl[] Heroes;

        /// <summary>
        /// Found in Start before LoadGameState runs; AttractionPointer, LoadGameState and
        /// InitActiveHero all go through it.
        /// </summary>
        public static FollowObject FollowObject;
        #endregion Public fields

        #region Public properties
        [Dependency]
        public DRARITEC.UI.UIController UiController { get; set; }

        [Dependency]
        public DRARITEC.State.IStateSerializer StateSerializer { get; set; }


        /// <summary>
        /// Depends on the static FollowObject, so it can only be read once Start has found that
        /// object.
        /// </summary>
        public AttractionPointer AttractionPointer
        {
            get
            {
                return FollowObject.AttractionPointer;
            }
        }

        /// <summary>
        /// Set by GetUnvisitedAttractions; null when no candidate attraction remains.
        /// </summary>
        public AttractiveObject CurrentAttraction { get; private set; }

        public GameState MapState
        {
            get
            {
                return _mapState;
            }
        }

        /// <summary>
        /// Pushed to the global "distortionAmount" shader vector only once, in Start.
        /// </summary>
        public Vector3 DistortionAmount;

        public bool IsDistortionEnabled
        {
            get
            {
                return _isDistortionEnabled;
            }
            set
            {
                _isDistortionEnabled = value;
            }
        }
        #endregion Public properties

        #region Aerostat control

        public void PlaceAerostatAtPoint(Vector3 pos)
        {
            Aerostat.transform.position = pos;
        }
        #endregion Aerostat control

        #region Heroes pool

        /// <summary>
        /// Stores the hero in its type's slot, replacing whatever was there, and deactivates it;
        /// GetHeroFromPool reactivates the same slot.
        /// </summary>
        public void PutHeroToPool(PlayerControl hero)
        {
            var index = (int)hero.HeroType;
            Heroes[index] = hero;
            hero.gameObject.SetActive(false);
        }

        public PlayerControl GetHeroFromPool(HeroTypes heroType)
        {
            var index = (int)heroType;
            var hero = Heroes[index];
            hero.gameObject.SetActive(true);

            return hero;
        }

        #endregion Heroes pool

        #region Tile methods
        /// <summary>
        /// Rebuilt with GetComponent on every tile object each time it is read, and several methods
        /// below read it more than once per call.
        /// </summary>
        public Tile[] Tiles 
        {
            get 
            {
                return _tileObjects.Select(t => t.GetComponent<Tile>()).ToArray();
            }
        }

        /// <summary>
        /// Sorts all tiles by squared distance; returns null when there are no tiles.
        /// </summary>
        public Tile GetNearestTile(Vector3 position)
        {
            return Tiles.OrderBy(t => Vector3.SqrMagnitude(t.transform.position - position)).FirstOrDefault();
        }
        #endregion Tile methods

        #region Hero

        public PlayerControl ActiveHero { get; set; }
        #endregion Hero

        #region Methods  
        /// <summary>
        /// The hero to save is ActiveHero, else the one animated hero (SingleOrDefault expects at
        /// most one), else Heroes[0], which is then also marked controlled.
        /// </summary>
        public void SaveGameState()
        {
            if (_mapState == null)
            {
                _mapState = new GameState();
            }

            var hero = this.ActiveHero;

            if (hero == null)
            {
                if (Heroes.Any(h => h.IsCurrentlyAnimated))
                {
                    hero = Heroes.SingleOrDefault(h => h.IsCurrentlyAnimated);
                }
            }

            if (hero == null)
            {
                hero = Heroes[0];
                Heroes[0].IsControlled = true;
            }

            // LoadGameState discards any state whose stored version differs from GameMain.Version.
            _mapState.LastLaunchedVersion = GameMain.Version;

            _mapState.ActiveHero = hero.HeroType;

            // While the hero is inside an animation event, the event's OutsidePoint is saved, or
            // the event's own position when it has none, so a reload places the hero there instead
            // of mid-animation.
            if (hero.CurrentAnimationEvent != null)
            {
                if (hero.CurrentAnimationEvent.OutsidePoint != null)
                {
                    _mapState.ActiveHeroPosition = hero.CurrentAnimationEvent.OutsidePoint.position;
                }
                else
                {
                    _mapState.ActiveHeroPosition = hero.CurrentAnimationEvent.transform.position;
                }
            }
            else
            {
                _mapState.ActiveHeroPosition = hero.transform.position;
            }

            // Tells LoadGameState to restore this hero instead of starting a clean map.
            _mapState.IsDurty = true;

            StateSerializer.Save(_mapState);
        }

        /// <summary>
        /// Availability filtering depends on the active hero's type, so the target is re-picked
        /// after a switch; the returned list is discarded.
        /// </summary>
        public void OnActiveHeroChanged()
        {
            this.UpdateUnvisitedAttractions();
        }

        public void UpdateUnvisitedAttractions()
        {
            this.GetUnvisitedAttractions();
        }

        /// <summary>
        /// Uses the hero matching the loaded type; only the Heroes[0] fallback is also assigned to
        /// ActiveHero. All heroes are first released and their static copies shown on every tile.
        /// The camera then follows the chosen hero, that hero's static copy is hidden, and only the
        /// controlled hero stays active.
        /// </summary>
        private void InitActiveHero()
        {
            var hero = Heroes.SingleOrDefault(h => h.HeroType == _activeHeroType);
            if (hero == null)
            {
                hero = Heroes[0];
                this.ActiveHero = hero;
            }

            hero.transform.position = _activeHeroPos;

            foreach (var h in Heroes)
            {
                h.IsControlled = false; // we are going to toggle switch heroes, so lets start with hold every hero.
                var heroType = h.HeroType;
                foreach (var t in Tiles)
                {
                    t.SetStaicHeroEnabled(heroType, true);
                }
            }

            // The follower is moved onto the hero before it starts following, so the camera does
            // not travel from its old spot.
            FollowObject.transform.position = hero.transform.position;
            FollowObject.FollowObj = hero.gameObject;
            hero.IsControlled = true;

            hero.gameObject.SetActive(true); // enable active hero

            // we moved hero into right positon, so now we can disable static hero.
            foreach (var t in Tiles)
            {
                t.DeactiveSoundHome();
                t.SetStaicHeroEnabled(hero.HeroType, false);
            }

            // Only the hero marked controlled above remains an active GameObject.
            foreach (var h in Heroes)
            {
                h.gameObject.SetActive(h.IsControlled);
            }
        }

        public void LoadGameState()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            Debug.Log("Loading game state");

            _mapState = StateSerializer.Load() ?? new GameState();

            // The counter is incremented before the version check, and the attraction pointer is
            // shown from the third entry on: a stored 2 becomes 3 > 2. A version reset below
            // replaces the whole state, so the counter then restarts from zero.
            if (++_mapState.MapEnteringsCounter > 2)
            {
                this.AttractionPointer.gameObject.SetActive(true);
            }

            Debug.Log("Previous version is " + _mapState.LastLaunchedVersion + " current version is " + GameMain.Version);

            // A missing or different version gives a fresh GameState whose IsDurty is false, which
            // sends the load down the clean-map branch.
            if (string.IsNullOrEmpty(_mapState.LastLaunchedVersion) || _mapState.LastLaunchedVersion != GameMain.Version)
            {
                Debug.Log("Resetting map state");

                _mapState = new GameState();
            }

            if (_mapState.IsDurty)
            {
                // Kept for InitActiveHero, which places the hero of this type at this position.
                _activeHeroType = _mapState.ActiveHero;
                _activeHeroPos = _mapState.ActiveHeroPosition;
            }
            else
            {
                foreach (var t in Tiles)
                {
                    t.SetStaicHeroEnabled(HeroTypes.Kesha, true); // housenewa always begin with Kesha.
                }

                foreach (var h in Heroes)
                {
                    h.gameObject.SetActive(false);
                }

                // The camera follows the start marker of the static Kesha on the first tile until
                // that Kesha is touched.
                var kesha = Tiles[0].GetStaticHero(HeroTypes.Kesha);
                FollowObject.FollowObj = kesha.CameraPositionAtStart.gameObject;

                // if player tap on kesha in the beginning then switch esha to player's controlled
                kesha.PlayerControl.Touched += this.PlayerControlTouchedWhenMapIsClean;

                // in the housenewley map eraser mini games disabled. switch it ON.
                Config.BearsConfig.ActivedMiniGame(MiniGame.EraserAutumn, true);
                Config.BearsConfig.ActivedMiniGame(MiniGame.EraserSnow, true);
                Config.BearsConfig.ActivedMiniGame(MiniGame.EraserStones, true);
                
                // No attraction can be selected until PlayerControlTouchedWhenMapIsClean runs
                // InitAttractiveObjects.
                this._attractiveObjects = new AttractiveObject[0];

                // Skips InitActiveHero and InitAttractiveObjects for a clean map.
                return;
            }

            this.InitActiveHero();
            this.InitAttractiveObjects();
            
            Debug.Log("Game state loaded");
        }

        private void InitAttractiveObjects()
        {
            this._attractiveObjects = GetComponentsInChildren<AttractiveObject>(true);

            // Guarantees the list exists before the coroutine and GetUnvisitedAttractions call
            // Contains on it.
            if (this._mapState.VisitedAttractions == null)
            {
                this._mapState.VisitedAttractions = new List<string>();
            }

            // because GameObject.FindObjectsOfType does'n work in editor mode (OnValidate), uses another way to load attractions.
            this.StartCoroutine(this.LoadAttractionsAtStartCoroutine());
        }

        private IEnumerator LoadAttractionsAtStartCoroutine()
        {
            // Subscribing and selecting wait until the end of the current frame.
            yield return new WaitForEndOfFrame();

            // Distinct drops repeated references only; different objects with the same Name each
            // get a subscription.
            foreach (var attraction in _attractiveObjects.Distinct())
            {
                attraction.AttractiveObjectVisited += AttractiveObjectVisited;
            }
            this.GetUnvisitedAttractions();
        }

        private void PlayerControlTouchedWhenMapIsClean()
        {
            // While the map is disabled the touch is ignored and the handler stays subscribed, so
            // a later touch can still start the game.
            if (UiController.IsMapDisabled)
            {
                return;
            }

            var kesha = Tiles[0].GetStaticHero(HeroTypes.Kesha);
            // Unsubscribing here makes the clean-map start run at most once.
            kesha.PlayerControl.Touched -= this.PlayerControlTouchedWhenMapIsClean;

            _activeHeroType = HeroTypes.Kesha;
            // Heroes[0] becomes ActiveHero here, matching the type set just above.
            ActiveHero = Heroes[0];
            this.InitAttractiveObjects();
            kesha.ExitFromHome();

            foreach (var tile in Tiles)
            {
                tile.DeactiveSoundHome();
            }
        }

        protected override void InstantiateTiles()
        {
            base.InstantiateTiles();

            foreach (var item in this.Tiles)
            {
                item.Init(_heroesPrefabs);
            }
        }

        /// <summary>
        /// Keeps objects whose Name is not visited. By default it also requires IsAvailable, an
        /// InteractiveZone allowing the active hero's type (objects without a zone pass) and no
        /// locked InappDependentActivatableObject. Callers here ignore the returned list.
        /// </summary>
        private List<AttractiveObject> GetUnvisitedAttractions(bool exceptNotAvailable = true)
        {
            var unvisitedAttractiveObjects = this._attractiveObjects.Where(attr => !_mapState.VisitedAttractions.Contains(attr.Name)).Distinct();
            if (exceptNotAvailable)
            {
                unvisitedAttractiveObjects = unvisitedAttractiveObjects.Where(attr => attr.IsAvailable);
                unvisitedAttractiveObjects = unvisitedAttractiveObjects.Where(attr => attr.InteractiveZone != null ? attr.InteractiveZone.AvailableFor.Contains(this.ActiveHero.HeroType) : true);            
                unvisitedAttractiveObjects = unvisitedAttractiveObjects.Where(attr => attr.GetComponent<InappDependentActivatableObject>() != null ? !attr.GetComponent<InappDependentActivatableObject>().IsLocked : true);
            }

            var availableNames = unvisitedAttractiveObjects.Select(ua => ua.Name).ToList();

            // Picks from names, not distinct names, so with candidates A, B, B the index
            // Random.Range(0, 3) lands on B two times out of three.
            var selectedName = availableNames.Count() == 0 ? null : availableNames.ElementAt(Random.Range(0, availableNames.Count()));

            // Among objects with the chosen name, the one nearest the active hero becomes the
            // target; this needs ActiveHero to be set.
            CurrentAttraction = selectedName == null ? null : unvisitedAttractiveObjects.Where(attr => attr.Name == selectedName).OrderBy(attr => Vector3.SqrMagnitude(attr.transform.position - ActiveHero.transform.position)).First();
            this.AttractionPointer.Target = CurrentAttraction;

            return unvisitedAttractiveObjects.ToList();
        }

        public void AttractiveObjectVisited(AttractiveObject attraction)
        {
            // Every object sharing the visited name is unsubscribed, so its duplicates cannot
            // report the same visit again.
            var attractions = this._attractiveObjects.Where(ao => ao.Name == attraction.Name);
            foreach (var attr in attractions)
            {
                attr.AttractiveObjectVisited -= AttractiveObjectVisited;
            }

            // Guards against adding the same name twice.
            if (!_mapState.VisitedAttractions.Contains(attraction.Name))
            {
                _mapState.VisitedAttractions.Add(attraction.Name);
            }

            GetUnvisitedAttractions();
        }
        #endregion Methods

        #region Application events
        public override void Awake()
        {
            Instance = this;

            // Looked up even in the editor; Update tolerates it being absent.
            _mapBackground = FindObjectOfType<MapBackground>();
            
            if (Application.isPlaying)
            {
                base.Awake();
            }
        }

        public override void OnApplicationQuit()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            // The base quit handling runs before the state is saved.
            base.OnApplicationQuit();
            SaveGameState();
        }

        public void OnApplicationPause()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            // Saves the current state whenever this is called in play mode.
            SaveGameState();
        }

        public override void Start()
        {
            FollowObject = FindObjectOfType<FollowObject>();

            if (Application.isPlaying)
            {
                base.Start();
                LoadGameState();
            }

            Shader.SetGlobalVector("distortionAmount", IsDistortionEnabled ? DistortionAmount : Vector3.zero);

            this._meshes = GetComponentsInChildren<MeshFilter>();
            for (int i = 0; i < _meshes.Length; i++)
            {
                Bounds bounds = _meshes[i].mesh.bounds;
                // Grows each bounds size by 4 along y around the same center, so the box reaches 2
                // units further up and down, e.g. height 1 becomes 5.
                _meshes[i].mesh.bounds = new Bounds(bounds.center, bounds.size + Vector3.up * 4.0f);
            }

            this._quads = GetComponentsInChildren<Quad>();
            // Each quad's side is a third of the tile width, e.g. width 30 gives 10.
            this._quadSqrDiagonal = (_tileSize.x / 3) * (_tileSize.x / 3) *2;
            this._quadSideLength = _tileSize.x / 3;
        }

        public override void Update()
        {
            if (Application.isPlaying)
            {
                base.Update();

                if ((this.ActiveHero != null))
                {

                    // All quads are re-sorted by distance to the hero every frame; the blend reads
                    // the four nearest, so at least four quads are needed.
                    var orderedQuads = _quads.OrderBy(quad => Vector3.SqrMagnitude(quad.transform.position - ActiveHero.transform.position)).ToArray();
                    var bgColor = GetLerp4BgColor(orderedQuads);
                    var fogColor = GetLerp4FogColor(orderedQuads);
                    var imgColor = GetLerp4ImgColor(orderedQuads);

                    if (_mapBackground != null)
                    {
                        // The sky gets the BgSkyColor blend and the background the BgImgColor
                        // blend; fog is changed only when a MapBackground was found.
                        _mapBackground.SetSkyColor(imgColor);
                        _mapBackground.SetBacgroundColor(bgColor);
                        RenderSettings.fogColor = fogColor;
                    }
                }
            }
        }        

        private Color GetLerp4BgColor(Quad[] orderedQuads)
        {
            return this.GetLerp4Color(orderedQuads, "Background");
        }

        private Color GetLerp4FogColor(Quad[] orderedQuads)
        {
            return this.GetLerp4Color(orderedQuads, "Fog");
        }

        /// <summary>
        /// Offsets from the nearest quad are projected onto the directions toward quads 1 and 2.
        /// The projection is measured in half-distances, then halved again when used, which gives a
        /// fraction of the full distance. Example: q0 at 0, q1 at (10,0,0), hero at (3,0,0) gives
        /// lerpPoint1 = 3/5 = 0.6, so coeff1 = 0.6 and t = 0.3, i.e. 3 of 10 units. Color.Lerp
        /// clamps t to 0..1.
        /// </summary>
        private Color GetLerp4Color(Quad[] orderedQuads, string target)
        {
            var toQuad1 = orderedQuads[1].transform.position - orderedQuads[0].transform.position;
            var lerpPoint1 = (ActiveHero.transform.position - orderedQuads[0].transform.position) / (toQuad1 / 2).magnitude;
            var coeff1 = Vector3.Dot(lerpPoint1, toQuad1.normalized);
            var toQuad23 = orderedQuads[2].transform.position - orderedQuads[0].transform.position;
            var lerpPoint23 = (ActiveHero.transform.position - orderedQuads[0].transform.position) / (toQuad23 / 2).magnitude;
            var coeff23 = Vector3.Dot(lerpPoint23, toQuad23.normalized);

            var color1 = Color.white;
            var color23 = Color.white;

            if (target == "Fog")
            {
                color1 = Color.Lerp(orderedQuads[0].FogColor, orderedQuads[1].FogColor, coeff1 / 2);
                // The pair of quads 2 and 3 is blended with the same coeff1 as the pair of quads 0
                // and 1.
                color23 = Color.Lerp(orderedQuads[2].FogColor, orderedQuads[3].FogColor, coeff1 / 2);
            }
            else if (target == "Background")
            {
                color1 = Color.Lerp(orderedQuads[0].BgImgColor, orderedQuads[1].BgImgColor, coeff1 / 2);
                color23 = Color.Lerp(orderedQuads[2].BgImgColor, orderedQuads[3].BgImgColor, coeff1 / 2);
            }
            else if (target == "Sky")
            {
                color1 = Color.Lerp(orderedQuads[0].BgSkyColor, orderedQuads[1].BgSkyColor, coeff1 / 2);
                color23 = Color.Lerp(orderedQuads[2].BgSkyColor, orderedQuads[3].BgSkyColor, coeff1 / 2);
            }

            // Blends between the two pairs by the projection toward quad 2; a target name matching
            // no branch yields white.
            return Color.Lerp(color1, color23, coeff23 / 2);
        }

        private Color GetLerp4ImgColor(Quad[] orderedQuads)        
        {
            return this.GetLerp4Color(orderedQuads, "Sky");
        }
        #endregion Application events
    }
}
