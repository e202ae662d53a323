/*
 * Holds the game's shared static state: a fixed table of 60 levels with their star time limits,
 * the loaded player profile, per-level results keyed by level model name, ghost tracks and
 * achievement flags. loadData must run first, after game is assigned; it reads the player and
 * ghost files, fills the GUI and recomputes the totals. After a race, checkLevelResult rates the
 * time in frames against the level's limits, keeps the best time and ghost, refreshes totals and
 * achievements, saves, and may post the result to Sender, whose callback then fetches the top
 * list. Star, availability and unlock queries all derive from results and the level table, and the
 * time helpers convert between "m:ss.ff" strings and frame counts at fps.
 */
using UnityEngine;
using System.Collections.Generic;

public class Globals : MonoBehaviour
{
	public static bool freeCams = false;

	/// <summary>
	/// Race times throughout this class are counted in frames at this rate, so 60 frames make one
	/// second.
	/// </summary>
	public static int fps  =  60;
	/// <summary>
	/// Computed once when the type initializes, so assigning fps later does not change ifps.
	/// </summary>
	public static float ifps  =  1f / fps;
	public static bool timeRefine  =  true;

	public static int totalStars = 0;
	public static int totalCups = 0;
	public static int totalLvlCompleted  =  0;
	public static int totalLvlThreeStars  =  0;
	/// <summary>
	/// Indexed by chapter minus one; the level table uses chapters 1 to 4, so slots 0 to 3 are
	/// filled and slot 4 stays zero.
	/// </summary>
	public static int [] starsInChapters = new int [5];
	public static string playerCam  =  "back";
	public static int chapter  =  0;
	public static Game game;
	public static CarController playerCar;
	public static bool dv = false;
	/// <summary>
	/// Used to find a chapter's last level (isChapterComplete) and the chapter-final level for
	/// finish_game.
	/// </summary>
	public static int levelsInChapter  =  12;

