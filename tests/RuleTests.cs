using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The rules, branches and error paths that the jobs rest on, in Settings, GPInput, Ghost, Top,
// Sender and Scene and in the rules of the game they touch.
// Each runs a started game and reaches the scene's real objects.
public class RuleTests
{
	// A part of the level in place (the placeholder level's objects, by name).
	static GameObject part(string name)
	{
		foreach (Transform t in Globals.game.scene.levelHolder.GetComponentsInChildren<Transform>(true))
			if (t.name == name) return t.gameObject;
		return null;
	}

	// One request through the game's client, and the frames its answer needs.
	static (string res, bool error) ask(Session s, Action<Action<string, bool>> request)
	{
		string res = null;
		bool error = false;
		request((r, e) => { res = r; error = e; });
		s.run("wait 0.1");
		Assert.NotNull(res);
		return (res, error);
	}

	// The game started with a pad plugged in, its triggers (axes 9 and 10) resting at -1.
	static Session withPad(string dir = null)
	{
		Session s = new Session(dir).start(0);
		s.run("pad Gamepad", "axis 9 -1", "axis 10 -1", "wait 6");
		return s;
	}

	[Fact]
	public void SettingsApplyAtOnceKeepWhatIsSavedAndDefaultTheRest()
	{
		Session s = new Session().start();
		// None saved: the defaults are applied at load.
		Assert.Equal(0.8f, Settings.getValue("music"));
		Assert.True(Globals.playerCar.viewGhost);
		Assert.True(Inputs.gamepadEnabled);

		CarUserControl uc = Globals.playerCar.GetComponent<CarUserControl>();
		Settings.setValue("sound", 0.3f, false);
		Assert.Equal(0.3f, SoundControl.effectsVolume);
		Assert.Equal(0.3f, Globals.game.guiSource.volume);
		Settings.setValue("music", 0.2f, false);
		Assert.Equal(0.2f, SoundControl.musicVolume);
		Settings.setValue("sensitivity", 0f, false);
		Assert.Equal(0.02f, Session.peek<float>(uc, "turnSpeed"), 4);
		Settings.setValue("analog", 1f, false);
		Assert.True(Session.peek<bool>(uc, "analog"));
		Settings.setValue("gamepad", 0f, false);
		Assert.False(Inputs.gamepadEnabled);
		// Out of a race the ghost setting is kept for the next start; in a race it shows or hides it.
		Settings.setValue("ghost", 0f, true);
		Assert.False(Globals.playerCar.viewGhost);
		s.race();
		Assert.False(Globals.playerCar.ghost.gameObject.activeSelf);
		Settings.setValue("ghost", 1f, false);
		Assert.True(Globals.playerCar.ghost.gameObject.activeSelf);

		// The next launch: what was saved comes back and is applied, the rest reads its default.
		Settings.setValue("sound", 0.4f, true);
		new Session(s.dir).start();
		Assert.Equal(0.4f, Settings.getValue("sound"));
		Assert.Equal(0.4f, SoundControl.effectsVolume);
		Assert.False(Inputs.gamepadEnabled);
		Assert.Equal(1f, Settings.getValue("quality"));
	}

	[Fact]
	public void PadDefaultMappingDrivesTheCarUnlessTheGamepadIsOff()
	{
		Session s = withPad();
		s.run("axis 1 0.5", "axis 3 -1");
		Assert.Equal(0.5f, GPInput.GetAxis(GameAxes.Turn));
		// Axis 3: the right trigger pulls it negative.
		Assert.Equal(1f, GPInput.GetAxis(GameAxes.Gas));
		// Two axes: 10 gas, 9 brake.
		Settings.setValue("gas_axis", 1, false);
		s.run("axis 3 0", "axis 10 1");
		Assert.Equal(2f, GPInput.GetAxis(GameAxes.Gas));
		s.run("axis 10 -1", "axis 9 1");
		Assert.Equal(-2f, GPInput.GetAxis(GameAxes.Gas));
		// "Custom" with no wizard run falls back to axis 3.
		Settings.setValue("gas_axis", 2, false);
		s.run("axis 9 -1", "axis 3 -1");
		Assert.Equal(1f, GPInput.GetAxis(GameAxes.Gas));
		Assert.Equal(new[] { "Axis 3", "Axes 9, 10" }, GPInput.getGasAxes());

		// In the race the trigger drives the car; with the gamepad off it doesn't.
		s.run("axis 1 0", "axis 3 0");
		s.race();
		Settings.setValue("gamepad", 0, false);
		s.run("axis 3 -1", "wait 2");
		Assert.True(Globals.playerCar.transform.position.z < 1f);
		Settings.setValue("gamepad", 1, false);
		s.run("wait 2");
		Assert.True(Globals.playerCar.transform.position.z > 5f);
	}

