// One short test a job of the game, through the example's scene and typed input.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Game. Its constructor puts the game's statics back to their first
/// values, points PlayerPrefs at a fresh temp file unless one is given, and runs 20 frames. All
/// tests share those statics, so the assembly runs them one at a time.
/// </summary>
public class JobTests
{
	const string Level = "tilt 0 -0.74 -0.67";   // the phone held level
	/// <summary>
	/// Throttle for 400 frames, pull back for 150, let go and coast 100. These are the same presses
	/// that ThrottleAndPullingUpFlyThePlane checks, where they end with the plane off the ground
	/// above an altitude of 2.
	/// </summary>
	static readonly string[] TakeOff = { "hold Space", "frames 400", "hold DownArrow", "frames 150", "release DownArrow", "frames 100" };

	/// <summary>
	/// Reads the text of a named object's TextMesh; the object and its TextMesh must both exist, or
	/// the call throws and fails the test.
	/// </summary>
	static string Text(string name) { return Game.Find(name).GetComponent<TextMesh>().text; }

	[Fact]
	public void StartLoadsSceneOneAndShowsTheIntro()
	{
		Game game = new Game();
		// The constructor has already run 20 frames, so by now no object named loader is left and
		// the intro menu is current and logged.
		Assert.Null(Game.Find("loader"));
		Assert.Equal("moo_intro", game.Menu);
		Assert.Contains("[menu] moo_intro", game.Log);
	}

	[Fact]
	public void ButtonsReachTheirMenuAndMenusOpenAndClose()
	{
		Game game = new Game().Run("click intro_play", "frames 20");
		Assert.Equal("moo_levelselectsimple", game.Menu);
		// Assert.False on an object relies on its bool conversion, so it passes when Find gives
		// null for the intro menu.
		Assert.False(Game.Find("moo_intro"));
		game.Run("click levels_back", "frames 20", "click intro_moregames");
		Assert.Equal("moo_intro", game.Menu);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=veldevan+Games", game.Log);
		MooManager.hideAllMenus();
		game.Run("frames 2");
		Assert.Equal(string.Empty, game.Menu);
		Assert.False(Game.Find("moo_intro"));
	}

	[Fact]
	public void MessageBoxesCallTheFunctionGiven()
	{
		Game game = new Game();
		string called = null;
		MooManager.self.messageBoxOK("Title", "Body", () => called = "ok");
		game.Run("frames 2");
		// An OK box has no yes button, so box_yes is not found after the two frames the box is
		// given to appear.
		Assert.False(Game.Find("box_yes"));
		Assert.Equal("Title", Text("box_title"));
		game.Run("click box_ok");
		Assert.Equal("ok", called);
		// Dismissing the box leaves no current menu at all: the empty name, not the intro that was
		// current before it.
		Assert.Equal(string.Empty, game.Menu);

		MooManager.self.messageBoxYesNo("Sure?", "Really?", () => called = "no", () => called = "yes");
		game.Run("frames 2", "click box_no");
		Assert.Equal("no", called);
		MooManager.self.messageBoxYesNo("Sure?", "Really?", () => called = "no", () => called = "yes");
		game.Run("frames 25", "click box_yes");
		Assert.Equal("yes", called);
	}

	[Fact]
	public void LevelSelectShowsLockedUnlockedAndStarredLevels()
	{
		string prefs = Path.GetTempFileName();
		// PlayerPrefs splits each line at its last '=', so these give levelMax 1 and completed_0
		// 1. Level 0 should show its star, level 1 should be unlocked and level 2 locked.
		File.WriteAllLines(prefs, new[] { "levelMax=1", "completed_0=1" });
		Game game = new Game(prefs).Run("click intro_play", "frames 20");
		MooLevelButton[] b = new MooLevelButton[3];
		for (int i = 0; i < 3; i++) b[i] = Game.Find("level_" + i).GetComponent<MooLevelButton>();
		Assert.True(b[0].sub_star.activeSelf && !b[0].sub_enabled.activeSelf);
		Assert.True(b[1].sub_enabled.activeSelf && !b[1].sub_star.activeSelf);
		Assert.Equal("<color=#33cc33>unlocked</color>", b[1].text_locked.text);
		Assert.True(b[2].sub_disabled.activeSelf && !b[2].sub_enabled.activeSelf);
		Assert.Equal("<color=#ff3333>locked</color>", b[2].text_locked.text);

		// A locked level opens a message box instead of the plane select. OK goes back to the
		// level select, and 20 frames later the unlocked level 1 leads on to the plane select with
		// levelCache set to 1.
		game.Run("click level_2", "frames 2");
		Assert.Equal("moo_messagebox", game.Menu);
		Assert.Equal("Locked!", Text("box_title"));
		game.Run("click box_ok", "frames 2");
		Assert.Equal("moo_levelselectsimple", game.Menu);
		game.Run("frames 20", "click level_1");
		Assert.Equal("moo_vselect", game.Menu);
		Assert.Equal(1, LevelManager.levelCache);
	}