	///////////////////////////////////////////////////
	// levels array
	//////////////////////////////////////////////////
public static LevelData [] levels  =  new LevelData [60] {
	new LevelData {
		// Each entry's times hold the 1-, 2- and 3-star limits as m:ss.fraction strings, slowest
		// first. model is the key into results and ghost data, ind is the 1-based position inside
		// its chapter, and entries with type 1 form a separate three-level track per chapter at
		// the end of the array. Array order matters, because availability checks look at
		// neighbouring indices.
		model  =  "LevelFirst",
		times  =  new string [3] { "0:12.00", "0:11.00", "0:10.00" },
		ind  =  1,
		chapter  =  1
	},
	new LevelData {
		model  =  "2Turns",
		times  =  new string [3] { "0:15.00", "0:13.00", "0:12.00" },
		ind  =  2,
		chapter  =  1
	},
	new LevelData {
		model  =  "Jump4",
		times  =  new string [3] { "0:14.00", "0:13.00", "0:12.00" },
		ind  =  3,
		chapter  =  1
	},
	new LevelData {
		model  =  "Chain1",
		times  =  new string [3] { "0:33.00", "0:30.00", "0:29.00" },
		ind  =  4,
		chapter  =  1
	},
	new LevelData {
		model  =  "Choose2",
		times  =  new string [3] { "0:16.50", "0:15.00", "0:14.00" },
		ind  =  5,
		chapter  =  1
	},
	new LevelData {
		model  =  "Dog_v2",
		times  =  new string [3] { "0:22.00", "0:17.00", "0:16.00" },
		ind  =  6,
		chapter  =  1
	},
	new LevelData {
		model  =  "Dol_v2",
		times  =  new string [3] { "0:13.00", "0:12.00", "0:11.00" },
		ind  =  7,
		chapter  =  1
	},
	new LevelData {
		model  =  "Chain2",
		times  =  new string [3] { "0:45.00", "0:42.00", "0:41.00" },
		ind  =  8,
		chapter  =  1
	},
	new LevelData {
		model  =  "Dang1",
		times  =  new string [3] { "0:16.00", "0:15.00", "0:14.00" },
		ind  =  9,
		chapter  =  1
	},
	new LevelData {
		model  =  "Dang2",
		times  =  new string [3] { "0:14.00", "0:13.00", "0:12.00" },
		ind  =  10,
		chapter  =  1
	},
	new LevelData {
		model  =  "Back1",
		times  =  new string [3] { "0:14.00", "0:13.00", "0:12.00" },
		ind  =  11,
		chapter  =  1
	},
	new LevelData {
		model  =  "Chain3",
		times  =  new string [3] { "0:40.00", "0:38.00", "0:37.00" },
		ind  =  12,
		chapter  =  1
	},
	new LevelData {
		model  =  "Jump3",
		times  =  new string [3] { "0:24.00", "0:20.00", "0:19.00" },
		ind  =  1,
		chapter  =  2
	},
	new LevelData {
		model  =  "Cut2",
		times  =  new string [3] { "0:22.00", "0:20.50", "0:20.00" },
		ind  =  2,
		chapter  =  2
	},
	new LevelData {
		model  =  "Brake_v2",
		times  =  new string [3] { "0:30.00", "0:26.00", "0:25.00" },
		ind  =  3,
		chapter  =  2
	},
	new LevelData {
		model  =  "Chain4",
		times  =  new string [3] { "1:10.00", "1:00.00", "0:58.00" },
		ind  =  4,
		chapter  =  2
	},
	new LevelData {
		model  =  "Jump2",
		times  =  new string [3] { "0:20.00", "0:19.00", "0:18.00" },
		ind  =  5,
		chapter  =  2
	},
	new LevelData {
		model  =  "LevelSnake",
		times  =  new string [3] { "0:20.00", "0:16.00", "0:15.30" },
		ind  =  6,
		chapter  =  2
	},
	new LevelData {
		model  =  "LevelCli_v2",
		times  =  new string [3] { "0:30.00", "0:27.00", "0:26.00" },
		ind  =  7,
		chapter  =  2
	},
	new LevelData {
		model  =  "Chain5",
		times  =  new string [3] { "0:59.00", "0:55.00", "0:52.00" },
		ind  =  8,
		chapter  =  2
	},
	new LevelData {
		model  =  "LevelJump1FBX",
		times  =  new string [3] { "0:30.00", "0:25.00", "0:24.00" },
		ind  =  9,
		chapter  =  2
	},
	new LevelData {
		model  =  "LevelTransfer",
		times  =  new string [3] { "0:25.00", "0:23.00", "0:21.00" },
		ind  =  10,
		chapter  =  2
	},
	new LevelData {
		model  =  "LevelTube1FBX",
		times  =  new string [3] { "0:22.00", "0:18.00", "0:16.00" },
		ind  =  11,
		chapter  =  2
	},
	new LevelData {
		model  =  "Chain6",
		times  =  new string [3] { "1:05.00", "0:55.00", "0:52.00" },
		ind  =  12,
		chapter  =  2
	},
	new LevelData {
		model  =  "DynLevel2",
		times  =  new string [3] { "0:10.00", "0:9.50", "0:9.00" },
		ind  =  1,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel1",
		times  =  new string [3] { "0:18.00", "0:17.00", "0:16.00" },
		ind  =  2,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel3",
		times  =  new string [3] { "0:12.00", "0:11.00", "0:10.00" },
		ind  =  3,
		chapter  =  3
	},
	new LevelData {
		model  =  "DChain1",
		times  =  new string [3] { "0:38.00", "0:28.00", "0:27.00" },
		ind  =  4,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel4",
		times  =  new string [3] { "0:12.00", "0:08.00", "0:07.50" },
		ind  =  5,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel5",
		times  =  new string [3] { "0:11.00", "0:09.00", "0:08.50" },
		ind  =  6,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel6",
		times  =  new string [3] { "0:27.00", "0:17.50", "0:17.00" },
		ind  =  7,
		chapter  =  3
	},
	new LevelData {
		model  =  "DChain2",
		times  =  new string [3] { "0:35.00", "0:27.00", "0:26.30" },
		ind  =  8,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel7",
		times  =  new string [3] { "0:33.00", "0:23.00", "0:22.50" },
		ind  =  9,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel8",
		times  =  new string [3] { "0:23.00", "0:21.00", "0:20.00" },
		ind  =  10,
		chapter  =  3
	},
	new LevelData {
		model  =  "DynLevel9",
		times  =  new string [3] { "0:15.00", "0:12.00", "0:11.00" },
		ind  =  11,
		chapter  =  3
	},
	new LevelData {
		model  =  "DChain3",
		times  =  new string [3] { "0:50.00", "0:47.50", "0:46.00" },
		ind  =  12,
		chapter  =  3
	},
	new LevelData {
		model  =  "Mist1",
		times  =  new string [3] { "0:11.00", "0:9.50", "0:9.00" },
		ind  =  1,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist2",
		times  =  new string [3] { "0:17.00", "0:16.00", "0:15.00" },
		ind  =  2,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist3",
		times  =  new string [3] { "0:20.00", "0:15.00", "0:14.10" },
		ind  =  3,
		chapter  =  4
	},
	new LevelData {
		model  =  "MistChain1",
		times  =  new string [3] { "0:40.00", "0:30.00", "0:25.00" },
		ind  =  4,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist4",
		times  =  new string [3] { "0:13.00", "0:11.00", "0:10.00" },
		ind  =  5,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist5",
		times  =  new string [3] { "0:16.00", "0:14.00", "0:13.00" },
		ind  =  6,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist6",
		times  =  new string [3] { "0:28.00", "0:23.00", "0:21.00" },
		ind  =  7,
		chapter  =  4
	},
	new LevelData {
		model  =  "MistChain2",
		times  =  new string [3] { "0:42.00", "0:37.00", "0:35.00" },
		ind  =  8,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist7",
		times  =  new string [3] { "0:20.00", "0:19.00", "0:18.00" },
		ind  =  9,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist8",
		times  =  new string [3] { "0:13.00", "0:11.00", "0:10.00" },
		ind  =  10,
		chapter  =  4
	},
	new LevelData {
		model  =  "Mist9",
		times  =  new string [3] { "0:30.00", "0:26.00", "0:25.00" },
		ind  =  11,
		chapter  =  4
	},
	new LevelData {
		model  =  "MistChain3",
		times  =  new string [3] { "0:55.00", "0:47.00", "0:45.00" },
		ind  =  12,
		chapter  =  4
	},
	new LevelData {
		model  =  "Island1_1",
		times  =  new string [3] { "0:15.00", "0:14.00", "0:13.50" },
		ind  =  1,
		chapter  =  1,
		type  =  1
	},
	new LevelData {
		model  =  "Island1_2",
		times  =  new string [3] { "0:30.00", "0:25.00", "0:23.00" },
		ind  =  2,
		chapter  =  1,
		type  =  1
	},
	new LevelData {
		model  =  "Island1_3",
		times  =  new string [3] { "0:38.00", "0:34.00", "0:31.00" },
		ind  =  3,
		chapter  =  1,
		type  =  1
	},
	new LevelData {
		model  =  "Island2_1",
		times  =  new string [3] { "0:18.00", "0:17.00", "0:16.00" },
		ind  =  1,
		chapter  =  2,
		type  =  1
	},
	new LevelData {
		model  =  "Island2_2",
		times  =  new string [3] { "0:38.00", "0:35.00", "0:33.00" },
		ind  =  2,
		chapter  =  2,
		type  =  1
	},
	new LevelData {
		model  =  "Island2_3",
		times  =  new string [3] { "0:58.00", "0:48.00", "0:38.00" },
		ind  =  3,
		chapter  =  2,
		type  =  1
	},
	new LevelData {
		model  =  "Island3_1",
		times  =  new string [3] { "0:12.00", "0:10.00", "0:09.00" },
		ind  =  1,
		chapter  =  3,
		type  =  1
	},
	new LevelData {
		model  =  "Island3_2",
		times  =  new string [3] { "0:32.00", "0:29.00", "0:27.00" },
		ind  =  2,
		chapter  =  3,
		type  =  1
	},
	new LevelData {
		model  =  "Island3_3",
		times  =  new string [3] { "0:45.00", "0:35.00", "0:31.00" },
		ind  =  3,
		chapter  =  3,
		type  =  1
	},
	new LevelData {
		model  =  "Island4_1",
		times  =  new string [3] { "0:24.00", "0:20.00", "0:19.00" },
		ind  =  1,
		chapter  =  4,
		type  =  1
	},
	new LevelData {
		model  =  "Island4_2",
		times  =  new string [3] { "0:38.00", "0:33.00", "0:31.00" },
		ind  =  2,
		chapter  =  4,
		type  =  1
	},
	new LevelData {
		model  =  "Island4_3",
		times  =  new string [3] { "0:42.00", "0:38.00", "0:34.00" },
		ind  =  3,
		chapter  =  4,
		type  =  1
	}
	};