	[Fact]
	public void TouchButtonsDriveTheCarWhileHeld()
	{
		// The on-screen buttons' events, as a touch screen sends them: gas and right held.
		Session s = new Session().start().race();
		CarUserControl control = Globals.playerCar.GetComponent<CarUserControl>();
		control.touchButtonGas(true);
		control.touchButtonRight(true);
		s.run("wait 1.5");
		Assert.True(Globals.playerCar.transform.position.z > 3f);
		Assert.True(Globals.playerCar.transform.position.x > 0.5f);
	}

	[Fact]
	public void PadWizardFindsTheAxesPressedAndTheyAreKept()
	{
		Session s = withPad();
		s.race();
		s.run("press Escape", "click PadWizard", "wait 1");
		Assert.Contains("WizardTitle: Accelerate", s.show());
		// A drift of less than half the range is no press.
		s.run("axis 4 0.4", "wait 0.3");
		Assert.Contains("WizardState: ...", s.show());
		s.run("axis 4 0", "axis 10 1", "wait 0.2", "axis 10 -1", "wait 1");
		Assert.Contains("WizardTitle: Brake!", s.show());
		s.run("axis 2 -1", "wait 0.2", "axis 2 0", "wait 1");
		Assert.Contains("WizardTitle: Steer", s.show());
		// Steering leaves out the triggers resting at an end.
		s.run("axis 9 1", "wait 0.3");
		Assert.Contains("WizardState: ...", s.show());
		s.run("axis 9 -1", "axis 1 1", "wait 0.2", "axis 1 0", "wait 1");
		string screen = s.show();
		Assert.DoesNotContain("WizardTitle", screen);
		Assert.Contains("gas_axisLabel: < Custom >", screen);

		// Gas on the trigger across its whole range, brake on the stick pushed down, steer on axis 1.
		s.run("axis 10 0");
		Assert.Equal(0.5f, GPInput.GetAxis(GameAxes.Gas));
		s.run("axis 10 -1", "axis 2 -1", "axis 1 -0.7");
		Assert.Equal(-1f, GPInput.GetAxis(GameAxes.Gas));
		Assert.Equal(-0.7f, GPInput.GetAxis(GameAxes.Turn));

		// Leaving the pause saves them: the next launch drives by them.
		s.run("press Escape");
		withPad(s.dir).run("axis 10 1");
		Assert.Equal(new[] { "Axis 3", "Axes 9, 10", "Custom" }, GPInput.getGasAxes());
		Assert.Equal(1f, GPInput.GetAxis(GameAxes.Gas));
	}

	[Fact]
	public void GhostReplaysTheBestRunInStepAndStopsAtItsEnd()
	{
		Session s = new Session().start();
		s.race();
		Ghost ghost = Globals.playerCar.ghost;
		// No best run yet: nothing to show.
		Assert.False(ghost.model.activeSelf);
		s.drive();
		List<GhostPoint> track = Globals.getLevelGhost();
		Assert.True(track.Count > 100);

		// The next run: the ghost steps through the track, a point a frame.
		s.run("press R", "hold UpArrow 2");
		Assert.True(ghost.model.activeSelf);
		int at = track.FindIndex(p => p.getPosition().Equals(ghost.transform.position));
		Assert.True(at > 60);
		s.run("wait 0.5");
		Assert.Equal(track[at + 30].getPosition(), ghost.transform.position);
		// A slower run: past the end of the track the ghost waits at its last point.
		Assert.DoesNotContain("Exception", s.run("hold DownArrow 2", "wait 8"));
		Assert.Equal(track[track.Count - 1].getPosition(), ghost.transform.position);
		// A pause and its end leave the ghost on the road.
		s.run("press Escape", "wait 0.5", "press Escape", "wait 0.5");
		Assert.True(ghost.gameObject.activeInHierarchy);
	}