	[Fact]
	public void PlaneSelectLoadsTheLevelWithHudRadarAndLandingZone()
	{
		// Level 0 with plane 2: the plane wears skin_2 and the HUD starts at 1,600 m. The radar's
		// only target and the spawned landing trigger both sit at end_0.
		Game game = new Game().Play(0, 2);
		Assert.Equal(2, AirportManager.selectedAirplaneId);
		Assert.Equal("skin_2", Game.Find("p_body").renderer.material.name);
		Assert.Equal("Distance: <color=#3399ff>1,600m</color>", MooHud.self.topText.text);
		Assert.Equal(new[] { Game.Find("end_0") }, MeshRadar.targetList);
		Assert.Equal(Game.Find("end_0").transform.position, Game.Find("trig_landing(Clone)").transform.position);
		Assert.True(Game.Find("radar") && Game.Find("joystick") && Game.Find("btn_exit"));
		Assert.Equal(string.Empty, game.Menu);
		Assert.Contains("[menu] moo_loadingscreen", game.Log);
	}

	[Fact]
	public void ThrottleAndPullingUpFlyThePlane()
	{
		// Holding the throttle for 300 frames gets the engine past 40% and the forward speed above
		// 2 while the plane is still on the ground.
		Game game = new Game().Run(Level).Play().Run("hold Space", "frames 300");
		Motorcycle_Controller plane = Motorcycle_Controller.self;
		Assert.True(plane.enginePercent > 0.4f && Motorcycle_Controller.forwardSpeed > 2f && plane.onGround);
		// Angles read back in the 0 to 360 range. A needle turned up to 180 degrees the negative
		// way shows between 180 and 359, and an unturned needle at 0 fails.
		Assert.InRange(Game.Find("velocity_needle").transform.localEulerAngles.z, 180f, 359f);
		Transform gear = Game.Find("p_gear_l").transform;
		Assert.True(gear.localEulerAngles.z < 1f);
		// The distance started at 1,600 m, so the 1,4 prefix means a shown value between 1,400 and
		// 1,499, or 101 to 200 m covered.
		Assert.StartsWith("Distance: <color=#3399ff>1,4", MooHud.self.topText.text);

		// Together with the earlier 300 frames this is the TakeOff sequence. Afterwards the plane
		// must be airborne, and the left gear must have swung from under 1 degree to between 45
		// and 91.
		game.Run("frames 100", "hold DownArrow", "frames 150", "release DownArrow", "frames 100");
		Assert.False(plane.onGround);
		Assert.True(Motorcycle_Controller.altitude > 2f);
		Assert.InRange(Game.Find("altimeter_needle").transform.localEulerAngles.z, 180f, 359f);
		Assert.InRange(gear.localEulerAngles.z, 45f, 91f);
		Assert.True(Game.Find("radar_needle").transform.localEulerAngles.z != 0f);
		Transform cam = Game.Find("game_camera").transform;
		Assert.True(Vector3.Distance(cam.position, plane.camTargPos.transform.position) < 5f);
		// A dot product above 0.99 between the camera's forward and the direction to the plane
		// keeps the plane within about 8 degrees of the view's centre, since acos 0.99 is about
		// 8.1 degrees.
		Assert.True(Vector3.Dot(cam.forward, (plane.transform.position - cam.position).normalized) > 0.99f);

		game.Run("hold LeftArrow", "frames 60");
		Assert.InRange(plane.getRollDegrees(), 1f, 20f);
		Assert.True(plane.getYawDegrees() < -1f);
	}

