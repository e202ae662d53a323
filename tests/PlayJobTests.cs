using System.Linq;
using Xunit;

// One test a job of the game (the start, menus, races, the ghost, comics, pause and cameras), each run
// from the start with typed commands, as a player runs it.
public partial class JobTests
{
	// The line of the screen that shows the named text.
	static string line(string screen, string name)
	{
		return screen.Split('\n').First(l => l.StartsWith(name + ": "));
	}

	// A player whose saves hold the first levels won with three stars, and the level played last.
	static Session played(int won, int last)
	{
		Session s = new Session();
		PlayerData data = new PlayerData();
		for (int i = 0; i < won; i++)
			data.results[Globals.levels[i].model] = new Result { time = 300f };
		data.lastPlayed = last;
		s.saves();
		Saver.saveUserToFile(data);
		return s;
	}

	[Fact]
	public void Start()
	{
		using (new Leaderboard()) {
			// A new player: the loading scene loads the main scene, no saves, an id from the leaderboard.
			Session s = new Session().start(1);
			string log = s.fresh();
			Assert.Contains("0.00 %", log);
			Assert.Contains("No data file! " + s.dir + "/SlowUserData.sd", log);
			Assert.Contains("id p_1", log);
			Assert.Contains("Uid: 1", s.show());
			// The splash logo takes no keys; then the welcome menu does.
			Assert.DoesNotContain("Chapter1Stars", s.run("press Return", "wait 1", "show"));
			Assert.Contains("Chapter1Stars: 0/45", s.run("press Return", "wait 1", "show"));
			s.run("press Return", "wait 1", "press Return", "wait 1", "press Escape", "wait 2");
			Assert.Contains("res: ok", s.drive());

			// The next launch loads the saves, keeps the id and asks for the rank, shown on the chapters and levels screens.
			s.start();
			log = s.fresh();
			Assert.DoesNotContain("No data file! " + s.dir + "/SlowUserData.sd", log);
			Assert.DoesNotContain("id p_", log);
			string welcome = s.show();
			Assert.Contains("Uid: 1", welcome);
			Assert.DoesNotContain("Global rank", welcome);
			Assert.Contains("Rank: Global rank: 1", s.run("press Return", "wait 1", "show"));
			string levels = s.run("press Return", "wait 1", "show");
			Assert.Contains("LevelBest: Best: 0:0", levels);
			Assert.Contains("Rank: Global rank: 1", levels);
		}
	}

	[Fact]
	public void MenusByKeyboardAndPad()
	{
		Session s = new Session().start();
		string chapters = s.run("press Return", "wait 1", "show");
		Assert.Contains("Chapter1Stars: 0/45", chapters);
		Assert.Contains("Chapter2Unlock: stars to unlock: 15", chapters);
		// The pad's stick to the locked second chapter: its A button opens nothing.
		Assert.DoesNotContain("LevelBest", s.run("axis 1 1", "wait 0.2", "axis 1 0", "press JoystickButton0", "wait 1", "show"));
		// The first chapter's level grid: the first level selected, its best time and a star's time.
		Assert.Contains("LevelBest: Best: -:--.--", s.run("press LeftArrow", "press Return", "wait 1", "show"));
		Assert.Contains("LevelBest: 0:12.00", s.run("click Star3D 1", "show"));
		Assert.Contains("UnlockHintText: complete the first level", s.run("press RightArrow", "press Return", "wait 0.5", "show"));
		Assert.Contains("UnlockHintText: complete all levels in this chapter", s.run("click IslandBtn", "wait 0.5", "show"));

		// With the chapter's twelfth level won, its isle grid of bonus levels opens from there; then back out of each screen with the pad's B.
		s = played(12, 11).start();
		s.run("press Return", "wait 1", "press Return", "wait 1", "press RightArrow", "wait 0.5", "press Return", "wait 1");
		Assert.Contains("IsleLevelBest: Best: -:--.--", s.show());
		Assert.DoesNotContain("ConfirmText", s.run("press JoystickButton1", "wait 1", "press JoystickButton1", "wait 1",
			"press JoystickButton1", "wait 1", "show"));
		Assert.Contains("ConfirmText: Exit the game?", s.run("press JoystickButton1", "wait 1", "show"));
	}

