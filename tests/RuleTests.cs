// The rules and error paths that the jobs rest on.
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Projects the centre of the named object's collider bounds through MooCam.cam into screen
	/// coordinates, so mouse input can be aimed at on-screen controls by name.
	/// </summary>
	static Vector3 ScreenPoint(string name) { return MooCam.cam.WorldToScreenPoint(Game.Find(name).collider.bounds.center); }

	[Fact]
	public void ExtraBrakeBeatsTheThrottleUnlessAHintIsBusy()
	{
		Game game = new Game().Run("tilt 0 -0.74 -0.67").Play();
		Motorcycle_Controller.self.body.position += new Vector3(0, 2f, 0);   // a hop: the extra brake shows once the plane lands
		// Holding Space for 50 frames after the 60 landing frames gives a baseline with the
		// throttle down and the brake up, which the extra brake press must then reverse.
		game.Run("frames 60", "hold Space", "frames 50");
		Assert.True(ControlHandler.throttleDown && !ControlHandler.brakeDown);
		// With the mouse held on extra_brake for three frames, braking must win, throttleAmount
		// must stay at 1, and the lit variant of the button must exist.
		Player.SetMouse(ScreenPoint("extra_brake"), true);
		game.Run("frames 3");
		Assert.True(ControlHandler.brakeDown && !ControlHandler.throttleDown);
		Assert.Equal(1f, ControlHandler.throttleAmount);
		Assert.True(Game.Find("extra_brake_lit"));

		// The mouse stays held on the extra brake, so two frames with an indefinite hint showing
		// are enough for the throttle to take over again.
		Instructor.flashIndefinite("Wait for it", true);
		game.Run("frames 2");
		Assert.True(ControlHandler.throttleDown && !ControlHandler.brakeDown);
	}

	[Fact]
	public void StickHasADeadZoneAndTiltSteersOnlyWhenEnabled()
	{
		string prefs = Path.GetTempFileName();
		// The prefs file starts with tilt off, so the later tilt step steers nothing until
		// setTilt(true) is called.
		File.WriteAllText(prefs, "tilt_enabled=0\n");
		Game game = new Game(prefs).Play();
		Vector3 centre = ScreenPoint("joystick");
		Player.SetMouse(centre, true);
		game.Run("frames 2");
		// A 3 pixel drag from the stick centre must not steer, while a 40 pixel drag to the right
		// must, with horzAmount equal to the stick's own x position.
		Player.SetMouse(centre + new Vector3(3f, 0, 0), true);
		game.Run("frames 2");
		Assert.False(ControlHandler.rightDown);
		Player.SetMouse(centre + new Vector3(40f, 0, 0), true);
		game.Run("frames 2");
		Assert.True(ControlHandler.rightDown && !ControlHandler.leftDown);
		Assert.Equal(ControlHandler.self.joystick.pos.x, ControlHandler.horzAmount);
		// Releasing the mouse first keeps stick input out of the tilt checks that follow.
		Player.SetMouse(centre, false);

		// Twenty frames at this tilt leave leftDown false while tilt is off; after setTilt(true),
		// two frames must give leftDown and a horzAmount of 0.6 to three places.
		game.Run("tilt -0.3 -0.74 -0.67", "frames 20");
		Assert.False(ControlHandler.leftDown);
		ControlHandler.setTilt(true);
		game.Run("frames 2");
		Assert.True(ControlHandler.leftDown);
		Assert.Equal(0.6f, ControlHandler.horzAmount, 3);
	}

	[Fact]
	public void TouchBoxesSteerWithoutSticks()
	{
		Game game = new Game();
		// analogue is cleared after the Game is built but before Play, so the level starts with
		// btn_up and no joystick.
		Persistent.analogue = false;
		game.Play();
		Assert.True(Game.Find("btn_up") && !Game.Find("joystick"));
		// The touches sit at (128, 252) and (1152, 252), 10% and 90% across a 1280 by 720 screen;
		// together they must give up and throttle with vertAmount 1, and a single touch at (640,
		// 700) must release both.
		Player.SetTouches(new Touch(0, new Vector2(0.1f * 1280f, 0.35f * 720f), TouchPhase.Stationary), new Touch(1, new Vector2(0.9f * 1280f, 0.35f * 720f), TouchPhase.Stationary));
		game.Run("frames 1");
		Assert.True(ControlHandler.upDown && ControlHandler.throttleDown && !ControlHandler.downDown);
		Assert.Equal(1f, ControlHandler.vertAmount);
		Player.SetTouches(new Touch(0, new Vector2(640f, 700f), TouchPhase.Stationary));
		game.Run("frames 1");
		Assert.False(ControlHandler.upDown || ControlHandler.throttleDown);
	}

	[Fact]
	public void HintPauseHoldsRestartAndExitButNotFinish()
	{
		Game game = new Game().Play();
		// Restart and exit are pressed while the hint pause is on; after five frames the level
		// still plays and numPlays still reads 1, while finish is checked right after its call
		// with no frame run.
		Persistent.doHintPause();
		ControlHandler.buttonPressed("global_restart");
		ControlHandler.buttonPressed("global_exit");
		game.Run("frames 5");
		Assert.True(LevelManager.playing);
		Assert.Equal(1, PlayerPrefs.GetInt("numPlays"));
		ControlHandler.buttonPressed("global_finish");
		Assert.Equal(LevelScript.STATE_FLIGHT, LevelScript.state);
	}

	[Fact]
	public void EveryThirdRestartAsksForAnInterstitial()
	{
		Game game = new Game().Play();
		// Each restart gets 40 frames; two restarts leave interstitialCount at 0 and the third
		// raises it to 1.
		game.Run("frames 20", "click btn_restart", "frames 40", "click btn_restart", "frames 40");
		Assert.Equal(0, AdHandler.interstitialCount);
		game.Run("click btn_restart", "frames 40");
		Assert.Equal(1, AdHandler.interstitialCount);
	}

	[Fact]
	public void NoFlyTimeoutFailsTheLevelAsOutOfBounds()
	{
		Game game = new Game().Play();
		Transform plane = Motorcycle_Controller.self.transform.parent;
		plane.position = new Vector3(0, 0, 600f);   // on the ground inside the map's far end
		game.Run("frames 120");
		// After 120 frames at z 600 the toast shows the "Turn back! (10)" countdown, and two
		// frames at the origin replace it with "Safe Zone".
		Assert.StartsWith("Turn back! (10)", Persistent.self.toastText.text);
		plane.position = Vector3.zero;
		game.Run("frames 2");
		Assert.Equal("Safe Zone", Persistent.self.toastText.text);
		plane.position = new Vector3(0, 0, 600f);
		// After 1100 more frames out of bounds the level fails with the out-of-bounds text, while
		// crash_reason is CRASH_REASON_CRASH.
		game.Run("frames 1100");
		Assert.Equal("moo_levelfailed", game.Menu);
		Assert.Equal("You flew <color=#ff3333>out of bounds</color>!", Game.Find("failed_reason").GetComponent<TextMesh>().text);
		Assert.Equal(Persistent.CRASH_REASON_CRASH, Persistent.crash_reason);
	}

	[Fact]
	public void MessageBoxWithoutAFunctionReturnsToTheLastMenu()
	{
		Game game = new Game().Run("click intro_play", "frames 20");
		// A null function is passed, and box_ok must still lead back to moo_levelselectsimple, the
		// menu that intro_play opened.
		MooManager.self.messageBoxOK("Note", "Nothing to do", null);
		game.Run("frames 2", "click box_ok", "frames 2");
		Assert.Equal("moo_levelselectsimple", game.Menu);
	}

	[Fact]
	public void ToastsClearAndToastIfEmptyKeepsTheShownOne()
	{
		Game game = new Game();
		Persistent.Toast("First");
		Persistent.ToastIfEmpty("Second");
		Assert.Equal("First", Persistent.self.toastText.text);
		// ToastIfEmpty left "First" in place; it is still shown after 149 frames and cleared on
		// the 150th.
		game.Run("frames 149");
		Assert.Equal("First", Persistent.self.toastText.text);
		game.Run("frames 1");
		Assert.Equal(string.Empty, Persistent.self.toastText.text);
		Persistent.Toast("Third");
		// Setting toastTimer to 1 makes "Third" clear after a single frame.
		Persistent.toastTimer = 1;
		game.Run("frames 1");
		Assert.Equal(string.Empty, Persistent.self.toastText.text);
	}

	[Theory]
	[InlineData("{\"id_advert\": 1, \"slots\": [], \"containers\": []}")]
	[InlineData("this is not json")]
	[InlineData(null)]
	public void EmptyBrokenOrMissingAdListShowsNoAdvert(string list)
	{
		// Each case gets a fresh temp root, and the list file is written only for non-null input,
		// so the null case stands for a missing file.
		string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(root, "ias.adserver.example", "ad"));
		if (list != null) File.WriteAllText(Path.Combine(root, "ias.adserver.example", "ad", "planeflight_ias.json"), list);
		Game game = new Game(null, root).Run("frames 40");
		// In all three cases no adverts count as downloaded, the adholder renderer stays off, and
		// intro_play still reaches the level select.
		Assert.False(IASConnect.has_downloaded_adverts);
		Assert.False(Game.Find("adholder").renderer.enabled);
		game.Run("click intro_play", "frames 2");
		Assert.Equal("moo_levelselectsimple", game.Menu);
	}
}