	[Fact]
	public void GearTiltAndCameraToggles()
	{
		Game game = new Game().Run(Level).Play().Run("frames 200", "click gear_forward");
		// Clicking gear_forward clears gear_forwards and swaps the shown button to gear_reverse;
		// clicking that one sets it back.
		Assert.False(ControlHandler.gear_forwards);
		Assert.True(Game.Find("gear_reverse") && !Game.Find("gear_forward"));
		game.Run("frames 20", "click gear_reverse");
		Assert.True(ControlHandler.gear_forwards);

		game.Run("frames 20", "click tilt_on", "frames 2");
		Assert.False(ControlHandler.tilt_enabled);
		// The file is read straight after the click, with no Player.Quit in between, so the toggle
		// itself must have saved the prefs.
		Assert.Contains("tilt_enabled=0", File.ReadAllText(game.Prefs));
		Assert.Equal("Tilt Controls <color=#ff3333>Disabled</color>", Instructor.self.instructorText.text);

		game.Run("click camera");
		Assert.True(CameraFollow2D.doFixedCam);
		Assert.Equal("Camera:\nFixed", ControlHandler.self.camText.text);
		Assert.Equal("Fixed cam activated!", Persistent.self.toastText.text);
		// Two more clicks make three in all. After them the camera is expected at cam_fixed's
		// position, and the toast must have cleared within the 200 frames.
		game.Run("frames 200", "click camera", "frames 20", "click camera");
		Assert.Equal(string.Empty, Persistent.self.toastText.text);
		Assert.Equal(Game.Find("cam_fixed").transform.position, Game.Find("game_camera").transform.position);

		// Once airborne, the gear click is refused: gear_forwards stays true and the instructor
		// shows "Must be on land!".
		game.Run(TakeOff).Run("click gear_forward");
		Assert.True(ControlHandler.gear_forwards);
		Assert.Equal("Must be on land!", Instructor.self.instructorText.text);
	}

	[Fact]
	public void HintsShowTimedOrIndefinitelyWithAFlashingArrow()
	{
		Game game = new Game();
		// Set after the constructor, whose reset of the statics would otherwise put it back to its
		// first value, and before Play starts the level.
		Persistent.forceTutorial = true;
		game.Run(Level).Play().Run("frames 60");
		Assert.Equal("Push the throttle to full.", Instructor.self.instructorText.text);
		GUITexture arrow = Game.Find("arrow_throttle_up").GetComponent<GUITexture>();
		bool seenOn = false, seenOff = false;
		// Twenty single frames sample the throttle arrow; seeing it both enabled and disabled
		// shows that it flashes.
		for (int i = 0; i < 20; i++)
		{
			game.Run("frames 1");
			seenOn |= arrow.enabled;
			seenOff |= !arrow.enabled;
		}
		Assert.True(seenOn && seenOff);
		// 300 more frames without throttle leave the same hint up, so this hint has no time limit.
		game.Run("frames 300");
		Assert.Equal("Push the throttle to full.", Instructor.self.instructorText.text);

		// Full throttle moves the hints on. The next hint is logged, and 200 frames later the text
		// is empty and the arrow inactive, so that hint was timed.
		game.Run("hold Space", "frames 400");
		Assert.Contains("[hint] Tilt back to take off!", game.Log);
		game.Run("frames 200");
		Assert.Equal(string.Empty, Instructor.self.instructorText.text);
		Assert.False(arrow.gameObject.activeSelf);
	}

	[Fact]
	public void LandingAndStoppingInTheZonePassesTheLevelAndIsKept()
	{
		Game game = new Game();
		// Each line of the example's level1.txt is passed to Game.Run as one command, the same
		// path typed input takes.
		game.Run(File.ReadAllLines(Game.ExampleFile("level1.txt")));
		Assert.Equal("moo_levelpassed", game.Menu);
		Assert.Equal(1, PlayerPrefs.GetInt("levelMax"));
		Assert.Contains("[toast] Low Altitude!", game.Log);
		game.Run("click passed_next", "frames 20");
		Assert.Equal("moo_levelselectsimple", game.Menu);
		// Quit is what writes PlayerPrefs to disk. The second Game reuses that file, because a
		// given prefs path is not deleted, so level 1 shows as unlocked after a restart.
		Player.Quit();

		new Game(game.Prefs).Run("click intro_play", "frames 20");
		Assert.Equal("<color=#33cc33>unlocked</color>", Game.Find("level_1").GetComponent<MooLevelButton>().text_locked.text);
	}

