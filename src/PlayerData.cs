/*
 * Serializable record of a player's keyed results, settings, achievement flags, stats and skin
 * values.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerData
{
    public string uid = "slow_user";
    public Dictionary<string, Result> results = new Dictionary<string, Result>();
    public int lastPlayed;
    /// <summary>
    /// Starts null, as do stats and skin, so check before use.
    /// </summary>
    public Dictionary<string, float> settings;
    public Dictionary<string, bool> achievementsCompleted = new Dictionary<string, bool>();
    public string cam = "back";
    public string additional = string.Empty;
    public Dictionary<string, float> stats;
    public Dictionary<string, int> skin;
}