	[Fact]
	public void LeaderboardAnswersAndTheTopListIsRead()
	{
		using (new Leaderboard()) {
			Session s = new Session().start();
			Assert.Equal("p_1", Sender.uid);
			Assert.Equal(("0", false), ask(s, Sender.getRank));
			Assert.Contains("res: ok", s.race().drive());
			Assert.Equal(("1", false), ask(s, Sender.getRank));

			// A second player, slower: the list is read in the server's order.
			s = new Session().start();
			s.race().run("hold UpArrow 2", "wait 1", "hold UpArrow 12", "wait 2");
			Assert.Equal(2, Top.data.top.Length);
			Assert.Equal("p_1", Top.data.top[0].uid);
			Assert.Matches(@"Top: 1\. 1  0:06\.\d{3} / 2\. 2  0:0[78]\.\d{3}", s.show());
		}
	}

	[Fact]
	public void LeaderboardUnreachableAnswersErrorAndTheGameGoesOn()
	{
		Session s = new Session().start();
		Assert.Contains("id failed", s.fresh());
		Assert.Equal("slow_user", Sender.uid);
		var top = ask(s, cb => Sender.getTop("LevelFirst", cb));
		Assert.True(top.error);
		Assert.False(string.IsNullOrEmpty(top.res));
		Assert.Contains("can't get top", s.race().drive());
		string screen = s.show();
		Assert.Contains("WinTitle", screen);
		Assert.DoesNotContain("\nTop:", screen);
	}

	[Fact]
	public void CheckpointsAreCountedAndTheLeafIsCollectedOnce()
	{
		Session s = new Session().start();
		s.race();
		Assert.Contains("Checks: 1/2", s.show());
		s.drive();
		Assert.Contains("Checks: 2/2", s.show());
		Assert.False(part("Checkpoint").activeSelf);
		Assert.False(part("Leaf").activeSelf);

		// A restart puts the checkpoint back, not the leaf already collected.
		s.run("press R", "wait 1");
		Assert.Contains("Checks: 1/2", s.show());
		Assert.True(part("Checkpoint").activeSelf);
		Assert.False(part("Leaf").activeSelf);
		s.drive();
		s.run("press Escape", "wait 2");
		Assert.Contains("LeavesCount: 1", s.show());

		// Kept for the next launch.
		new Session(s.dir).start().race();
		Assert.False(part("Leaf").activeSelf);
	}

	[Fact]
	public void FallingInTheWaterRestartsTheLevel()
	{
		Session s = new Session().start();
		s.race();
		int tries = Globals.getTries();
		s.run("hold UpArrow 1", "hold LeftArrow 1.5", "wait 1");
		Assert.True(Globals.playerCar.transform.position.y < -2f);
		s.run("wait 2");
		Assert.Equal(tries + 1, Globals.getTries());
		Assert.True(Globals.playerCar.transform.position.magnitude < 1f);
		Assert.Contains("TimeCounter3D: 0:00.00", s.show());
		// After a minute of the race, each fall puts the car back on the road, the camera following it.
		s.run("hold DownArrow 0.2", "wait 62");
		for (int fall = 0; fall < 2; fall++) {
			s.run("hold UpArrow 1", "hold LeftArrow 1.5", "wait 3.5");
			Vector3 car = Globals.playerCar.transform.position;
			Assert.True(car.y > 0f);
			Assert.True((Globals.game.scene.autoCam.transform.position - car).magnitude < 1f);
		}
		Assert.Equal(tries + 1, Globals.getTries());
	}