	/// <summary>
	/// cLevel is an array index into levels, not the per-chapter ind.
	/// </summary>
	internal static LevelData currentLevel { get { return levels[cLevel]; } }

	/// <summary>
	/// Same lookup as getLevelData: both index by array position, not by the per-chapter ind field.
	/// </summary>
	public static LevelData getLevelDataByInd(int ind)
	{
		return levels[ind];
	}
	public static LevelData getLevelData(int ind)
	{
		return levels[ind];
	}

	// PlayerData
	private static Dictionary<string, Result> results = new Dictionary<string, Result>();
	/// <summary>
	/// Replaced wholesale by loadData; until then it is an empty profile.
	/// </summary>
	private static PlayerData playerData = new PlayerData();

	/// <summary>
	/// Persisted as playerData.lastPlayed by addTry and restored from it in loadData.
	/// </summary>
	public static int cLevel = 0;
	/// <summary>
	/// A time or bestTime of -1 means no race has been rated yet.
	/// </summary>
	public static LastRace lastRace  =  new LastRace { time  =  -1f, bestTime  =  -1f, oldStars  =  0, stars = 0, pit = false };

	/// <summary>
	/// Set once the last array entry (the final island level) has any stars, either on load or
	/// right after that race.
	/// </summary>
	public static bool cupEnabled = false;
	/// <summary>
	/// Cup count from the previous updateTotalStars, used to detect newly earned cups.
	/// </summary>
	private static int prevTotalCups = 0;

	/// <summary>
	/// Null until loadData builds it, so getLevelGhost and checkLevelResult need loadData to have
	/// run.
	/// </summary>
	private static GhostsData ghostsData;
	/// <summary>
	/// Raw float arrays per level model; the whole dictionary is rewritten to the ghost file
	/// whenever one level's ghost improves.
	/// </summary>
	private static Dictionary<string, float []> ghostsForSave = new Dictionary<string, float []>();

	/// <summary>
	/// Remembers which level the last result was sent for, so onSendResult can ask for that level's
	/// top list after the asynchronous reply.
	/// </summary>
	private static string requestingLevel;

	/// <summary>
	/// Entry n is the number of collected leaves that unlocks paint n; for example paint 4 needs 6
	/// leaves.
	/// </summary>
	internal static int [] paintUnlocks  =  new int [] {
		0,      1,
		2,      4,
		6,      8,
		10,     12,
		15,     18,
		21,     24,
		28,     32,
		36,     40,
		45,     50,
		55,     60
	};
	internal static int collected;

	/// <summary>
	/// Decal n, counting from 1, is unlocked by the achievement at position n - 1 here; decal 0
	/// needs none.
	/// </summary>
	private static string [] decalAchievs  =  new string [] {
		"thstars_1",      "thstars_15",
		"thstars_30",     "thstars_60",
		"leaves_15",      "leaves_30",
		"leaves_60",      "travel_10",
		"travel_100",     "speed_50",
		"jump_20",        "jump_40",
		"ski_15",         "faster_1",
		"finish_game",    "complete_60",
		"wheels_15",      "wheels_30",
		"wheels_60"
	};

