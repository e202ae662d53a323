using UnityEngine;

/// <summary>
/// The current level's top list, as the leaderboard sent it, for InGameUI.
/// </summary>
public static class Top {
	public static TopStruct data;

	public static void setTopData(string json) {
		data = JsonUtility.FromJson<TopStruct>(json);
	}
}