	[Fact]
	public void PauseStopsTimeAndEveryWayOutResumesIt()
	{
		Session s = new Session().start();
		s.race().run("hold UpArrow 1", "press Escape");
		Assert.Equal(0f, Time.timeScale);
		Vector3 p = Globals.playerCar.transform.position;
		string counter = Regex.Match(s.show(), "TimeCounter3D: .*").Value;
		s.run("wait 1");
		Assert.Equal(p, Globals.playerCar.transform.position);
		Assert.Contains(counter, s.show());
		s.run("press Escape", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Globals.playerCar.transform.position.z > p.z + 1f);

		// A restart from the pause.
		s.run("press Escape", "press R", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Globals.playerCar.transform.position.magnitude < 1f);
		// Back to the menu from the pause.
		s.run("press Escape", "press Backspace", "wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("PlayBtnLabel", s.show());
	}

	[Fact]
	public void CameraToggleClearsTheFirstPersonRun()
	{
		Session s = new Session().start();
		s.race().run("press C");
		Assert.StartsWith("cameras: FirstPersonCam", s.show());
		// Out of first person and back during the run: no gold wheel.
		s.run("hold UpArrow 1", "press C", "press C");
		s.drive();
		Assert.False(Globals.lastRace.pit);
		Assert.Equal(3, Globals.lastRace.stars);
		// The whole run in first person wins it.
		s.run("press R", "wait 1");
		// A restart by key from the win window takes its blur away.
		Assert.False(Globals.game.scene.camSwitcher.cameras[0].GetComponent<BlurOptimized>().enabled);
		Assert.StartsWith("cameras: FirstPersonCam", s.show());
		s.drive();
		Assert.True(Globals.lastRace.pit);
		Assert.Equal(4, Globals.lastRace.stars);
		Assert.Equal(1, Globals.totalCups);
	}

	[Fact]
	public void TheLevelGridsPageKeepsTheSelectedBox()
	{
		// The first chapter's grid with its second box selected, then the next page.
		Session s = new Session().start();
		s.run("press Return", "wait 1", "press Return", "wait 1", "press RightArrow", "wait 1");
		Globals.game.gui.levelsGrid.pageRight();
		s.run("wait 1");
		Assert.Equal(1, Globals.cLevel);
	}

	[Fact]
	public void StarsAreRatedByTheLevelsTimes()
	{
		// Level 1 ("LevelFirst"): 1, 2 and 3 stars within 12, 11 and 10 seconds (720, 660, 600 frames).
		Session s = new Session().start();
		s.race().drive();
		Assert.Equal(3, Globals.getLevelStars(0));
		Assert.Equal(3, Globals.getLevelStars(0, 600));
		Assert.Equal(3, Globals.getLevelStars(0, 600.02f)); // within the millisecond
		Assert.Equal(4, Globals.getLevelStars(0, 600, true));
		Assert.Equal(2, Globals.getLevelStars(0, 601, true));
		Assert.Equal(2, Globals.getLevelStars(0, 660));
		Assert.Equal(1, Globals.getLevelStars(0, 661));
		Assert.Equal(1, Globals.getLevelStars(0, 720));
		Assert.Equal(0, Globals.getLevelStars(0, 721));
		// A level without a result has none.
		Assert.Equal(0, Globals.getLevelStars(1, 10));
		// Each level's three stars lie within its two stars' time, not far beyond reach.
		foreach (LevelData ld in Globals.levels)
			Assert.True(Globals.timeToFrames(ld.times[2]) > Globals.timeToFrames(ld.times[1]) * 0.75f, ld.model);
	}

	[Fact]
	public void FramesAreShownAsTheTimeTheyTake()
	{
		// At the game's 60 frames a second, as the race counter and the 3D digits show it.
		new Session().start();
		Assert.Equal(60, Globals.fps);
		Assert.Equal("0:01.08", Globals.framesToTime(65));
		Assert.Equal("0:10.00", Globals.framesToTime(600));
		Assert.Equal("1:05.00", Globals.framesToTime(3900));
		Assert.Equal("-:--.--", Globals.framesToTime(-1));
	}

	[Fact]
	public void TheWinWindowComparesWithTheBestBeforeTheVisit()
	{
		Session s = new Session().start().race();
		s.drive();
		// The same run at the next launch is no new best, and the saved best is shown.
		Session again = new Session(s.dir).start().race();
		again.drive();
		string screen = again.show();
		Assert.Matches(@"WinBestTime: Best time: +\d", screen);
		Assert.DoesNotContain("NewBest", screen);
	}

	[Fact]
	public void ADecalChosenWithTheKeysIsKeptAsTheDecal()
	{
		// The first level's three stars unlock decal 1; the garage's decals are chosen with the arrows.
		Session s = new Session().start().race();
		s.drive();
		s.run("press Backspace", "wait 2", "press R", "wait 1", "click PaletteRight", "wait 0.5", "press RightArrow", "wait 0.5", "press Return", "wait 0.5");
		Assert.Contains("SAVE GARAGE 0, 0", s.run("press Backspace", "wait 1"));
		new Session(s.dir).start();
		BodyMods mods = Globals.playerCar.bodyMods;
		Assert.Same(mods.decals[1], mods.body.material.GetTexture("_MainTex"));
	}
}
