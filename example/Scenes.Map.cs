using System.Collections.Generic;
using DRARITEC.Animation;
using DRARITEC.Bears;
using DRARITEC.UI;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Map layout in world units: the camera rides on FollowObject 8 up and 8 back, looking 45 degrees down, so
		/// the followed hero stays in the middle of the screen. Homes lie in every 30 x 30 tile (tile 0 at the origin);
		/// a hero stopping in a home's or a door's zone gets its entry popup; a tap on the wardrobe opens the dressing one.
		/// Each tile also holds an animation spot with a clickable object beside it, and an aerostat spot.
		/// </summary>
		public static readonly Vector3 KeshaHome = Vector3.zero, ClodHome = new Vector3(8, 0, 0), FoxHome = new Vector3(-8, 0, 0),
			PlasticDoor = new Vector3(0, 0, 8), WearingDoor = new Vector3(0, 0, -8), Wardrobe = new Vector3(-4, 0, 6),
			AnimationSpot = new Vector3(-6, 0, -13), Tent = new Vector3(-10, 0, -13), AerostatSpot = new Vector3(6, 0, -13);

		public static void BuildMap()
		{
			var follow = Go("FollowObject");
			var followObject = Add<FollowObject>(follow);
			var camera = Go("Main Camera", follow.transform, 0, 8, -8);
			camera.transform.localRotation = Quaternion.Euler(45, 0, 0);
			Add<Camera>(camera).tag = "MainCamera";
			Add<UICamera>(camera);
			var pointer = Go("AttractionPointer", follow.transform);
			followObject.AttractionPointer = Add<AttractionPointer>(pointer);
			pointer.SetActive(false);

			var background = Go("MapBackground");
			Add<MapBackground>(background);
			var tile = Go("BackgroundTile", background.transform);
			Add<BackgroundTile>(tile, "_sky", Renderer("Sky", tile.transform), "_background", Renderer("Background", tile.transform));

			var controller = HeroAnimator();
			var enterPopup = EnterPopup();
			var landscape = Go("EndlessLandscape");
			var heroes = new[] { HeroTypes.Kesha, HeroTypes.Clod, HeroTypes.Fox };
			Add<EndlessLandscape>(landscape, "_tilePrefab", Tile(enterPopup), "_tilesPerSide", 2,
				"_heroesPrefabs", System.Array.ConvertAll(heroes, h => Template(Hero(h, controller)).GetComponent<PlayerControl>()),
				"Heroes", System.Array.ConvertAll(heroes, h => Hero(h, controller).GetComponent<PlayerControl>()));

			var t = landscape.transform;
			Door("PlasticDoor", t, PlasticDoor, PlasticScene, enterPopup);
			var wearing = Door("WearingDoor", t, WearingDoor, WearingScene, enterPopup);
			var wardrobe = Go("Wardrobe", t, Wardrobe.x, Wardrobe.y, Wardrobe.z);
			Box(wardrobe, false, 2);
			Add<InteractiveObject>(wardrobe).onClick.Add(new EventDelegate(wearing, "GotoScene"));
			Attraction("Swing", t, 10, 10);
			Attraction("Pond", t, -10, 10);
			Attraction("Tree", t, 10, -10);
		}

		static GoToScene Door(string name, Transform parent, Vector3 at, string scene, GameObject enterPopup)
		{
			var go = Go(name, parent, at.x, at.y, at.z);
			Box(go, true, 3);
			var check = Add<CheckEnterToMiniGame>(go, "_prefabEnterMiniGamePopup", enterPopup);
			var door = Add<GoToScene>(go, "SceneName", scene, "_checkEnterToMiniGame", check);
			Add<InteractiveZone>(go).OnStay.Add(new EventDelegate(door, "GotoScene"));
			return door;
		}

		static void Attraction(string name, Transform parent, float x, float z)
		{
			var go = Go(name, parent, x, 0, z);
			Box(go, true, 2);
			Add<AttractiveObject>(go, "Name", name);
		}

		static void Box(GameObject go, bool trigger, float size)
		{
			Add<BoxCollider>(go, "m_IsTrigger", trigger, "m_Size", new Vector3(size, 2, size), "m_Center", Vector3.up);
		}

		static MeshRenderer Renderer(string name, Transform parent)
		{
			var renderer = Add<MeshRenderer>(Go(name, parent));
			renderer.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
			return renderer;
		}

		/// <summary>
		/// The heroes' animator: idle and walk, at home, and the exit from home that fires "changeChar_fromHome".
		/// </summary>
		static AnimatorController HeroAnimator()
		{
			var exit = ScriptableObject.CreateInstance<MechanimAnimationEvent>();
			exit.AnimationName = "changeChar_fromHome";
			return new AnimatorController()
				.AddState("Idle", 1f, true).AddState("Walk", 0.8f, true).AddState("AtHome", 2f, true)
				.AddState("ExitFromHome", 1f, false, exit)
				.AddTransition("Idle", "Walk", "Speed").AddTransition("Walk", "Idle", "!Speed")
				.AddTransition("Idle", "AtHome", "IsAtHome").AddTransition("Walk", "AtHome", "IsAtHome")
				.AddTransition("AtHome", "ExitFromHome", "!IsAtHome").AddTransition("ExitFromHome", "Idle");
		}

		static GameObject Hero(HeroTypes type, AnimatorController controller)
		{
			var go = Go(type.ToString());
			Add<CharacterController>(go, "m_Radius", 0.4f, "m_Height", 1.5f, "m_Center", new Vector3(0, 0.75f, 0));
			var mesh = Go(type + "Mesh", go.transform);
			Add<Animator>(mesh).runtimeAnimatorController = controller;
			Add<BaseAnimationController>(mesh);
			Add<PlayerControl>(go, "HeroType", type, "_mesh", mesh, "_handSlot", Go("HandSlot", mesh.transform, 0, 1, 0.3f),
				"_shadowTarget", Go("ShadowTarget", go.transform), "accelerationCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 6)));
			return go;
		}

		/// <summary>
		/// One landscape tile: the three homes (a static hero, its entry check and zones) and four colour quads.
		/// </summary>
		static GameObject Tile(GameObject enterPopup)
		{
			var go = Template(Go("Tile"));
			var quad = Template(Go("QuadMesh"));
			var quads = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				var q = Go("Quad" + i, go.transform, i % 2 == 0 ? -7.5f : 7.5f, 0, i < 2 ? -7.5f : 7.5f);
				Add<Quad>(q, "_quadPrefab", quad, "BgSkyColor", new Color(0.5f, 0.6f + 0.1f * i, 1f), "BgImgColor", new Color(0.4f + 0.1f * i, 0.8f, 0.4f),
					"FogColor", new Color(0.8f, 0.8f, 0.9f - 0.1f * i));
				quads.Add(q);
			}
			Add<Tile>(go, "Quads", quads.ToArray(), "_keshaHome", Home(HeroTypes.Kesha, go.transform, KeshaHome, enterPopup),
				"_clodHome", Home(HeroTypes.Clod, go.transform, ClodHome, enterPopup), "_foxHome", Home(HeroTypes.Fox, go.transform, FoxHome, enterPopup));

			var spots = Go("AnimationSpots", go.transform, AnimationSpot.x, AnimationSpot.y, AnimationSpot.z);
			Spot<AnimationEvent>("AnimationSpot", spots.transform, Vector3.zero);
			var clickable = Go("Tent", spots.transform, Tent.x - AnimationSpot.x, 0, Tent.z - AnimationSpot.z);
			Box(clickable, false, 2);
			Add<AnimationOnClick>(clickable);
			var tent = Go("TentAnimation", clickable.transform);
			Add<Animator>(tent).runtimeAnimatorController = new AnimatorController().AddState("Idle", 1f, true)
				.AddState("Constructed", 1f, true).AddState("Destroyed", 1f, true)
				.AddTransition(null, "Constructed", "Construct").AddTransition(null, "Destroyed", "Destroy");
			Add<RandomInAnimController>(tent);
			Add<SyncAnimationAcrossTiles>(tent);
			Go("AerostatPosition", Spot<AerostatEvent>("AerostatSpot", go.transform, AerostatSpot).transform).AddComponent<AerostatPositioner>();
			return go;
		}

		/// <summary>
		/// A spot whose zone plays its animation event once a hero stops in it; the hero comes out at OutsidePoint.
		/// </summary>
		static T Spot<T>(string name, Transform parent, Vector3 at) where T : AnimationEvent
		{
			var go = Go(name, parent, at.x, at.y, at.z);
			Box(go, true, 2);
			var spot = Add<T>(go, "OutsidePoint", Go("OutsidePoint", go.transform, 0, 0, 3).transform);
			Add<InteractiveZone>(go).OnStay.Add(new EventDelegate(spot, "Play"));
			return spot;
		}

		/// <summary>
		/// The home's own zone wakes the static hero up (Tile fills its lists); its "Door" zone offers the swap.
		/// </summary>
		static Transform Home(HeroTypes type, Transform tile, Vector3 at, GameObject enterPopup)
		{
			var go = Go(type + "Home", tile, at.x, at.y, at.z);
			Box(go, true, 5);
			Add<InteractiveZone>(go);
			Add<CheckEnterToMiniGame>(go, "_prefabEnterMiniGamePopup", enterPopup);
			var hero = Add<StaticHero>(go, "HeroType", type, "_exitPosition", Go("Exit", go.transform, 0, 0, -3).transform);
			var door = Go("Door", go.transform);
			Box(door, true, 2);
			Add<InteractiveZone>(door).OnStay.Add(new EventDelegate(hero, "CheckExchangeHero"));
			return go.transform;
		}

		static GameObject EnterPopup()
		{
			var popup = Window<EnterMiniGamePopup>("EnterMiniGamePopup");
			var entries = new List<EnterMiniGamePopup.Entry>();
			foreach (var name in new[] { "Kesha", "Clod", "Fox" })
				entries.Add(new EnterMiniGamePopup.Entry { EntryName = name, SpriteName = "Enter_" + name });
			Set(popup, "_entries", entries.ToArray());
			Set(popup, "_gameSprite", Add<UISprite>(Go("GameSprite", popup.transform)));
			Button(Names.EnterButton, popup.transform, popup, "Enter");
			Button(Names.EnterCloseButton, popup.transform, popup, "Close");
			return popup.gameObject;
		}
	}
}