	/// <summary>
	/// Keys are the achievement ids used by completeAchievement and decalAchievs; the descr text is
	/// what the unlock hint shows.
	/// </summary>
	internal static Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement> {
		{ "thstars_1", new Achievement { title = "Your First Three", descr = "Get 3 stars on any level" } },
		{ "thstars_15", new Achievement { title = "Skilled", descr = "Get 3 stars on 15 levels" } },
		{ "thstars_30", new Achievement { title = "Starman", descr = "Get 3 stars on 30 levels" } },
		{ "thstars_60", new Achievement { title = "Perfectionist", descr = "Get 3 stars on 60 levels" } },
		{ "leaves_15", new Achievement { title = "Elementary", descr = "Find 15 leaves" } },
		{ "leaves_30", new Achievement { title = "Pathfinder", descr = "Find 30 leaves" } },
		{ "leaves_60", new Achievement { title = "Gotta Find 'Em All", descr = "Find 60 leaves" } },
		{ "travel_10", new Achievement { title = "Traveler", descr = "Drive 10km" } },
		{ "travel_100", new Achievement { title = "Explorer", descr = "Drive 100km" } },
		{ "speed_50", new Achievement { title = "Fast Enough", descr = "Achieve speed 50kmh" } },
		{ "jump_20", new Achievement { title = "First Fly", descr = "Jump 20 meters" } },
		{ "jump_40", new Achievement { title = "Slowfly", descr = "Jump 40 meters" } },
		{ "ski_15", new Achievement { title = "Ski", descr = "Drive on two wheels 15 meters" } },
		{ "faster_1", new Achievement { title = "Quick Brown Sloth", descr = "Faster than 3 stars for 1 second" } },
		{ "finish_game", new Achievement { title = "Home, Sweet Home", descr = "Finish the game" } },
		{ "complete_60", new Achievement { title = "Really Done", descr = "Complete all levels" } },
		{ "wheels_15", new Achievement { title = "Experienced", descr = "Get 15 gold wheels" } },
		{ "wheels_30", new Achievement { title = "Mad Sloth", descr = "Get 30 gold wheels" } },
		{ "wheels_60", new Achievement { title = "World's Toughest Driver", descr = "Get all gold wheels" } }
	};

	/// <summary>
	/// Counts one attempt on the current level and records it as the last level played; the count
	/// is kept in memory and written with the next save.
	/// </summary>
	public static void addTry()
	{
		// Creates the entry first so the increment below does not hit a missing key.
		if(!playerData.stats.ContainsKey("tries")) {
			playerData.stats["tries"] = 0f;
		}
		playerData.stats["tries"]++;
		playerData.lastPlayed = cLevel;
		
		game.gui.setStat(Stat.Tries, playerData.stats["tries"]);
	}

	public static int getTries()
	{
		// Truncates the float tally stored in stats to an int.
		return (int)playerData.stats["tries"];
	}

	static internal void savePlayerData()
	{
		Saver.saveUserToFile(playerData);
	}
	/// <summary>
	/// Loads the profile and ghosts, then pushes values into the GUI, so game must be assigned
	/// beforehand. The null guards run before anything that touches stats or achievementsCompleted.
	/// </summary>
	public static void loadData()
	{
		playerData = Saver.loadUserFromFile();

		ghostsForSave = Saver.loadGhostFromFile();
		ghostsData = new GhostsData();
		// Rebuilds each ghost track from its raw float array, keyed by level model name.
		foreach(var g in ghostsForSave) {
			ghostsData.data[g.Key] = new GhostTrack();
			ghostsData.data[g.Key].setRaw(g.Value);
		}

		// results and playerData.results refer to the same dictionary from here on, so edits
		// through results are saved with the profile.
		results = playerData.results;
		cLevel = playerData.lastPlayed;
		if(playerData.achievementsCompleted == null) {
			playerData.achievementsCompleted = new Dictionary<string, bool>();
		}
		if(playerData.stats == null) {
			playerData.stats = new Dictionary<string, float>();
		}
		playerCam = playerData.cam;

		Sender.uid = playerData.uid;
		Sender.sosingle.addk("YOUR_SECRET_KEY");
		// A stored uid of "slow_user" makes Sender request a new id; otherwise the rank is fetched
		// for the existing one.
		if(playerData.uid == "slow_user") {
			Sender.newUser (onGetUid);
		} else {
			// Shows the part after the first underscore; with no underscore IndexOf gives -1, so
			// the whole id is shown.
			game.gui.uid.text = playerData.uid.Substring(playerData.uid.IndexOf('_') + 1);
			Sender.getRank (onGetRank);
		}

		recountCollectables();

		Settings.setData (playerData.settings);

		GPInput.init();

		game.gui.updateValues();

		game.gui.garage.setSkin( playerData.skin );

		// Checks the last array entry, the same level that enables the cup in checkLevelResult.
		if( getLevelStars(levels.Length - 1) > 0 ) {
			cupEnabled = true;
		}
		updateTotalStars();
		// updateTotalStars above sets watchThis when it counts more cups than prevTotalCups, which
		// starts at 0; clearing it here keeps the load from looking like newly won cups.
		AutoFPCam.watchThis = false;
		Debug.Log(">Data Loaded From Files");

		// Missing stats entries are shown as zero without being created.
		if(playerData.stats.ContainsKey("dist")) {
			game.gui.setStat(Stat.Dist, playerData.stats["dist"]);
		}else{
			game.gui.setStat(Stat.Dist, 0f);
		}
		if(playerData.stats.ContainsKey("tries")) {
			game.gui.setStat(Stat.Tries, playerData.stats["tries"]);
		}else{
			game.gui.setStat(Stat.Tries, 0f);
		}
		if(playerData.stats.ContainsKey("jump")) {
			game.gui.setStat(Stat.Jump, playerData.stats["jump"]);
		}else{
			game.gui.setStat(Stat.Jump, 0f);
		}
		if(playerData.stats.ContainsKey("ski")) {
			game.gui.setStat(Stat.Ski, playerData.stats["ski"]);
		}else{
			game.gui.setStat(Stat.Ski, 0f);
		}

		checkLeavesAchievements();
	}
	/// <summary>
	/// On error the stored uid stays unchanged, so the next loadData asks for a new one again.
	/// </summary>
	static internal void onGetUid(string id, bool error)
	{
		if(error) {
			Debug.Log("id failed");
		} else {
			Debug.Log("id " + id);
			Sender.uid = id;
			playerData.uid = id;
			game.gui.uid.text = id.Substring(id.IndexOf('_') + 1);
			savePlayerData();
		}
	}
	/// <summary>
	/// Errors are ignored and the rank label is left as it was.
	/// </summary>
	static private void onGetRank(string res, bool error)
	{
		if(!error) {
			game.gui.setRank(res);
		}
	}
	/// <summary>
	/// Recounts every total from scratch. A rating of 4 (three stars with pit) adds one cup and
	/// counts as 3 stars. For example, ratings 4, 2 and 0 give totalStars 5, totalCups 1,
	/// totalLvlCompleted 2 and totalLvlThreeStars 1.
	/// </summary>
	private static void updateTotalStars() {
		for(int i = 0; i < starsInChapters.Length; i++) {
			starsInChapters[i] = 0;
		}
		totalStars = 0;
		totalCups = 0;
		totalLvlCompleted = 0;
		totalLvlThreeStars = 0;
		for(int i = 0; i < levels.Length; i++) {
			int stars = Globals.getLevelStars(i);
			if(stars == 4) {
				totalCups++;
				stars = 3;
			}
			if(stars > 0) {
				totalLvlCompleted++;
			}
			if(stars == 3) {
				totalLvlThreeStars++;
			}
			// Island levels (type 1) add to the same chapter slot as the regular levels of that
			// chapter.
			starsInChapters[levels[i].chapter - 1] += stars;
			totalStars += stars;
		}
		game.scene.panelWheels.updatePanel();
		// A rise in cups since the previous count sets watchThis; prevTotalCups then follows the
		// new count.
		if(totalCups > prevTotalCups) {
			AutoFPCam.watchThis = true;
		}
		prevTotalCups = totalCups;
		checkStarsAchievements();

		game.gui.setStat(Stat.Stars, totalStars);
		game.gui.setStat(Stat.Wheels, totalCups);
	}