	[Fact]
	public void HardTouchdownFailsTheLevelAndRetryRestarts()
	{
		Game game = new Game().Run(Level).Play().Run(TakeOff).Run("hold UpArrow", "frames 250", "release UpArrow", "frames 100");
		// The TakeOff sequence followed by 250 frames of UpArrow brings the plane down hard enough
		// to fail the level as a crash.
		Assert.Equal("moo_levelfailed", game.Menu);
		Assert.Equal("You <color=#ff3333>crashed</color>!", Text("failed_reason"));
		game.Run("frames 40", "click failed_retry", "frames 40");
		Assert.True(LevelManager.playing && Motorcycle_Controller.goodToGo);
		Assert.True(Game.Find("plane").transform.position.z < 1f);
		// Two plays are counted: the first run and the retry.
		Assert.Equal(2, PlayerPrefs.GetInt("numPlays"));

		// Moving the plane's parent carries the whole plane along; the onWater check that follows
		// needs this spot to be on water.
		Motorcycle_Controller.self.transform.parent.position = new Vector3(-150f, 1f, 20f);
		game.Run("hold Space", "frames 60");
		Motorcycle_Controller.self.body.velocity += Vector3.up;   // a bob while taxiing on water is no landing
		game.Run("frames 20");
		Assert.True(Motorcycle_Controller.self.onWater && Motorcycle_Controller.goodToGo);
	}

	[Fact]
	public void HoopsPassedInOrderEarnTheStar()
	{
		// The star is judged from completed_0: 1 when the hoops are passed 0, 1, 2, and 0 when 1
		// and 2 are swapped, though the level is passed either way.
		Assert.Equal(1, FlyThroughHoops(0, 1, 2));
		Assert.Equal(0, FlyThroughHoops(0, 2, 1));
	}

	static int FlyThroughHoops(params int[] order)
	{
		Game game = new Game().Run(Level).Play();
		Rigidbody body = Motorcycle_Controller.self.body;
		foreach (int id in order)
		{
			// The body is placed straight into each hoop. The physics step of the next frame finds
			// its box overlapping the hoop's trigger and sends OnTriggerEnter, so the hoops are
			// entered in the order given.
			body.position = Game.Find("PlaneHoop:" + id).transform.position;
			game.Run("frames 2");
		}
		// Dropped 0.6 above the end point at rest. 60 frames of 0.02 s each give 1.2 s for gravity
		// and the resting lift to settle it onto the zone so the level passes.
		body.position = Game.Find("end_0").transform.position + new Vector3(0, 0.6f, 0);
		body.velocity = Vector3.zero;
		game.Run("frames 60");
		Assert.Equal("moo_levelpassed", game.Menu);
		return PlayerPrefs.GetInt("completed_0");
	}

	[Fact]
	public void GlobalCommandsRestartExitFinishAndTalkToTheNativeSide()
	{
		Game game = new Game().Run(Level).Play().Run("frames 20", "click btn_restart", "frames 40");
		// Splitting on the text gives one more piece than it has matches, so the minus one counts
		// the loads: two, the first start and the restart.
		Assert.Equal(2, game.Log.Split("Loaded Level: 0").Length - 1);
		Assert.StartsWith("Distance", MooHud.self.topText.text);
		Assert.Contains("Analytics: Num Plays: 2", game.Log);

		ControlHandler.buttonPressed("global_finish");
		Vector3 end = Game.Find("end_0").transform.position;
		// global_finish moves the plane to 1 above end_0 and 5 behind it along z, and puts the
		// level in flight at once, with no frames run.
		Assert.Equal(end + new Vector3(0, 1f, -5f), Motorcycle_Controller.self.transform.position);
		Assert.Equal(LevelScript.STATE_FLIGHT, LevelScript.state);

		ControlHandler.buttonPressed("global_moregames");
		ControlHandler.buttonPressed("global_simclicktop");
		ControlHandler.buttonPressed("global_setwakelock");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio", game.Log);
		Assert.Contains("NativeTools: goNative simclicktop", game.Log);
		Assert.True(NativeTools.wakeLock);
		// An object with this name is made only to check that global_debug_3 destroys it.
		new GameObject("GoogleIABEventListener");
		ControlHandler.buttonPressed("global_debug_3");
		Assert.Null(Game.Find("GoogleIABEventListener"));

		// After the finish jump, 60 frames bring the level to its passed menu.
		game.Run("frames 60");
		Assert.Equal("moo_levelpassed", game.Menu);
		ControlHandler.buttonPressed("global_exit");
		game.Run("frames 2");
		Assert.Equal("moo_intro", game.Menu);
		Assert.Null(Game.Find("lev_1(Clone)"));
		Assert.Null(Game.Find("planeglobal(Clone)"));
		Assert.False(NativeTools.wakeLock);
		Assert.True(CameraFollow2D.self.menumode);
	}