	[Fact]
	public void RaceALevel()
	{
		Session s = new Session().start().race();
		string start = s.show();
		Assert.Contains("TimeCounter3D: 0:00.00", start);
		// The HUD counts two checks a level number (Gui3D); the placeholder level has one.
		Assert.Contains("Checks: 1/2", start);
		Assert.Contains("DriveKeys: arrows/WASD: drive", start);
		Assert.Contains("Gear: 2", s.run("press X", "wait 0.2", "show"));
		Assert.Contains("Gear: 1", s.run("press Z", "show"));
		// Reversing off the road's start into the water: the clock ran, then the level restarts.
		Assert.DoesNotContain("TimeCounter3D: 0:00.00", s.run("hold DownArrow 3", "show"));
		Assert.Contains("TimeCounter3D: 0:00.00", s.run("wait 4", "show"));
		Assert.Contains("Saving Ghosts", s.drive());
		string win = s.show();
		Assert.Contains("Checks: 2/2", win);
		Assert.Contains("WinTitle: AWESOME!", win);
		// The time within the three stars' 10 s, the best time before it, the new best time kept.
		string time = line(win, "WinTime").Split(' ').Last();
		Assert.StartsWith("0:0", time);
		Assert.Contains("WinBestTime: Best time:  -:--.--", win);
		Assert.Contains("BestTime: Best time: " + time, win);
		Assert.Contains("NextKey: Return/A: next level", win);
		// The next level, open now; then back to the menu and into it again from the level grid, its 3D time counter there again.
		Assert.Contains("InGame/Start/Level_1 ", s.run("press Return", "wait 1"));
		string next = s.show();
		Assert.Contains("Checks: 3/4", next);
		Assert.Contains("BestTime: Best time: -:--.--", next);
		Assert.Contains("InGame/Start/Level_1 ", s.run("press Escape", "press Backspace", "wait 2", "press Return", "wait 1"));
		Assert.Contains("TimeCounter3D: 0:00.00", s.show());
	}

	[Fact]
	public void Ghost()
	{
		Session s = new Session().start().race();
		// The ghost car's model ("Model") is on screen only while it is shown: click finds no object otherwise.
		// The first try has none.
		Assert.Contains("no object Model", s.run("click Model"));
		Assert.Contains("Ghost lenght are 400", s.drive());
		// The next try shows the best run's ghost car.
		Assert.DoesNotContain("no object Model", s.run("press R", "wait 1", "click Model", "hold UpArrow 2", "click Model"));
	}

	[Fact]
	public void Comics()
	{
		// The intro before the first level, skipped with Return.
		Session s = new Session().start();
		string comic = s.run("press Return", "wait 1", "press Return", "wait 1", "press Return", "wait 5", "show");
		Assert.Contains("cameras: Cam3D2Canv, ComicCam", comic);
		Assert.Contains("SkipText: Skip", comic);
		Assert.Contains("InGame/Start/Level_0 ", s.run("press Return", "wait 1"));
		Assert.Contains("cameras: ChaseCam", s.show());

		// The ending after the last main level, then the menu.
		Session last = played(47, 47).start();
		last.run("press Return", "wait 1", "press Return", "wait 1", "press Return", "wait 1");
		last.drive();
		string ending = last.run("press Return", "wait 1", "show");
		Assert.Contains("cameras: Cam3D2Canv, ComicCam", ending);
		Assert.Contains("Title: Slowdrive", ending);
		Assert.Contains("Thanks: Thanks for playing!", ending);
		Assert.Contains("cameras: MenuCam", last.run("wait 16", "show"));
	}

	[Fact]
	public void Pause()
	{
		Session s = new Session().start().race();
		s.run("hold UpArrow 1", "press Escape", "wait 1");
		string paused = s.show();
		Assert.Contains("WindowKeys: R: restart, Backspace: menu", paused);
		string time = line(paused, "TimeCounter3D");
		Assert.Contains(time, s.run("hold UpArrow 1", "show"));
		// Its settings page: the gas axis chosen by the keys.
		Assert.Contains("gas_axisLabel: < Axes 9, 10 >", s.run("click NextPageBtn", "press DownArrow", "press DownArrow",
			"press DownArrow", "press RightArrow", "show"));
		s.run("click NextPageBtn", "wait 0.5", "click ResumeBox", "hold UpArrow 1");
		string resumed = s.show();
		Assert.DoesNotContain(time, resumed);
		Assert.DoesNotContain("WindowKeys", resumed);
		// P stops time and starts it again.
		time = line(s.run("press P", "show"), "TimeCounter3D");
		Assert.Contains(time, s.run("hold UpArrow 1", "show"));
		Assert.DoesNotContain(time, s.run("press P", "hold UpArrow 1", "show"));
		Assert.Contains("TimeCounter3D: 0:00.00", s.run("press Escape", "wait 1", "click RestartBox", "wait 0.5", "show"));
		Assert.Contains("cameras: MenuCam", s.run("press Escape", "wait 1", "click ToMenuBox", "wait 1", "show"));
	}

	[Fact]
	public void Cameras()
	{
		Session s = new Session().start().race();
		Assert.Contains("cameras: ChaseCam, Cam3D2Canv", s.show());
		Assert.Contains("cameras: FirstPersonCam, Cam3D2Canv", s.run("press C", "show"));
		// The free cinema cameras and their keys, then back to first person.
		Assert.Contains("cameras: CinemaCam, Cam3D2Canv", s.run("press Tab", "show"));
		string cinema = s.run("press T", "press Y", "press U", "press I", "press Alpha1", "press Alpha2",
			"press KeypadPlus", "press KeypadMinus", "wait 1");
		Assert.DoesNotContain("Exception", cinema);
		Assert.Contains("cameras: FirstPersonCam, Cam3D2Canv", s.run("press Tab", "show"));
		// Three stars driven in first person all the way: the gold wheel, marked on the level in the menu.
		s.drive();
		Assert.Contains("WinTitle: GOLD WHEEL!", s.show());
		Assert.Contains("LevelBest: 0:10.00", s.run("press Escape", "wait 2", "click Wheel", "show"));
	}
}