	/// <summary>
	/// Writes the whole profile, not only camera and settings; collectHere relies on this to
	/// persist the collected flag.
	/// </summary>
	public static void saveOpts()
	{
		playerData.cam = playerCam;
		playerData.settings = Settings.getData();
		savePlayerData();
	}

	/// <summary>
	/// Stores the garage choice in the profile and writes the player file.
	/// </summary>
	public static void saveGarage()
	{
		playerData.skin = Garage.getData();
		savePlayerData();
		Debug.Log("SAVE GARAGE " + Garage.confirmedColor + ", " + Garage.confirmedMod);
	}

	/// <summary>
	/// time is the run length in frames. oldStars is read before results change, so the GUI can
	/// compare the old and new ratings.
	/// </summary>
	public static void checkLevelResult(float time, bool pit, List<GhostPoint> track)
	{
		lastRace.oldStars = getLevelStars();
		lastRace.pit = pit;
		var level  =  levels [cLevel].model;
		requestingLevel = level;
		// A first finish creates an empty result, and bestTime starts at int.MaxValue so any run
		// beats it.
		if(!results.ContainsKey(level)) {
			initResult(level);
			lastRace.bestTime = int.MaxValue;
		} else {
			lastRace.bestTime = results[level].time;
		}
		// The pit flag is only set, never cleared, and only when the run reaches 3 stars on time
		// alone; passing false keeps getLevelStars from returning 4.
		if(pit && getLevelStars(-1, time, false) == 3) {
			results [level].pit = true;
		}
		float oldtime = getLevelTime();
		// A stored -1 means no finished run, so it is treated as infinitely slow.
		if(oldtime == -1) oldtime = int.MaxValue;
		if (time < oldtime){
			lastRace.bestTime = time;
			results[level].time = time;
			// The new best run's ghost replaces the old one. The points are copied with new
			// GhostPoint(item), so later changes to the caller's list do not reach the stored
			// ghost.
			if(!ghostsData.data.ContainsKey(level)) {
				ghostsData.data[level] = new GhostTrack();
			}
			if(ghostsData.data[level].track == null) {
				ghostsData.data[level].track = new List<GhostPoint>();
			} else {
				ghostsData.data[level].track.Clear();
			}
			track.ForEach(item => { ghostsData.data[level].track.Add(new GhostPoint(item)); });
			Debug.Log("Ghost lenght are " + ghostsData.data[level].track.Count);
			ghostsForSave[level] = ghostsData.data[level].getRaw();
			Saver.saveGhostToFile(ghostsForSave);
		}
		// Runs after results has the new time, so totals and star achievements reflect this race.
		updateTotalStars();
		playerData.results = results;
		
		lastRace.time = time;
		// Rates this run itself, including its pit flag, so it can be 4 even when the stored best
		// is rated lower.
		lastRace.stars = getLevelStars(-1, time, pit);

		// Needs the run to beat the 3-star limit by at least one second (fps frames). For example,
		// LevelFirst's limit "0:10.00" is 600 frames, so a run of 540 frames or less qualifies.
		if(ftimeToFrames(levels[cLevel].times[2]) - time >= Globals.fps) {
			completeAchievement("faster_1");
		}

		// Only chapter 4's regular level with ind 12 (MistChain3) can match, because the island
		// levels in chapter 4 have ind 1 to 3.
		if(levels[cLevel].chapter == 4) {
			if(currentLevel.ind == levelsInChapter && lastRace.stars > 0) {
				completeAchievement("finish_game");
			}
		}

		savePlayerData();

		// send result
		if(lastRace.stars > 2) {
			Sender.sendResult(level, time, levels[cLevel].v, string.Join(",", GhostTrack.toStr(track)), onSendResult);
		}

		if(cLevel == levels.Length - 1 && lastRace.stars > 0) {
			cupEnabled = true;
		}
	}
	/// <summary>
	/// The send reply is only logged; whatever the outcome, the top list is then requested for
	/// requestingLevel.
	/// </summary>
	static private void onSendResult(string res = "", bool error = false)
	{
		Debug.Log("res: " + res);
		Sender.getTop(requestingLevel, onGetTop);
	}
	static private void onGetTop(string res, bool error)
	{
		if(!error) {
			Top.setTopData(res);
			game.gui.showTop();
		} else {
			Debug.Log("can't get top");
		}
	}