	[Fact]
	public void EscapePausesAndAsksWhetherToLeave()
	{
		Game game = new Game().Run(Level).Play().Run("hold Space", "frames 100", "hold Escape", "frames 1", "release Escape", "frames 2");
		Assert.Equal("moo_messagebox", game.Menu);
		Assert.True(Persistent.inBackScreen && Time.timeScale == 0f);
		Vector3 at = Motorcycle_Controller.self.transform.position;
		// With timeScale at 0, Player.Frame skips FixedUpdate and the physics step, so 50 frames
		// leave the plane exactly where it was.
		game.Run("frames 50");
		Assert.Equal(at, Motorcycle_Controller.self.transform.position);

		game.Run("click box_no", "frames 5");
		Assert.False(Persistent.inBackScreen);
		// box_no resumes the game; five frames are enough for the plane to move again.
		Assert.NotEqual(at, Motorcycle_Controller.self.transform.position);

		// Choosing yes on the second back box leaves the level for the intro and restores
		// timeScale to 1.
		game.Run("hold Escape", "frames 1", "release Escape", "frames 25", "click box_yes", "frames 2");
		Assert.Equal("moo_intro", game.Menu);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Game.Find("lev_1(Clone)"));
	}

	[Fact]
	public void AdvertsDownloadShowAndOpenTheirLink()
	{
		// The stub WWW finishes one frame after it starts, reading its files under Player.WebRoot.
		// 40 frames give both advert lists and their images time to arrive.
		Game game = new Game().Run("frames 40");
		Assert.True(IASConnect.has_downloaded_adverts && BackScreenConnect.has_downloaded_adverts);
		Renderer ad = Game.Find("adholder").renderer;
		Assert.True(ad.enabled);
		Assert.Equal(64, ad.material.mainTexture.width);
		game.Run("click adholder");
		// The click opens one of three example app links, never the game's own
		// com.example.planeflight.
		Assert.Matches("OpenURL: https://store.example/app/com.example.(skyracer|hillbiker|boatdash)", game.Log);
		Assert.DoesNotContain("com.example.planeflight", game.Log);
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal(128, BackScreenConnect.getRandomTexture().width);
			Assert.DoesNotContain("boatdash", MooAdvertButton.lastURL);   // slot2 is left out of wide adverts
		}

		// After a reset no texture is ready. Asking for one must not start a second download, so
		// the same WWW objects stay in jsonWWW.
		IASConnect.reset();
		BackScreenConnect.reset();
		WWW pending = IASConnect.jsonWWW, pendingBack = BackScreenConnect.jsonWWW;
		Assert.Null(IASConnect.getRandomTexture());
		Assert.Null(BackScreenConnect.getRandomTexture());
		Assert.True(pending == IASConnect.jsonWWW && pendingBack == BackScreenConnect.jsonWWW);
		// Another 40 frames bring both downloads back.
		game.Run("frames 40");
		Assert.True(IASConnect.has_downloaded_adverts && BackScreenConnect.has_downloaded_adverts);
	}

	[Fact]
	public void UpgradeButtonSubTextAndJoystick()
	{
		Game game = new Game();
		GameObject intro = Game.Find("moo_intro");
		// A button built by hand under the intro; its BoxCollider gives it bounds that a raycast
		// can hit.
		GameObject go = new GameObject("upgrade");
		go.transform.parent = intro.transform;
		go.transform.localPosition = new Vector3(4f, 3f, 0);
		go.AddComponent<BoxCollider>();
		MooUpgradeButton upgrade = go.AddComponent<MooUpgradeButton>();
		upgrade.myText = MooHud.self.topText;
		// The UpgradeMenu added to the intro below defines upgradeChosen with one button
		// parameter, and the click is expected to reach it with this button.
		upgrade.overrideFuntions("upgradeChosen", 3);
		UpgradeMenu menu = intro.AddComponent<UpgradeMenu>();

		// Available but not affordable shows the price in red with digit grouping, so 12500
		// becomes 12,500.
		upgrade.setAvailable(true, false, false, 0, 12500);
		Assert.Equal("<color=#3399ff>$</color><color=#ff3333>12,500</color>", upgrade.myText.text);
		Assert.Equal("$12,500", upgrade.myText.subMesh.text);
		upgrade.setAvailable(false, false, false, 0, 12500);
		Assert.Equal("<color=#999999>Locked</color>", upgrade.myText.text);
		upgrade.setAvailable(true, true, true, 0, 12500);
		// Available, affordable and bought: the text is defaultValue, and the button is renamed
		// after its three states, the name the click then uses.
		Assert.Equal("defaultValue", upgrade.myText.text);
		Assert.Equal("available_affordable_bought", upgrade.name);
		game.Run("frames 2", "click available_affordable_bought");
		Assert.Same(upgrade, menu.chosen);

		upgrade.myText.wrapText = "Fly through every hoop in the right order to earn the star";
		// The expected breaks fit a greedy wrap of 27 or 28 characters a line. Adding " the" to
		// the first line's 25 would make 29, the second line is 27, and adding " star" would make
		// 32.
		Assert.Equal("Fly through every hoop in\nthe right order to earn the\nstar", upgrade.myText.text);
	}

	class UpgradeMenu : MonoBehaviour
	{
		public MooUpgradeButton chosen;
		/// <summary>
		/// Records the button passed in, so the test can check which button the click reached.
		/// </summary>
		void upgradeChosen(MooUpgradeButton b) { chosen = b; }
	}

	[Fact]
	public void SceneHelpersDoTheirOneThing()
	{
		Game game = new Game().Run(Level).Play();
		Particle[] grass = Game.Find("grass").GetComponent<ParticleEmitter>().particles;
		// Four grass particles; the third sits at x 2 and z 20, with its y at half its size so its
		// base is at y 0.
		Assert.Equal(4, grass.Length);
		Assert.Equal(new Vector3(2f, grass[2].size * 0.5f, 20f), grass[2].position);
		Assert.InRange(grass[2].size, 0.5f, 0.75f);
		Assert.False(Game.Find("runway_marker").renderer.enabled);
		// Expected 2 / 1 × 1280 / 720 ≈ 3.556 on the stub's 1280 by 720 screen, checked to three
		// decimals.
		Assert.Equal(2f / 1f * 1280f / 720f, Game.Find("velocity").transform.localScale.y, 3);
		// The radar's x must equal the world point at 90% of the screen width, pixel 1152 of 1280.
		Assert.Equal(MooCam.cam.ScreenToWorldPoint(new Vector3(1280f * 0.9f, 0, 0)).x, Game.Find("radar").transform.position.x, 3);
		Assert.Equal("Control: " + (LastTouch.lastTouch - 1) + "\nScreen: " + (LastTouch.lastScreen - 1), Game.Find("last_touch").guiText.text);

		game.Run("hold Space", "frames 400", "hold DownArrow", "frames 60");
		float pitch = Game.Find("plane").transform.eulerAngles.x;
		// After take-off with the stick pulled back, the pitch reads between 300 and 359, a turn
		// of up to 60 degrees the negative way about x. The shadow must match it to whole degrees.
		Assert.InRange(pitch, 300f, 359f);
		Assert.Equal(pitch, Game.Find("plane_shadow").transform.eulerAngles.x, 0);

		// The probe is added last to the camera, and Player.Send calls components in the order
		// they were added, so its OnPreRender runs after the camera's own scripts. Fog must read
		// on there and be off again once the frame ends.
		FogProbe probe = Game.Find("game_camera").AddComponent<FogProbe>();
		RenderSettings.fog = false;
		game.Run("frames 1");
		Assert.True(probe.fogWhileRendering);
		Assert.False(RenderSettings.fog);
	}

	class FogProbe : MonoBehaviour
	{
		public bool fogWhileRendering;
		/// <summary>
		/// Notes whether fog is on at the moment the camera's pre-render message arrives.
		/// </summary>
		void OnPreRender() { fogWhileRendering = RenderSettings.fog; }
	}
}
