using DRARITEC.Bears;
using DRARITEC.UI;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Clay shapes in the Resources table, named by the minigame list (Config/Generated/Minigames).
		/// </summary>
		public static readonly string[] PlasticPrefabs = { "Minigames/Plastic/Bear", "Minigames/Plastic/Fish" };

		/// <summary>
		/// The minigame scenes are flat: an orthographic camera shows world (x, y) at screen (x + 640, y + 360).
		/// Clay: the mass's three elements start at (-350, 60 / 0 / -60); the shape to fill is the box (-100..100, -50..150);
		/// after it is filled the detail "Eye" slides in to (350, -200) and fits the slot at (0, 100).
		/// </summary>
		public static void BuildPlastic()
		{
			FlatCamera();
			var result = ResultWindow();
			for (int i = 0; i < PlasticPrefabs.Length; i++)
				Host.RegisterAsset(PlasticPrefabs[i], PlasticShape(PlasticPrefabs[i].Substring(PlasticPrefabs[i].LastIndexOf('/') + 1), result));

			var loaderGo = Go("LevelLoader");
			var loader = Add<LevelLoader>(loaderGo);
			var wndGo = Go("SelectShapeWnd", loaderGo.transform);
			var wnd = Add<SelectPlasticMinigameWnd>(wndGo);
			var select = Button(Names.SelectShapeButton, loaderGo.transform, wnd, "Open", 560, 300);
			Set(loader, "_selectMinigameButton", select.gameObject);
			var panel = Go("Panel", wndGo.transform);
			var scroll = Go("ScrollView", panel.transform);
			Add<UIScrollView>(scroll);
			var grid = Add<UIGrid>(Go("Grid", scroll.transform));
			var item = Template(Go("ShapeItem"));
			var button = Add<UIButton>(item);
			var selectCall = new EventDelegate(wnd, "Select");
			selectCall.parameters[0] = new EventDelegate.Parameter(item, "name");
			button.onClick.Add(selectCall);
			foreach (var state in new[] { "Opened", "Locked" })
			{
				var s = Go(state, item.transform);
				Add<UISprite>(Go("Sprite", s.transform));
				Add<UISprite>(Go("Shadow", s.transform));
			}
			Button(Names.CloseShapesButton, panel.transform, wnd, "Close");
			Set(wnd, "_uiGrid", grid);
			Set(wnd, "_scrollViewItem", Add<UIDragScrollView>(item));
			Set(wnd, "_uiTweenPanelPosition", Idle(Add<TweenPosition>(panel, "from", new Vector3(0, -720, 0), "to", Vector3.zero, "duration", 0.3f)));
			Set(wnd, "_uiTweenFaderAlpha", Idle(Add<TweenAlpha>(Go("Fader", wndGo.transform), "from", 0f, "to", 0.5f, "duration", 0.3f)));
			Set(wnd, "_uiTweenSelectLevel", Idle(Add<TweenScale>(select.gameObject, "from", Vector3.zero, "duration", 0.3f)));
			panel.transform.localPosition = new Vector3(0, -720, 0);
		}

		static GameObject PlasticShape(string name, GameObject result)
		{
			var go = Template(Go(name));
			var t = go.transform;
			var mass = Add<Mass>(Go("Mass", t, -350, 0));
			for (int i = 0; i < 3; i++)
			{
				var element = Go("Element" + i, mass.transform, 0, 60 - 60 * i);
				Add<StuffElement>(element, "Index", i);
				Add<CircleCollider2D>(element, "m_IsTrigger", true, "m_Radius", 25f);
			}
			var shape = Go("RequiredShape", t, 0, 50);
			Add<BoxCollider2D>(shape, "m_IsTrigger", true, "m_Size", new Vector2(200, 200));
			Add<RequiredShape>(shape, "_masses", new[] { mass }, "FormSprite", Add<UITexture>(Go("Form", shape.transform)),
				"FormCompleteSprite", Add<UITexture>(Go("FormComplete", shape.transform)));
			var complete = Go("CompleteForm", t, 0, 50);
			complete.SetActive(false);

			var slot = Go("EyeSlot", t, 0, 100);
			Add<PlaceHolder>(slot, "Id", "Eye");
			Add<UISprite>(slot).enabled = false;
			Add<BoxCollider>(slot, "m_Size", new Vector3(60, 60, 10));
			var details = Go("DetailsPanel", t);
			var box = Go("BoxWithDetails", details.transform, 350, -600);
			var boxTween = Idle(Add<TweenPosition>(box, "from", new Vector3(350, -600, 0), "to", new Vector3(350, -200, 0), "duration", 0.5f));
			var eye = Go("Eye", box.transform);
			Add<PlacableObject>(eye, "Id", "Eye");
			Add<BoxCollider>(eye, "m_Size", new Vector3(60, 60, 10));

			var game = Add<PlasticMinigame>(go, "_miniGame", MiniGame.Plastic, "_resultWndPrefab", result, "_detailSlots", new[] { slot.GetComponent<PlaceHolder>() },
				"_detailsPanel", details, "_boxWithDetailsPanel", box, "_completeForm", complete,
				"_completeFormShadow", Add<UITexture>(Go("CompleteFormShadow", complete.transform)),
				"_textures", new[] { Add<UITexture>(Go("FormA", t)), Add<UITexture>(Go("FormB", t)) },
				"_textureShadows", new[] { Add<UITexture>(Go("ShadowA", t)), Add<UITexture>(Go("ShadowB", t)) });
			Set(game, "OnShapeComplete", new[] { new EventDelegate(boxTween, "PlayForward") });
			return go;
		}

		/// <summary>
		/// Dressing: panel 0 brings the pants (their zipper window follows), panel 1 the hat; both slide in at
		/// (-400, 0) and fit the places at (0, -50) and (0, 150).
		/// </summary>
		public static void BuildWearing()
		{
			FlatCamera();
			var root = Go("UIRoot");
			Add<UIRoot>(root);
			var go = Go("WearingMinigame", root.transform);
			var bear = Go("Bear", go.transform);
			foreach (var place in new[] { "Pants:-50", "Hat:150" })
			{
				var p = place.Split(':');
				var holder = Go(p[0] + "Place", bear.transform, 0, float.Parse(p[1]));
				Add<PlaceHolder>(holder, "Id", p[0]);
				Add<BoxCollider>(holder, "m_Size", new Vector3(120, 120, 10));
			}
			var pants = Wear("Pants", Zipper());
			var panels = new[] { Panel("Panel0", go.transform, pants), Panel("Panel1", go.transform, Wear("Hat", null)) };
			Add<WearingMinigame>(go, "_miniGame", MiniGame.Wearing, "_resultWndPrefab", ResultWindow(), "_panels", panels);
			Add<WearTutorial>(go, "PantsContainer", panels[0].gameObject);
		}

		static WearingObjectsPanel Panel(string name, Transform parent, GameObject prefab)
		{
			var go = Go(name, parent, -800, 0);
			Add<TweenPosition>(go, "from", new Vector3(-800, 0, 0), "to", new Vector3(-400, 0, 0), "duration", 0.3f);
			var panel = Add<WearingObjectsPanel>(go, "_prefabs", new[] { prefab.GetComponent<PlacableObject>() }, "_slots", new[] { Go("Slot", go.transform) });
			go.SetActive(false);
			return panel;
		}

		static GameObject Wear(string id, ZipperWnd zipper)
		{
			var go = Template(Go(id));
			Add<PlacableObject>(go, "Id", id);
			Add<BoxCollider>(go, "m_Size", new Vector3(120, 120, 10));
			var complete = Go("Complete", go.transform);
			complete.SetActive(false);
			Add<WearObject>(go, "_complete", complete, "_start", Go("Start", go.transform), "_subMinigameWindowPrefab", zipper,
				"_colors", new[] { new Color(0.3f, 0.4f, 0.9f) });
			return go;
		}

		/// <summary>
		/// The zipper window: its slider (-150..150, -250) must be pulled to the right end.
		/// </summary>
		static ZipperWnd Zipper()
		{
			var go = Template(Go("ZipperWnd"));
			Add<TweenScale>(go, "from", Vector3.zero, "duration", 0.3f);
			Add<TweenAlpha>(go, "from", 0f, "duration", 0.3f);
			var cloth = Add<UISprite>(Go("Cloth", go.transform));
			var zipper = Add<ZipperWnd>(go, "_tutorialObject", Go("ZipperTutorial", go.transform),
				"_coloringSprites", new[] { new WearSubMinigame.SpritesArray { Sprites = new[] { cloth } } });
			var slider = Add<UISlider>(Go("Slider", go.transform, 0, -250, -1), "mValue", 0f);
			Add<BoxCollider>(slider.gameObject, "m_Size", new Vector3(300, 60, 1));
			var changed = new EventDelegate(zipper, "SliderValueChanged");
			changed.parameters[0] = new EventDelegate.Parameter(slider, null);
			slider.onChange.Add(changed);
			return zipper;
		}

		static GameObject ResultWindow()
		{
			var go = Template(Go("ResultWnd"));
			var effects = Go("Effects", go.transform);
			effects.SetActive(false);
			Add<ResultWnd>(go, "_effects", effects);
			return go;
		}

		static void FlatCamera()
		{
			var camera = Add<Camera>(Go("Main Camera", null, 0, 0, -10), "m_Orthographic", true, "m_OrthographicSize", 360f);
			camera.tag = "MainCamera";
		}

		/// <summary>
		/// A tweener that waits for PlayForward (unticked in the inspector).
		/// </summary>
		static T Idle<T>(T tween) where T : UITweener
		{
			tween.enabled = false;
			return tween;
		}
	}
}