	/// <summary>
	/// A time of -1 marks a level with a result entry but no finished run, which happens when a
	/// leaf is collected before the first finish.
	/// </summary>
	private static void initResult(string level) {
		results[level] = new Result { time  =  -1f, pit  =  false, collected  =  false };
	}

	/// <summary>
	/// Compares against the running leaf count kept by recountCollectables.
	/// </summary>
	internal static bool isPaintUnlocked(int ind)
	{
		return collected >= paintUnlocks[ind];
	}
	internal static void collectHere()
	{
		string l = levels[cLevel].model;
		if(!results.ContainsKey(l)) {
			initResult(l);
		}
		results[l].collected = true;
		recountCollectables();
		checkLeavesAchievements();
		saveOpts();
	}
	/// <summary>
	/// Counts the results entries whose collected flag is set, one leaf per level at most, and
	/// updates the garage and the stats display.
	/// </summary>
	private static void recountCollectables()
	{
		collected = 0;
		foreach(var l in results) {
			if(results[l.Key].collected) collected++;
		}
		game.gui.garage.setLeavesCount(collected);
		game.gui.setStat(Stat.Leaves, collected);
	}
	/// <summary>
	/// Defaults to the current level; an index past the table returns false.
	/// </summary>
	internal static bool isCollectedHere(int ind = -1)
	{
		if(ind == -1) ind = cLevel;
		if(ind >= levels.Length) {
			return false;
		}
		string l = levels[ind].model;
		return results.ContainsKey(l) && results[l].collected;
	}
	/// <summary>
	/// Decal 0 is always available; decal n checks the achievement at decalAchievs[n - 1], and
	/// values past the list return false.
	/// </summary>
	internal static bool isDecalUnlocked(int ind)
	{
		if(ind == 0) return true;
		ind--;
		if(ind > decalAchievs.Length - 1) return false;
		if(!playerData.achievementsCompleted.ContainsKey(decalAchievs[ind])) {
			return false;
		}
		return playerData.achievementsCompleted[decalAchievs[ind]];
	}
	/// <summary>
	/// ind is a 1-based chapter; ind 1 checks index 11, the chapter's twelfth level. ind 0 gives
	/// -1, which getLevelStars reads as the current level.
	/// </summary>
	internal static bool isChapterComplete(int ind)
	{
		return getLevelStars(ind*levelsInChapter-1) > 0;
	}

