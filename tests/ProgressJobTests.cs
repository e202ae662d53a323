using System;
using Xunit;

// One test a job of the game (settings, the garage, achievements and stats, the leaderboard, exit and
// saved progress), each run from the start with typed commands, as a player runs it.
public partial class JobTests
{
	[Fact]
	public void Settings()
	{
		// The pad is plugged in before the game starts, as a player has it plugged when launching.
		Session s = new Session().start(0);
		s.run("pad Gamepad", "wait 6", "click SettingsBtn", "wait 1");
		// The sound turned down with the arrows, from 0.8 to 0.1.
		for (int i = 0; i < 7; i++)
			s.run("press LeftArrow");
		s.run("click NextPageBtn", "wait 1");
		Assert.Contains("deviceLabel: < Gamepad >", s.show());
		s.run("click PadWizard", "wait 1");
		Assert.Contains("WizardTitle: Accelerate", s.show());
		// Accelerate, brake and steer, on the pad's axes 10, 9 and 1: the wizard's axes become the gas axis choice.
		s.run("axis 10 1", "wait 0.2", "axis 10 0", "wait 1", "axis 9 1", "wait 0.2", "axis 9 0", "wait 1",
			"axis 1 1", "wait 0.2", "axis 1 0", "wait 1");
		Assert.Contains("gas_axisLabel: < Custom >", s.show());
		s.run("click Back", "wait 1");
		Session again = new Session(s.dir).start();
		Assert.Contains("gas_axisLabel: < Custom >", again.show());
		Assert.Equal(0.1f, global::Settings.getValue("sound"));
		// From there the first press turns it off.
		again.run("click SettingsBtn", "wait 1", "press LeftArrow", "click Back", "wait 1");
		new Session(s.dir).start();
		Assert.Equal(0f, global::Settings.getValue("sound"));
	}

	[Fact]
	public void Garage()
	{
		// The first level's run brings its leaf (paint 1) and three stars (decal 1).
		Session s = new Session().start().race();
		s.drive();
		s.run("press Escape", "wait 2", "press R", "wait 1", "click PaletteRight", "click PaintSwatch2", "wait 0.5");
		Assert.Contains("UnlockHintText: Skilled: / Get 3 stars on 15 levels", s.show());
		s.run("click PaletteLeft", "click PaintSwatch2", "wait 0.5");
		Assert.Contains("UnlockHintText: collect 2 leaves to unlock this paint", s.show());
		s.run("click ModSwatch1", "wait 0.5");
		Assert.Contains("UnlockHintText: complete chapters to unlock mods", s.show());
		Assert.Contains("SAVE GARAGE 1, 0", s.run("click PaintSwatch1", "click Back", "wait 1"));
		// What is kept is what was saved on leaving the garage, not a paint tried in it at the end of the run.
		s.run("press R", "wait 1", "click PaintSwatch0");
		Session again = new Session(s.dir).start();
		Assert.Contains("SAVE GARAGE 1, 0", again.run("press R", "wait 1", "click Back", "wait 1"));
	}

	[Fact]
	public void AchievementsAndStats()
	{
		Session s = new Session().start().race();
		Assert.Contains("steam: achievement thstars_1", s.drive());
		Assert.Contains("HintTop: achievement unlocked: ", s.show());
		// A second try, crawling past ten seconds, when the distance driven is counted; then the garage's stats panel.
		s.run("press R", "wait 1", "hold UpArrow 0.3", "wait 10", "press Escape", "wait 1", "press Backspace", "wait 2",
			"press R", "wait 1", "press C", "wait 1");
		string stats = s.show();
		Assert.Contains("StatDist: 0.1km", stats);
		Assert.Contains("StatTries: 2", stats);
		Assert.Contains("StatStars: 3/180", stats);
		Assert.Contains("StatLeaves: 1/60", stats);
		// At the next launch the achievements are kept: the same run unlocks none again.
		Session again = new Session(s.dir).start().race();
		Assert.DoesNotContain("steam: achievement", again.drive());
	}

	[Fact]
	public void Leaderboard()
	{
		using (new Leaderboard()) {
			Session first = new Session().start().race();
			Assert.Contains("res: ok", first.drive());
			first.run("press Escape", "wait 2");
			Assert.Contains("Rank: Global rank: 1", first.show());
			// Another player sees the first one's time in the level's top list.
			Session second = new Session().start().race();
			Assert.Contains("Top: 1. 1  0:0", second.show());
		}
	}

	[Fact]
	public void Exit()
	{
		Session s = new Session().start();
		s.run("click ExitBtn", "wait 0.5");
		Assert.Contains("ConfirmText: Exit the game?", s.show());
		s.run("click No", "wait 0.5");
		Assert.DoesNotContain("ConfirmText", s.show());
		// By the keys: back asks again, and the confirm's first choice, yes, ends the program.
		s.run("press Backspace", "wait 0.5");
		Assert.Contains("ConfirmText: Exit the game?", s.show());
		Assert.Contains("quit", s.run("press Return", "wait 1").Split(Environment.NewLine));
	}

	[Fact]
	public void SavedProgress()
	{
		using (new Leaderboard()) {
			// The first level won, then the second one started (the last level played), and back to the menu.
			Session s = new Session().start().race();
			s.drive();
			s.run("press Return", "wait 2", "press Escape", "wait 1", "press Backspace", "wait 2");
			Session again = new Session(s.dir).start();
			string start = again.fresh();
			Assert.DoesNotContain("No data file", start);
			Assert.DoesNotContain("id p_", start);
			again.run("press R", "wait 1", "press C", "wait 1");
			string garage = again.show();
			Assert.Contains("Uid: 1", garage);
			Assert.Contains("LeavesCount: 1", garage);
			Assert.Contains("StatTries: 2", garage);
			again.run("click Back", "wait 1", "press Return", "wait 1");
			Assert.Contains("Chapter1Stars: 3/45", again.show());
			Assert.Contains("InGame/Start/Level_1 ", again.run("press Return", "wait 2"));
		}
		// A user file that holds something else than the player's data starts a new player.
		Session other = new Session();
		other.saves();
		Saver.saveToFile(Saver.userFilePath, new System.Collections.Generic.List<string> { "SlowUserData" });
		Assert.Contains("Not a type of the save files", other.start().fresh());
		Assert.Contains("Chapter1Stars: 0/45", other.run("press Return", "wait 1", "show"));
	}
}
