// Stand-in for the game's Unity scene and prefab files: builds what each scene needs in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void RegisterAll()
	{
		RegisterPrefabs();
		Engine.RegisterScene("Logo", Logo);
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("Scenario", Scenario);
		Engine.RegisterScene("StageSelect", StageSelect);
		Engine.RegisterScene("Item", Item);
		Engine.RegisterScene("Tutorial", Tutorial);
		Engine.RegisterScene("MainGame", MainGame);
		Engine.RegisterScene("Test", Test);
	}

	// ---- helpers ----

	// The object at path under parent (the engine makes the missing part).
	static GameObject Child(GameObject parent, string path)
	{
		// In Unity, Transform.Find gives null for a missing path, so .gameObject would throw
		// there.
		return parent.transform.Find(path).gameObject;
	}

	static GameObject Hidden(GameObject parent, string path)
	{
		GameObject go = Child(parent, path);
		go.SetActive(false);
		return go;
	}

	static GameObject HiddenRoot(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// Sets a private serialized field, as a scene file does.
	static void Serialize(Component c, string field, object value)
	{
		c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);
	}

	static RectTransform Rect(GameObject go)
	{
		return (RectTransform)go.transform;
	}

	// The director at SCENE/SCENEScript, inactive until Run sets it going (after its fields are set).
	static T Director<T>(string scene) where T : MonoBehaviour
	{
		GameObject go = Child(new GameObject(scene), scene + "Script");
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static void Run(MonoBehaviour director)
	{
		director.gameObject.SetActive(true);
	}

	static GameObject Prefab(string path)
	{
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Engine.RegisterPrefab(path, go);
		return go;
	}

	static GameObject LoadPrefab(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	// A placeholder sprite of that name (the art is not here).
	static Sprite Spr(string name)
	{
		// In Unity, Resources.Load gives null for a sprite that does not exist; here every name
		// yields a sprite.
		return Resources.Load<Sprite>(name);
	}

	static Sprite[] Sprites(string format, int from, int to)
	{
		Sprite[] sprites = new Sprite[to - from + 1];
		for (int i = from; i <= to; i++) sprites[i - from] = Spr(string.Format(format, i));
		return sprites;
	}

	static void SoundManagerOnce()
	{
		if (SoundManager.Instance == null) UnityEngine.Object.Instantiate(LoadPrefab("Prefab/SoundManager"));
	}

	// The frames and bases of an item icon (level 1..3).
	static void ItemFrames(GameObject go)
	{
		ItemController ic = go.AddComponent<ItemController>();
		ic.nomalFrame = Sprites("item_frame_{0}", 1, 3);
		ic.nomalBase = Sprites("item_base_{0}", 1, 3);
		ic.activeFrame = Spr("item_frame_active");
		ic.disabledBase = Spr("item_base_disabled");
	}

	// ---- prefabs and sprite sheets ----

	static void RegisterPrefabs()
	{
		foreach (string path in new[] { "MainGame/number_timer", "MainGame/number_stage", "StageSelect/number", "Item/texture/number" })
			Engine.RegisterSprites(path, Sprites("Num_{0}", 0, 9));
		Sprite[] thumbs = new Sprite[48];
		for (int i = 0; i < 48; i++) thumbs[i] = Spr((i / 8 + 1) + "-" + (i % 8 + 1));
		Engine.RegisterSprites("StageSelect/Thumbnail", thumbs);
		Engine.RegisterSprites("Stage/Scenario/texture", Sprites("{0}", 0, 7));
		Engine.RegisterSprites("StageSelect/ScenarioTitle", Sprites("AS01_storytitle_0{0}", 0, 7));

		// SoundManager with the SE that the scenes preserve, select first (TapSounds.NORMAL_BUTTON).
		SoundManager sm = Prefab("Prefab/SoundManager").AddComponent<SoundManager>();
		foreach (string se in new[] { "select", "stage", "back", "start" })
		{
			SoundManager.SoundEffect e = new SoundManager.SoundEffect();
			e.filename = "MainGame/se/" + se;
			e.clip = Resources.Load<AudioClip>(e.filename);
			sm.SEGet.Add(e);
		}

		// StageSelect: one prefab per area with its 8 stages and its story panels.
		for (int a = 1; a <= 6; a++)
		{
			GameObject area = Prefab("StageSelect/Area_" + a);
			for (int s = 1; s <= 8; s++)
			{
				GameObject stage = Child(area, "Stage_" + s);
				NumberImages(Child(stage, "Img_Base/Img_Num_Base/Num_Area"), 1);
				NumberImages(Child(stage, "Img_Base/Img_Num_Base/Num_Stage"), 1);
				for (int k = 1; k <= 3; k++) Hidden(stage, "Img_Base/Img_Star/" + k + "/Img");
				Hidden(stage, "Light");
			}
			if (a == 1) Hidden(area, "Scenario_1/Light");
			Hidden(area, "Scenario_" + (a + 1) + "/Light");
		}

		// Item: the icon of the list.
		GameObject icon = Prefab("Prefab/ItemIcon");
		ItemFrames(icon);
		Hidden(icon, "Icon/Img_New");
		NumberImages(Child(icon, "Img_Status/Text"), 3);
		Prefab("Prefab/ItemLine");
		Prefab("Prefab/ItemDummy");

		// Tutorial: a pagination dot.
		Prefab("Prefab/Pagination").AddComponent<Image>().sprite = Spr("pagination_off");

		// MainGame
		GameObject target = Prefab("Prefab/Target");
		target.transform.localPosition = new Vector3(0, -2.4f, 0);
		target.AddComponent<MeshFilter>();
		target.AddComponent<MeshRenderer>();
		target.AddComponent<SharpenObject>();

		Prefab("Prefab/Damage").AddComponent<DamageController>();
		Prefab("Prefab/PopupText").AddComponent<PopupTextController>();
		GameObject getItem = Prefab("Prefab/GetItem");
		ItemFrames(getItem);
		getItem.AddComponent<GetItemController>();
		GameObject result = Prefab("Prefab/ResultItemIcon");
		ItemFrames(result);
		Hidden(result, "Img_Light");
		GameObject scrollItem = Prefab("Prefab/ScrollItem");
		ItemFrames(scrollItem);
		Hidden(scrollItem, "Img_NotUse");

		Prefab("Prefab/SharpenParticle").AddComponent<ParticleSystem>();
		Prefab("Prefab/ShavingsParticle");
	}

	// A NumberSprite with its digit images (child 0 the ones).
	static void NumberImages(GameObject go, int digits)
	{
		go.AddComponent<NumberSprite>();
		for (int i = 1; i <= digits; i++) Child(go, i.ToString());
	}

	// ---- scenes ----

	static void Logo()
	{
		// The analytics plug-in's component sits in the first scene and is kept across scenes.
		if (!GoogleAnalyticsV3.instance) UnityEngine.Object.DontDestroyOnLoad(new GameObject("GoogleAnalyticsV3").AddComponent<GoogleAnalyticsV3>());
		LogoDirector d = Director<LogoDirector>("Logo");
		d._mainCanvas = new GameObject("MainCanvas");
		Hidden(d._mainCanvas, "Black");
		Run(d);
	}

	static void Title()
	{
		SoundManagerOnce();
		TitleDirector d = Director<TitleDirector>("Title");
		d._mainCanvas = new GameObject("MainCanvas");
		Run(d);
	}

	static void Scenario()
	{
		ScenarioDirector d = Director<ScenarioDirector>("Scenario");
		d._mainCanvas = new GameObject("MainCanvas");
		Hidden(d._mainCanvas, "Btn_Back");
		d._btn_OK = Spr("btn_ok");
		Run(d);
	}

	static void StageSelect()
	{
		StageSelectDirector d = Director<StageSelectDirector>("StageSelect");
		GameObject main = d._mainCanvas = new GameObject("MainCanvas");
		Child(main, "Scroll View").AddComponent<ScrollRect>().verticalScrollbar = Child(main, "Scroll View/Scrollbar Vertical").AddComponent<Scrollbar>();
		Hidden(main, "Btn_Item/Img_New");
		Serialize(Child(main, "Btn_Sound").AddComponent<ExtendButton>(), "_sprites", new List<Sprite> { Spr("btn_sound_on"), Spr("btn_sound_off") });

		d._popupCanvas = new GameObject("PopupCanvas");
		foreach (string n in new[] { "ConfirmHeartRecovery", "CompHeartRecovery", "FailedHeartRecovery", "ConfirmStageOpen", "SuccessStageOpen", "FailedStageOpen" })
			Hidden(d._popupCanvas, n);
		Hidden(d._popupCanvas, "ConfirmHeartRecovery/Img_Block");

		d._debugCanvas = HiddenRoot("DebugCanvas");

		d._header = new GameObject("Header");
		for (int i = 1; i <= 5; i++) Hidden(d._header, "Img_Hearts/" + i + "/Img");
		d._adcropsHeader = new GameObject("AdcropsHeader");
		Hidden(d._adcropsHeader, "Img_Black");

		d._areaPrefabList = new RectTransform[6];
		for (int a = 1; a <= 6; a++) d._areaPrefabList[a - 1] = Rect(LoadPrefab("StageSelect/Area_" + a));
		Run(d);
		// The map's transition looks up the buttons of every area: Unity finds none in the areas that the map did not
		// build, where the engine makes them on the way; those made-up areas go.
		foreach (Transform area in Child(main, "Scroll View/Viewport/Content").transform)
		{
			bool built = false;
			foreach (Transform part in area.Find("Stage_1")) built |= part.name == "Light";
			if (!built) UnityEngine.Object.Destroy(area.gameObject);
		}
	}

	static void Item()
	{
		ItemDirector d = Director<ItemDirector>("Item");
		GameObject main = d._mainCanvas = new GameObject("MainCanvas");
		Hidden(main, "Btn_Left");
		d._content = Rect(Child(main, "Scroll View/Viewport/Content"));
		d._adcropsHeader = new GameObject("AdcropsHeader");
		Hidden(d._adcropsHeader, "Img_Black");
		d._itemPrefab = Rect(LoadPrefab("Prefab/ItemIcon"));
		d._itemLine = Rect(LoadPrefab("Prefab/ItemLine"));
		d._itemDummy = Rect(LoadPrefab("Prefab/ItemDummy"));
		d._expGauge = Sprites("item_gauge_{0}", 1, 3);
		d._paginationIcon = new[] { Spr("pagination_off"), Spr("pagination_on") };
		Run(d);
	}

	static void Tutorial()
	{
		TutorialDirector d = Director<TutorialDirector>("Tutorial");
		GameObject main = d._mainCanvas = new GameObject("MainCanvas");
		for (int p = 1; p <= 6; p++) Rect(Child(main, "Page/Page_" + p)).anchoredPosition = new Vector2(640 * (p - 1), 0);
		Hidden(main, "Page/Page_6/Btn_Back");
		d.moveWidth = 640;
		d._pagination = Rect(LoadPrefab("Prefab/Pagination"));
		d._paginationIcon = new[] { Spr("pagination_off"), Spr("pagination_on") };

		GameObject slide = d._slideTutorialCanvas = HiddenRoot("SlideTutorialCanvas");
		Child(slide, "Popup/Img_Back");
		Hidden(slide, "Popup");
		Child(slide, "Page/Page_1/Tap");
		foreach (string n in new[] { "Message_1", "Message_2", "Message_3", "Message_4", "Img_Flick" }) Hidden(slide, "Page/Page_1/" + n);
		for (int p = 2; p <= 4; p++)
		{
			for (int m = 1; m <= 3; m++) Hidden(slide, "Page/Page_" + p + "/Message_" + m);
			Hidden(slide, "Page/Page_" + p);
		}
		Run(d);
	}

	static void MainGame()
	{
		MainGameDirector d = Director<MainGameDirector>("MainGame");
		GameObject main = d._mainCanvas = new GameObject("MainCanvas");
		Child(main, "Btn_Shavings_L").AddComponent<Button>().onClick.AddListener(d.OnTapShavingsLeft);
		Child(main, "Btn_Shavings_R").AddComponent<Button>().onClick.AddListener(d.OnTapShavingsRight);
		foreach (string n in new[] { "Img_Ready", "Img_Go", "StageClear", "Btn_ToResult", "Btn_ShareToTwitter", "Btn_ShareToLine" }) Hidden(main, n);
		Hidden(main, "Img_PowerGauge").AddComponent<PowerGaugeController>();
		Hidden(main, "Img_PowerGauge_System").AddComponent<PowerGaugeController>();

		d._backCanvas = new GameObject("BackCanvas");
		d._back2Canvas = new GameObject("Back2Canvas");
		Hidden(d._back2Canvas, "BG");
		d._foreCanvas = new GameObject("ForeCanvas");
		Hidden(d._foreCanvas, "BG");
		d._particleCanvas = new GameObject("ParticleCanvas");

		GameObject popup = d._popupCanvas = new GameObject("PopupCanvas");
		Hidden(popup, "Failed/Img_Block");
		foreach (string n in new[] { "Btn_OK", "Btn_ShareToTwitter", "Btn_ShareToLine" }) Child(popup, "Clear/" + n).AddComponent<Button>().interactable = false;
		foreach (string n in new[] { "Img_Title", "Image/Img_Filter", "Star/1/Img", "Star/2/Img", "Star/3/Img" }) Hidden(popup, "Clear/" + n);
		foreach (string n in new[] { "Intro", "Failed", "Clear", "ConfirmClear" }) Hidden(popup, n);

		d._header = new GameObject("Header");
		foreach (string n in new[] { "Btn_Finish", "Btn_Finish_Anim", "Img_Star/1/Img", "Img_Star/2/Img", "Img_Star/3/Img" }) Hidden(d._header, "Main/" + n);

		d._footer = new GameObject("Footer");
		GameObject view = Child(d._footer, "Main/Img_Mask/Panel/ScrollView");
		view.AddComponent<ScrollRect>();
		GameObject items = Child(view, "Content");
		items.SetActive(false);
		ItemScrollController isc = items.AddComponent<ItemScrollController>();
		isc._prefab = Rect(LoadPrefab("Prefab/ScrollItem"));
		isc.interval = 180;
		items.AddComponent<InfiniteScroll>();
		d._itemScrollView = items;

		d._debugCanvas = HiddenRoot("DebugCanvas");
		d._tutorialCanvas = HiddenRoot("TutorialCanvas");
		Hidden(d._tutorialCanvas, "TutorialMessage_Clear");

		GameObject count = new GameObject("TimeCount");
		d._timeCount = new GameObject[5];
		for (int i = 0; i < 5; i++) d._timeCount[i] = Hidden(count, (i + 1).ToString());
		Child(d.transform.parent.gameObject, "Slicer").AddComponent<SlicerObject>();
		new GameObject("TrailManager").AddComponent<TrailManager>();
		d._vertexCube = new GameObject("VertexCube");
		d._sharpenArea_good = new GameObject("SharpenArea_good");
		d._sharpenArea_better = new GameObject("SharpenArea_better");
		d._sharpenArea_best = new GameObject("SharpenArea_best");

		d._targetPrefab = LoadPrefab("Prefab/Target");
		d._damagePrefab = Rect(LoadPrefab("Prefab/Damage"));
		d._popupPrefab = Rect(LoadPrefab("Prefab/PopupText"));
		d._getItemPrefab = Rect(LoadPrefab("Prefab/GetItem"));
		d._resultItemIcon = Rect(LoadPrefab("Prefab/ResultItemIcon"));
		d._sharpenParticle = LoadPrefab("Prefab/SharpenParticle");
		d._shavingsParticle = LoadPrefab("Prefab/ShavingsParticle");
		d.dropBonusRate = new[] { 0, 10, 20 };
		Run(d);
		items.SetActive(true);
	}

	static void Test()
	{
		Run(Director<TestDirector>("Test"));
	}
}