	/// <summary>
	/// An empty name means the current level. Returns -1 when there is no result entry or no
	/// finished run yet.
	/// </summary>
	public static float getLevelTime(string level = "")
	{
		if(level == string.Empty) {
			level = levels [cLevel].model;
		}
		if(results.ContainsKey(level)) {
			return results[level].time;
		}else{
			return -1f;
		}
	}
	/// <summary>
	/// Returns the stored list itself, or null when the level has no ghost.
	/// </summary>
	public static List<GhostPoint> getLevelGhost(string level = "")
	{
		if(level == string.Empty) {
			level = levels [cLevel].model;
		}
		if(ghostsData.data.ContainsKey(level)) {
			return ghostsData.data[level].track;
		} else {
			return null;
		}
	}
	/// <summary>
	/// Uses the stored time and pit unless runTime is given, in which case runTime and runPit are
	/// rated instead. Returns 0-3, or 4 for 3 stars with pit, and 0 when the level has no result
	/// entry.
	/// </summary>
	public static int getLevelStars(int ind  =  -1, float runTime  =  -1, bool runPit  =  false) {
		// -1 selects the current level; an index past the table, or a level with no result entry,
		// rates 0.
		if(ind == -1) ind = cLevel;
		if(levels.Length <= ind) {
			return 0;
		}
		
		if(!results.ContainsKey(levels[ind].model)) {
			return 0;
		}

		float[] levelt = new float[3];
		bool pit = runPit;
		float time = runTime;
		if(time == -1) {
			time  =  results [levels [ind].model].time;
			pit  =  results [levels [ind].model].pit;
		}
		// No finished run becomes int.MaxValue, which fails every limit and rates 0.
		if(time == -1) time = int.MaxValue;
		// Rounds the frame count to whole milliseconds of time. For example, 700.3 frames is
		// 11.6717 s, rounded to 11.672 s, which is 700.32 frames again.
		time = Mathf.Round(1000f * time * Globals.ifps) / 1000f * Globals.fps;

		// The limits are converted to frames, slowest first; LevelFirst gives 720, 660 and 600.
		for(int i = 0; i < 3; ++i) {
			levelt[i] = ftimeToFrames(levels [ind].times [i]);
		}

		// Each limit is inclusive. With LevelFirst, 700 frames rates 1, 650 rates 2, 600 rates 3
		// (4 with pit), and 721 rates 0.
		if(time > levelt[1] && time <= levelt[0]) {
			return 1;
		}
		if(time > levelt[2] && time <= levelt[1]) {
			return 2;
		}
		if(time <= levelt[2]) {
			if(pit) return 4;
			return 3;
		}
		return 0;
	}
	/// <summary>
	/// Island levels (type 1) open in order inside their chapter: ind 1 is always open, and later
	/// ones need stars on the previous array entry.
	/// </summary>
	public static bool getLevelAvailability(int ind  =  -1) {
		if(ind == -1) ind = cLevel;
		if(ind >= levels.Length) {
			return false;
		}
		if(levels[ind].type == 1) {
			if(levels[ind].ind == 1 || (levels[ind].ind > 1 && getLevelStars(ind - 1) > 0)) {
				return true;
			} else {
				return false;
			}
		}
		// Regular levels sit in blocks of four. The fourth of each block (indices 3, 7, 11 and so
		// on, the Chain levels) needs stars on all three levels before it.
		if((ind + 1) % 4 == 0 && levels[ind].type == 0) {
			bool c = true;
			for(int i = ind - 3; i < ind; i++) {
				if(Globals.getLevelStars(i) == 0) {
					c = false;
					break;
				}
			}
			return c;
		}

		// p is the last level of the previous block; for index 13 that is 11.
		int block = Mathf.FloorToInt(ind / 4f);
		int p = block * 4 - 1;
		// In the first block, index 0 is always open, and indices 1 and 2 need stars on index 0.
		if(p < 0) {
			if(ind == 0) {
				return true;
			} else if(Globals.getLevelStars(0) == 0) {
				return false;
			}
		}
		// Once the chapter's star requirement is met, its levels with ind 1 to 3 open without the
		// previous block. For index 13 in chapter 2 that needs 15 total stars.
		if(getChapterUnlockStars(levels[ind].chapter-1) <= 0 && levels[ind].ind < 4) {
			return true;
		}
		if(Globals.getLevelStars(p) == 0) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// chapter times array index, minus the stars already earned, floored at 0. For example, index
	/// 13 in chapter 2 needs 26 - totalStars; -1 marks an index past the table.
	/// </summary>
	public static int getLevelUnlockStars(int ind = -1)
	{
		if(ind == -1) ind = cLevel;
		if(levels.Length <= ind) {
			return -1;
		}
		int n  =  levels [ind].chapter * ind - totalStars;
		if(n < 0) n = 0;
		return n;
	}
	public static int getChapterStars(int ind)
	{
		return starsInChapters[ind];
	}
	/// <summary>
	/// ind is the 0-based chapter. The result is the number of stars still missing and can be
	/// negative; callers compare it with 0. Thresholds are 15, 50 and 85 total stars, or 999 for
	/// chapters 2 and 3 when dv is set.
	/// </summary>
	public static int getChapterUnlockStars(int ind)
	{
		if(ind == 0) return 0;
		if(ind == 1) return 15 - totalStars;
		if(dv) {
			if(ind == 2) return 999;
			if(ind == 3) return 999;
		} else {
			if(ind == 2) return 50 - totalStars;
			if(ind == 3) return 85 - totalStars;
		}
		return 0;
	}

	internal static Achievement getAchievementInfo(string id)
	{
		return achievements[id];
	}
	/// <summary>
	/// id is the 1-based decal number, matching isDecalUnlocked.
	/// </summary>
	internal static Achievement getDecalAchievementInfo(int id)
	{
		return achievements[decalAchievs[id-1]];
	}
	/// <summary>
	/// Returns true until speed_50 is marked complete.
	/// </summary>
	internal static bool needCheckSpeed()
	{
		return !(playerData.achievementsCompleted.ContainsKey("speed_50") && playerData.achievementsCompleted["speed_50"]);
	}
	internal static float getTravelDist()
	{
		if(!playerData.stats.ContainsKey("dist")) return 0f;
		return playerData.stats["dist"];
	}
	/// <summary>
	/// v replaces the stored total rather than adding to it, so the caller passes the accumulated
	/// distance.
	/// </summary>
	internal static void setTravelDist(float v)
	{
		game.gui.setStat(Stat.Dist, v);
		playerData.stats["dist"] = v;
		checkDistAchievements();
	}

	private static void checkStarsAchievements()
	{
		if(totalLvlThreeStars >= 1) {
			Globals.completeAchievement("thstars_1");
		}
		if(totalLvlThreeStars >= 15) {
			Globals.completeAchievement("thstars_15");
		}
		if(totalLvlThreeStars >= 30) {
			Globals.completeAchievement("thstars_30");
		}
		if(totalLvlThreeStars >= 60) {
			Globals.completeAchievement("thstars_60");
		}
		if(totalCups >= 15) {
			Globals.completeAchievement("wheels_15");
		}
		if(totalCups >= 30) {
			Globals.completeAchievement("wheels_30");
		}
		if(totalCups >= 60) {
			Globals.completeAchievement("wheels_60");
		}
		if(totalLvlCompleted >= 60) {
			completeAchievement("complete_60");
		}
	}
	private static void checkLeavesAchievements()
	{
		if(collected >= 15) {
			Globals.completeAchievement("leaves_15");
		}
		if(collected >= 30) {
			Globals.completeAchievement("leaves_30");
		}
		if(collected >= 60) {
			Globals.completeAchievement("leaves_60");
		}
	}
	private static void checkDistAchievements()
	{
		// Thresholds of 10000 and 100000 in the units stored in dist; each unlock saves the
		// profile at once.
		if(playerData.stats["dist"] > 10000f) {
			Globals.completeAchievement("travel_10", true);
		}
		if(playerData.stats["dist"] > 100000f) {
			Globals.completeAchievement("travel_100", true);
		}
	}
	internal static void checkJumpAchievement(float v)
	{
		// Jumps under 2 are dropped entirely and never become the stored best.
		if(v < 2f) return;
		if(v > 20f) {
			completeAchievement("jump_20", true);
		}
		if(v > 40f) {
			completeAchievement("jump_40", true);
		}
		if(!playerData.stats.ContainsKey("jump")) {
			playerData.stats["jump"] = 0f;
		}
		if(v > playerData.stats["jump"]) {
			playerData.stats["jump"] = v;
		}
		game.gui.setStat(Stat.Jump, playerData.stats["jump"]);
	}
	/// <summary>
	/// Unlike jumps there is no lower cutoff: every value is compared with the stored best.
	/// </summary>
	internal static void checkTwoWheelsAchievement(float v)
	{
		if(v > 5f) {
			Debug.Log("Two wheels " + v);
		}
		if(v > 15f) {
			completeAchievement("ski_15", true);
		}
		if(!playerData.stats.ContainsKey("ski")) {
			playerData.stats["ski"] = 0f;
		}
		if(v > playerData.stats["ski"]) {
			playerData.stats["ski"] = v;
		}
		game.gui.setStat(Stat.Ski, playerData.stats["ski"]);
	}

	/// <summary>
	/// Does nothing if already completed. Otherwise it shows the hint, marks the id, unlocks it
	/// through game.steams and, when needSave is set, writes the player file at once; the distance,
	/// jump and two-wheel checks pass true.
	/// </summary>
	internal static void completeAchievement(string id, bool needSave = false)
	{
		if(playerData.achievementsCompleted.ContainsKey(id) && playerData.achievementsCompleted[id]) return;
		Debug.Log("Achievement unlocked! " + achievements[id].title);
		game.gui.showHintUp(3, achievements[id].descr);
		playerData.achievementsCompleted[id] = true;
		game.steams.UnlockAchievement(id);
		if(needSave) savePlayerData();
	}
	/// <summary>
	/// Sets the flag directly, with no hint, unlock call or save.
	/// </summary>
	internal static void forceAchievementState(string id, bool v)
	{
		playerData.achievementsCompleted[id] = v;
	}

	/// <summary>
	/// Reads the fraction as hundredths, so it expects two digits. For example, "0:12.00" gives (0
	/// * 60 + 12 + 0) * 60 = 720 frames, floored to an int.
	/// </summary>
	public static int timeToFrames(string time)
	{
		if(time == "-:--") {
			return -1;
		}

		int n  =  time.IndexOf(":");
		int m  =  time.IndexOf(".");
		int minutes  =  int.Parse(time.Substring(0, n));
		int seconds  =  int.Parse(time.Substring(n + 1, m - n - 1));
		int hundredths  =  int.Parse(time.Substring(m + 1));
		return Mathf.FloorToInt((minutes * 60 + seconds + hundredths / 100f) * Globals.fps);
	}

	/// <summary>
	/// Scales the fraction by its own digit count. For example, "0:9.50" gives 50 / 100, so 9.5 *
	/// 60 = 570 frames, and "0:14.10" gives 846; the result is not rounded.
	/// </summary>
	public static float ftimeToFrames(string time)
	{
		if(time == "-:--") {
			return -1f;
		}

		int n  =  time.IndexOf(":");
		int m  =  time.IndexOf(".");
		int minutes  =  int.Parse(time.Substring(0, n));
		int seconds  =  int.Parse(time.Substring(n + 1, m - n - 1));
		string fractionText = time.Substring(m + 1);
		int fraction  =  int.Parse(fractionText);

		float pow10 = Mathf.Pow(10, fractionText.Length);

		return (minutes * 60 + seconds + fraction / pow10) * Globals.fps;
	}

	/// <summary>
	/// -1 and int.MaxValue are the no-time markers. For example, 750 frames is 12.5 s, which gives
	/// "0:12.50", with seconds and hundredths padded to two digits.
	/// </summary>
	public static string framesToTime(int frames)
	{
		if(frames == -1 || frames == int.MaxValue) {
			return "-:--.--";
		}
		float time = frames * Globals.ifps;
		string hundredths  =  (Mathf.Floor(100f * time) % 100).ToString("F0");
		if(hundredths.Length == 1) {
			hundredths  =  "0" + hundredths;
		}
		string seconds = ((int)(time % 60)).ToString();
		if(seconds.Length == 1) {
			seconds  =  "0" + seconds;
		}
		int minutes  =  Mathf.FloorToInt(time / 60);
		return minutes + ":" + seconds + "." + hundredths;
	}

	public static string fframesToTime(float frames)
	{
		if(frames == -1 || frames == int.MaxValue) {
			return "-:--.--";
		}
		// Rounds to whole milliseconds before splitting. For example, 600 frames is 10 s, whose
		// thousandths "0" is padded to "000", giving "0:10.000".
		float time = frames * Globals.ifps;
		time  =  Mathf.Round(time * 1000f) / 1000f;
		string thousandths = (Mathf.FloorToInt(1000f * time) % 1000).ToString();
		if(thousandths.Length == 1) {
			thousandths  =  "00" + thousandths;
		}
		if(thousandths.Length == 2)
		{
			thousandths  =  "0" + thousandths;
		}
		string seconds = Mathf.FloorToInt(time % 60).ToString();
		if(seconds.Length == 1) {
			seconds  =  "0" + seconds;
		}
		int minutes = Mathf.FloorToInt(time / 60);
		return minutes + ":" + seconds + "." + thousandths;
	}

	/// <summary>
	/// Returns minutes, seconds and hundredths; for example, 750 frames gives [0, 12, 50]. The
	/// no-time markers give all zeros.
	/// </summary>
	public static int[] framesToTimeArray(float frames)
	{
		int[] ret = new int[3];
		if(frames == -1 || frames == int.MaxValue) {
			return ret;
		}
		float time = frames * Globals.ifps;
		ret[2] = Mathf.FloorToInt(100f * time % 100);
		ret[1] = Mathf.FloorToInt(time % 60);
		ret[0] = Mathf.FloorToInt(time / 60);
		return ret;
	}

	public static string traceColor = "green";
	/// <summary>
	/// Logs the strings inside a Unity rich-text color tag. Every string, the first included, is
	/// preceded by ", ", so trace("a") logs "&lt;color=green&gt;, a&lt;/color&gt;".
	/// </summary>
	public static void trace(params string[] strs)
	{
		string ss = "<color=" + traceColor + ">";
		foreach(string str in strs) {
			ss += ", " + str;
		}
		ss += "</color>";
		Debug.Log(ss);
	}
}
