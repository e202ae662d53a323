using System;
using System.IO;
using Xunit;

// One test a job of the game, each run from the start with typed commands, as a player runs it.
public class JobTests
{
	[Fact]
	public void Start()
	{
		using (new Leaderboard()) {
			Session s = new Session().start();
			string screen = s.show();
			Assert.Contains("MenuCam", screen);
			Assert.Contains("PlayBtn", screen);
		}
	}
}
