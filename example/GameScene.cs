// The game's scenes and prefabs, built in code from blank placeholders (boxes, empty materials, no
// art) as the Unity editor would have saved them, and registered with the player.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every scene and prefab is built here in code. Register only hands Player builder delegates, so
/// nothing below runs until a scene is loaded or a prefab is asked for by name.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// The HUD, controls, instructor, menus and toast all stand at this x, and the UI camera sits
	/// at the same x, 10 units back on z.
	/// </summary>
	const float UI = 5000f;             // the screen's objects stand far from the world, before the UI camera
	const int GroundLayer = 10, WaterLayer = 4;
	/// <summary>
	/// Count of start and end points in scene 1; Moo_LevelSelectSimple makes one level button per
	/// start point, so this is also how many level buttons appear.
	/// </summary>
	public const int Levels = 4;

	public static void Register()
	{
		Player.RegisterScene(0, () => new GameObject("loader").AddComponent<LoadingScript>());
		Player.RegisterScene(1, BuildGame);
		// Prefab names are the strings asked for when making them; "hoop", for one, is the name
		// Bezier.createBeziers passes to PoolManager.make.
		Player.RegisterPrefab("lev_1", Level);
		Player.RegisterPrefab("planeglobal", Plane);
		Player.RegisterPrefab("trig_landing", LandingZone);
		Player.RegisterPrefab("hoop", Hoop);
		Player.RegisterPrefab("radarline", () => Quad("radarline", null, 0, 0, 1, 1).gameObject);
		Player.RegisterPrefab("radarsphere", () => Quad("radarsphere", null, 0, 0, 1, 1).gameObject);
	}

	// ---- helpers ----
	static GameObject Node(string name, Transform parent, float x, float y, float z = 0f)
	{
		GameObject g = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent; with
		// no parent they are world coordinates.
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}
	static Renderer Quad(string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject g = Node(name, parent, x, y);
		g.transform.localScale = new Vector3(w, h, 1f);
		Renderer r = g.AddComponent<Renderer>();
		r.material = new Material(name);
		return r;
	}
	static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
	{
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}
	static MooSubText Text(string name, Transform parent, float x, float y, string text = "", bool shadow = false)
	{
		GameObject g = Node(name, parent, x, y);
		g.AddComponent<Renderer>();
		if (shadow)
		{
			// With shadow, g gets a child text offset 0.05 right and 0.05 down, and a 4 by 0.6
			// "backpanel" quad.
			GameObject sub = Node("shadow", g.transform, 0.05f, -0.05f);
			sub.AddComponent<Renderer>();
			sub.AddComponent<TextMesh>();
			Quad("backpanel", g.transform, 0, 0, 4, 0.6f);
		}
		MooSubText t = g.AddComponent<MooSubText>();
		// Text never adds a TextMesh to g itself, so this lookup relies on adding MooSubText
		// having put one there.
		g.GetComponent<TextMesh>().text = text;
		return t;
	}
	static MooClick Clickable(string name, Transform parent, float x, float y, float w = 1.6f, float h = 0.7f)
	{
		GameObject g = Quad(name, parent, x, y, w, h).gameObject;
		// A unit box on a quad scaled w by h covers exactly that area; Device.Click aims at this
		// collider's centre, projected through MooCam.cam.
		Box(g, Vector3.one);
		return g.AddComponent<MooClick>();
	}
	static T Button<T>(string name, Transform parent, float x, float y, string myString) where T : MooButton
	{
		MooClick click = Clickable(name, parent, x, y);
		T b = click.gameObject.AddComponent<T>();
		// myString is the string the menus' buttonPressed methods test, such as "retry", "next" or
		// "plane_1".
		b.myString = myString;
		return b;
	}
	static MooButton Button(string name, Transform parent, float x, float y, string myString) { return Button<MooButton>(name, parent, x, y, myString); }
	static GUITexture ScreenBox(string name, float vx, float vy, float w = 0.1f, float h = 0.15f)
	{
		// With no parent and a legacy GUITexture, vx and vy are read as fractions of the screen,
		// so (0.1, 0.35) is near the left edge, about a third of the way up.
		GameObject g = Node(name, null, vx, vy);
		g.transform.localScale = new Vector3(w, h, 1f);
		return g.AddComponent<GUITexture>();
	}
	static T Menu<T>(Transform manager) where T : MooMenu
	{
		// The object is named after the type in lower case, so Moo_LevelPassed becomes
		// "moo_levelpassed", the same string its show method passes to MooManager.show; renaming a
		// menu type renames its object too.
		return Node(typeof(T).Name.ToLower(), manager, 0, 0).AddComponent<T>();
	}
	static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }

	// ---- scene 1: the game ----
	static void BuildGame()
	{
		GameObject uiCam = Node("ui_camera", null, UI, 0, -10);
		uiCam.AddComponent<Camera>();
		uiCam.AddComponent<MooCam>();

		// CameraFollow2D records this position and rotation in Awake, so gotoIntroPosition brings
		// the camera back here, to (0, 12, -25).
		GameObject gameCam = Node("game_camera", null, 0, 12, -25);
		gameCam.AddComponent<Camera>();
		gameCam.AddComponent<CameraFollow2D>();
		gameCam.AddComponent<Foggy>();

		GameObject[] starts = new GameObject[Levels], ends = new GameObject[Levels];
		for (int i = 0; i < Levels; i++)
		{
			// Level i starts at x = 40i and its end lies at z = 160 + 60i on the same x: level 2
			// runs from (80, 0, 0) to (80, 0, 280).
			starts[i] = Node("start_" + i, null, i * 40f, 0, 0);
			ends[i] = Node("end_" + i, null, i * 40f, 0, 160f + i * 60f);
			ends[i].transform.rotation = Quaternion.Euler(-90f, 0, 0);   // up points back down the runway, toward the approach
		}

		// HUD
		MooHud hud = Node("hud", null, UI, 0, 0).AddComponent<MooHud>();
		// The top text gets the shadow and back panel; Device reports it as [hud] only while it is
		// active in the hierarchy.
		hud.topText = Text("top_text", hud.transform, 0, 4.3f, "", true);
		MeshRadar radar = Quad("radar", hud.transform, 7f, 3f, 2.5f, 2.5f).gameObject.AddComponent<MeshRadar>();
		radar.gameObject.AddComponent<MooCamPosHorz>().m_horzVal = 0.9f;
		radar.planeOverlay = Quad("radar_plane", radar.transform, 0, 0, 0.2f, 0.2f).gameObject;
		radar.needleBit = Quad("radar_needle", radar.transform, 0, 0, 0.05f, 0.5f).gameObject;
		radar.otherNeedleBit = Quad("radar_needle_2", radar.transform, 0, 0, 0.05f, 0.5f).gameObject;
		radar.mat_yellow = new Material("yellow"); radar.mat_green = new Material("green"); radar.mat_white = new Material("white");
		radar.mat_red = new Material("red"); radar.mat_grey = new Material("grey");
		MeshVelo velo = Quad("velocity", hud.transform, -7f, -1f, 2f, 2f).gameObject.AddComponent<MeshVelo>();
		velo.gameObject.AddComponent<FixRatio>();
		velo.needleHolder = Quad("velocity_needle", velo.transform, 0, 0, 0.05f, 0.4f).gameObject;
		MeshAltimeter alti = Quad("altimeter", hud.transform, -7f, 1.5f, 2f, 2f).gameObject.AddComponent<MeshAltimeter>();
		alti.needleHolder = Quad("altimeter_needle", alti.transform, 0, 0, 0.05f, 0.4f).gameObject;
		// The three gauges start hidden, and the HUD's quad fields point at the same objects;
		// Persistent.radar_quad, set further down, does too.
		hud.radar_quad = Hidden(radar.gameObject);
		hud.velo_quad = Hidden(velo.gameObject);
		hud.altimeter_quad = Hidden(alti.gameObject);
		Hidden(hud.topText.gameObject);

		// controls
		ControlHandler ch = Node("controls", null, UI, 0, 0).AddComponent<ControlHandler>();
		ch.btnUp = ScreenBox("btn_up", 0.1f, 0.35f); ch.btnDown = ScreenBox("btn_down", 0.1f, 0.15f);
		ch.btnLeft = ScreenBox("btn_left", 0.25f, 0.15f); ch.btnRight = ScreenBox("btn_right", 0.4f, 0.15f);
		ch.btnThrottle = ScreenBox("btn_throttle", 0.9f, 0.35f); ch.btnBrake = ScreenBox("btn_brake", 0.9f, 0.15f);
		ch.btnExit = Button("btn_exit", ch.transform, 7.8f, 4.4f, "global_exit");
		ch.btnRestart = Button("btn_restart", ch.transform, 6f, 4.4f, "global_restart");
		ch.joystick = Clickable("joystick", ch.transform, -6f, -3f, 2.5f, 2.5f).gameObject.AddComponent<MooJoystick>();
		ch.joystick.innerBit = Quad("joystick_knob", ch.joystick.transform, 0, 0, 0.3f, 0.3f).gameObject;
		ch.throttleStick = Clickable("throttle", ch.transform, 6.5f, -3f, 1f, 2.5f).gameObject.AddComponent<MooJoystick>();
		// The throttle stick is flagged verticalOnly and given a 0.8 by 0.2 knob, wider and
		// flatter than the joystick's 0.3 square.
		ch.throttleStick.verticalOnly = true;
		ch.throttleStick.innerBit = Quad("throttle_knob", ch.throttleStick.transform, 0, 0, 0.8f, 0.2f).gameObject;
		ch.btnOtherBrake = Clickable("extra_brake", ch.transform, 4.5f, -3.5f, 1.2f, 1.2f);
		// The lit overlay sits on the same spot as the extra brake, just as each on/off pair below
		// shares one position.
		ch.btnOtherOver = Quad("extra_brake_lit", ch.transform, 4.5f, -3.5f, 1.2f, 1.2f).gameObject;
		ch.indicator_on = Clickable("gear_forward", ch.transform, -7.5f, 4.4f);
		ch.indicator_off = Clickable("gear_reverse", ch.transform, -7.5f, 4.4f);
		ch.tilt_on = Clickable("tilt_on", ch.transform, -5.7f, 4.4f);
		ch.tilt_off = Clickable("tilt_off", ch.transform, -5.7f, 4.4f);
		ch.camButton = Clickable("camera", ch.transform, -3.9f, 4.4f);
		ch.camText = Text("camera_text", ch.camButton.transform, 0, 0);
		// Every control starts hidden; btnOtherOver is a GameObject, not a Component, so its
		// transform stands for it in this array.
		foreach (Component c in new Component[] { ch.btnUp, ch.btnDown, ch.btnLeft, ch.btnRight, ch.btnThrottle, ch.btnBrake, ch.btnExit, ch.btnRestart,
			ch.joystick, ch.throttleStick, ch.btnOtherBrake, ch.btnOtherOver.transform, ch.indicator_on, ch.indicator_off, ch.tilt_on, ch.tilt_off, ch.camButton })
			Hidden(c.gameObject);

		// hints
		Instructor ins = Node("instructor", null, UI, 0, 0).AddComponent<Instructor>();
		// Device reads this text as [hint] whether or not it is active, so only a change in the
		// text itself is reported.
		ins.instructorText = Text("hint_text", ins.transform, 0, 2f);
		ins.backPanel = ScreenBox("hint_panel", 0.5f, 0.75f, 0.6f, 0.12f);
		ins.arrow_accel_up = ScreenBox("arrow_throttle_up", 0.85f, 0.45f).gameObject;
		ins.arrow_yoke = ScreenBox("arrow_yoke", 0.15f, 0.45f).gameObject;
		ins.arrow_switch = ScreenBox("arrow_gear", 0.05f, 0.85f).gameObject;
		ins.arrow_radar = ScreenBox("arrow_radar", 0.85f, 0.8f).gameObject;
		ins.arrow_altitude_monitor = ScreenBox("arrow_altimeter", 0.15f, 0.65f).gameObject;
		ins.arrow_accel_down = ScreenBox("arrow_throttle_down", 0.85f, 0.2f).gameObject;
		ins.mat_loop_enabled = new Material("loop_enabled");
		ins.mat_loop_disabled = new Material("loop_disabled");
		foreach (GameObject g in new[] { ins.instructorText.gameObject, ins.backPanel.gameObject, ins.arrow_accel_up, ins.arrow_yoke, ins.arrow_switch, ins.arrow_radar, ins.arrow_altitude_monitor, ins.arrow_accel_down })
			Hidden(g);

		// menus
		MooManager manager = Node("menus", null, UI, 0, -1).AddComponent<MooManager>();
		Moo_Intro intro = Menu<Moo_Intro>(manager.transform);
		intro.botomBanner = true;
		Button("intro_play", intro.transform, 0, 0, "play");
		Button("intro_moregames", intro.transform, 0, -1.2f, "moregames");
		// The advert button's quad is not drawn, but its collider stays.
		Button<MooAdvertButton>("adholder", intro.transform, -5f, -2f, "advert").renderer.enabled = false;

		Moo_LevelSelectSimple levels = Menu<Moo_LevelSelectSimple>(manager.transform);
		MooLevelButton lb = Button<MooLevelButton>("level_0", levels.transform, -5f, 2.5f, "level");
		lb.text_title = Text("title", lb.transform, 0, 0.15f);
		lb.text_locked = Text("locked", lb.transform, 0, -0.2f);
		lb.sub_enabled = Node("enabled", lb.transform, 0, 0);
		lb.sub_disabled = Node("disabled", lb.transform, 0, 0);
		lb.sub_star = Node("star", lb.transform, 0.5f, 0.3f);
		levels.levelButton = lb;
		// With this spacing and four levels, the buttons fill one row at x = -5, -2.5, 0 and 2.5,
		// all at y = 2.5; a fifth would begin a second row at y = 1.3.
		levels.buttonSpacing = new Vector2(2.5f, 1.2f);
		Button("levels_back", levels.transform, 0, -4f, "back");

		Moo_VSelect planes = Menu<Moo_VSelect>(manager.transform);
		Material[] skins = new Material[3];
		// Three skins and three plane buttons at x = -3, 0 and 3; Moo_VSelect reads the number
		// after "plane_" as selectedAirplaneId, so plane_2 selects 2.
		for (int i = 0; i < skins.Length; i++)
		{
			skins[i] = new Material("skin_" + i);
			Button("plane_" + i, planes.transform, -3f + i * 3f, 0, "plane_" + i);
		}
		Button("planes_back", planes.transform, 0, -4f, "back");

		Text("loading_text", Menu<Moo_LoadingScreen>(manager.transform).transform, 0, 0, "Loading...");

		Moo_LevelPassed passed = Menu<Moo_LevelPassed>(manager.transform);
		passed.topBanner = true;
		Text("passed_text", passed.transform, 0, 2f, "Level passed!");
		Button("passed_next", passed.transform, 2f, 0, "next");
		Button("passed_retry", passed.transform, 0, 0, "retry");
		Button("passed_menu", passed.transform, -2f, 0, "menu");

		Moo_LevelFailed failed = Menu<Moo_LevelFailed>(manager.transform);
		// reasonText is filled when the menu pops up, from Persistent.crash_reason.
		failed.reasonText = Text("failed_reason", failed.transform, 0, 2f);
		Button("failed_retry", failed.transform, 1f, 0, "retry");
		Button("failed_menu", failed.transform, -1f, 0, "menu");

		Moo_MessageBox box = Menu<Moo_MessageBox>(manager.transform);
		box.titleText = Text("box_title", box.transform, 0, 2f);
		box.bodyText = Text("box_body", box.transform, 0, 1f);
		// The box keeps its buttons as GameObjects so prepare can switch the OK button against the
		// yes and no pair.
		box.okButton = Button("box_ok", box.transform, 0, -1f, "ok").gameObject;
		box.yesButton = Button("box_yes", box.transform, 1f, -1f, "yes").gameObject;
		box.noButton = Button("box_no", box.transform, -1f, -1f, "no").gameObject;

		// the game's always-present parts
		Persistent persistent = Node("persistent", null, 0, 0).AddComponent<Persistent>();
		persistent.startPoints = starts;
		persistent.endPoints = ends;
		persistent.radar_quad = radar.gameObject;
		persistent.skinSourceMaterials = skins;
		persistent.toastText = Text("toast", null, UI, -4.3f);

		SoundHandler sound = Node("sound", null, 0, 0).AddComponent<SoundHandler>();
		sound.clip_pop = new AudioClip("pop"); sound.clip_button = new AudioClip("button"); sound.clip_crash = new AudioClip("crash");
		sound.clip_crash_2 = new AudioClip("crash_2"); sound.clip_typewriter = new AudioClip("typewriter"); sound.clip_touch = new AudioClip("touch");
		sound.clip_gear_up = new AudioClip("gear_up"); sound.clip_gear_down = new AudioClip("gear_down"); sound.clip_stall = new AudioClip("stall");
		sound.clip_water_external = new AudioClip("water");

		Node("tilt", null, 0, 0).AddComponent<TiltQuat>();
		Node("level_script", null, 0, 0).AddComponent<LevelScript>();
		Node("ias", null, 0, 0).AddComponent<IASConnect>();
		Node("back_screen", null, 0, 0).AddComponent<BackScreenConnect>();
		GameObject touch = Node("last_touch", null, 0.02f, 0.98f);
		touch.AddComponent<GUIText>();
		touch.AddComponent<LastTouch>();
	}

	// ---- prefabs ----
	static GameObject Level()
	{
		GameObject level = new GameObject("lev_1");
		level.AddComponent<DeleteTestStuff>();
		// The ground box is 2 high and centred at y = -1, so its top is at y = 0; it spans x -300
		// to 300 and z -200 to 800, covering every start and end point.
		GameObject ground = Node("ground", level.transform, 0, -1f, 300f);
		ground.layer = GroundLayer;
		Box(ground, new Vector3(600f, 2f, 1000f));
		// The water box's top is at y = 0.5, just above the ground, over x -200 to -100 and z 0 to
		// 200.
		GameObject water = Node("water", level.transform, -150f, -0.5f, 100f);
		water.layer = WaterLayer;
		water.tag = "Water";
		Box(water, new Vector3(100f, 2f, 200f));

		Bezier curve = Node("hoop_curve", level.transform, 0, 0).AddComponent<Bezier>();
		curve.hoopCount = 3;
		curve.points = new Transform[4];
		// With the level at the origin the four points lie evenly on one line, so the curve does
		// too: its three hoops sit at t = 0.25, 0.5 and 0.75, at z = 55, 70 and 85 and heights
		// 3.75, 4.5 and 5.25.
		for (int i = 0; i < 4; i++) curve.points[i] = Node("point_" + i, curve.transform, 0, 3f + i, 40f + i * 20f).transform;

		FastGrass grass = Node("grass", level.transform, 0, 0).AddComponent<FastGrass>();
		grass.gameObject.AddComponent<ParticleEmitter>();
		grass.gameObject.AddComponent<ParticleRenderer>();
		// packedGrassCount matches the four positions added to each list below: x = -6, -2, 2 and
		// 6, and z from 10 to 25 in steps of 5.
		grass.packedGrassCount = 4;
		for (int i = 0; i < 4; i++)
		{
			grass.xPositions.Add(-6f + i * 4f);
			grass.yPositions.Add(0f);
			grass.zPositions.Add(10f + i * 5f);
		}
		Quad("runway_marker", level.transform, 3f, 0.01f, 1f, 1f).gameObject.AddComponent<HideMesh>();
		GameObject noFly = Node("nofly_zone", level.transform, 0, 100f, 600f);   // the map's far end, past every landing zone
		// The no-fly box spans z 400 to 800 and y 0 to 200 across the ground's full width; as a
		// trigger it reports entries without blocking.
		Box(noFly, new Vector3(600f, 200f, 400f), true);
		noFly.AddComponent<NoFlyZone>();
		return level;
	}

	static GameObject Plane()
	{
		GameObject root = new GameObject("planeglobal");
		// The plane body hangs 0.55 above the root; with the wheels 0.3 below it and a radius of
		// 0.25, their lowest point lands at y = 0, the ground's top.
		GameObject plane = Node("plane", root.transform, 0, 0.55f);
		Rigidbody body = plane.AddComponent<Rigidbody>();
		plane.AddComponent<AudioSource>();
		Box(plane, new Vector3(1f, 0.5f, 2f));
		Motorcycle_Controller mc = plane.AddComponent<Motorcycle_Controller>();
		mc.body = body;
		WheelCollider Wheel(string name, float x, float z)
		{
			WheelCollider w = Node(name, plane.transform, x, -0.3f, z).AddComponent<WheelCollider>();
			w.radius = 0.25f;
			return w;
		}
		mc.wheel_front_left = Wheel("wheel_fl", -0.5f, 0.6f);
		mc.wheel_front_right = Wheel("wheel_fr", 0.5f, 0.6f);
		mc.wheel_rear_left = Wheel("wheel_rl", -0.5f, -0.6f);
		mc.wheel_rear_right = Wheel("wheel_rr", 0.5f, -0.6f);
		// One wraps a single quad in an array, since the controller's part fields take arrays.
		GameObject[] One(string name, float x) { return new[] { Quad(name, plane.transform, x, -0.2f, 0.1f, 0.3f).gameObject }; }
		mc.flap_left = One("p_gear_door_l", -0.5f); mc.flap_right = One("p_gear_door_r", 0.5f); mc.flap_mid = One("p_gear_door_m", 0);
		mc.fold_left = One("p_gear_l", -0.5f); mc.fold_right = One("p_gear_r", 0.5f); mc.fold_mid = One("p_gear_m", 0);
		mc.wingFlaps_Left = One("p_aileron_l", -1.5f); mc.wingFlaps_Right = One("p_aileron_r", 1.5f);
		mc.elevators = Quad("p_elevator", plane.transform, 0, 0.2f, 1f, 0.1f).gameObject;
		mc.rudder = Quad("p_rudder", plane.transform, 0, 0.4f, 0.1f, 0.4f).gameObject;
		mc.propellor1 = Quad("p_propellor", plane.transform, 0, 0, 0.8f, 0.1f).gameObject;
		Quad("p_body", plane.transform, 0, 0, 1f, 0.5f);
		mc.camTargPos = Node("cam_chase", plane.transform, 0, 3f, -10f);
		mc.camTargPosUP = Node("cam_chase_up", plane.transform, 0, 5f, -12f);
		// The fixed camera spot hangs from root, not plane, so the plane body's own movement does
		// not carry it.
		mc.camPosFixed = Node("cam_fixed", root.transform, 20f, 25f, -20f);
		mc.waterTrail1 = Hidden(Node("water_trail_l", plane.transform, -0.5f, -0.5f));
		mc.waterTrail2 = Hidden(Node("water_trail_r", plane.transform, 0.5f, -0.5f));
		mc.waterTrailMiddle = Hidden(Node("water_trail_m", plane.transform, 0, -0.5f));
		mc.santaHat = Hidden(Node("santa_hat", plane.transform, 0, 0.6f));
		// The shadow quad lies 0.01 above ground level under root and is tied to the plane body
		// through CopyCat.target.
		Quad("plane_shadow", root.transform, 0, 0.01f, 1f, 2f).gameObject.AddComponent<CopyCat>().target = plane.transform;
		return root;
	}

	static GameObject LandingZone()
	{
		GameObject zone = new GameObject("trig_landing");
		// The trigger is 16 wide, so the beacons at x = -8 and 8 mark its side edges.
		Box(zone, new Vector3(16f, 10f, 60f), true);
		BoardingTriggers trig = zone.AddComponent<BoardingTriggers>();
		trig.beacons = new[] { Node("beacon_l", zone.transform, -8f, 0), Node("beacon_r", zone.transform, 8f, 0) };
		return zone;
	}

	static GameObject Hoop()
	{
		GameObject hoop = new GameObject("hoop");
		// The hoop's trigger is 6 by 6, and its top and bottom bars at y = 3 and -3 lie on its
		// edges; Bezier.createBeziers turns its forward along the curve.
		Box(hoop, new Vector3(6f, 6f, 1f), true);
		LoopScript loop = hoop.AddComponent<LoopScript>();
		loop.alwaysOff = false;
		loop.hoopQuads = new[] { Quad("hoop_top", hoop.transform, 0, 3f, 6f, 0.3f).gameObject, Quad("hoop_bottom", hoop.transform, 0, -3f, 6f, 0.3f).gameObject };
		foreach (GameObject q in loop.hoopQuads) q.renderer.material = new Material("loop_enabled");
		return hoop;
	}
}
