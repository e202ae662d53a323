using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The leaderboard client. Requests go to LEADERBOARD_URL (default http://127.0.0.1:8790/) in a
/// coroutine on sosingle, and each answers its callback with the server's text, or with error true
/// when it failed. Results are signed with the key handed to addk.
/// </summary>
public class Sender : MonoBehaviour {
	public static Sender sosingle;
	public static string uid;

	string key = string.Empty;

	void Awake() {
		sosingle = this;
	}

	public void addk(string k) {
		key = k;
	}

	public static void newUser(Action<string, bool> callback) {
		get("new", callback);
	}

	public static void getRank(Action<string, bool> callback) {
		get("rank?uid=" + Uri.EscapeDataString(uid), callback);
	}

	public static void getTop(string level, Action<string, bool> callback) {
		get("top?level=" + Uri.EscapeDataString(level), callback);
	}

	/// <summary>
	/// time is in frames; track is the ghost as text.
	/// </summary>
	public static void sendResult(string level, float time, int v, string track, Action<string, bool> callback) {
		string t = time.ToString(CultureInfo.InvariantCulture);
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		form.AddField("level", level);
		form.AddField("time", t);
		form.AddField("v", v);
		form.AddField("ghost", track);
		form.AddField("sig", sosingle.sign(uid + level + t + v + track));
		sosingle.StartCoroutine(sosingle.request(url() + "result", form, callback));
	}

	static void get(string path, Action<string, bool> callback) {
		sosingle.StartCoroutine(sosingle.request(url() + path, null, callback));
	}

	static string url() {
		string u = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
		if (string.IsNullOrEmpty(u)) u = "http://127.0.0.1:8790/";
		if (!u.EndsWith("/")) u += "/";
		return u;
	}

	IEnumerator request(string address, WWWForm form, Action<string, bool> callback) {
		WWW www = form == null ? new WWW(address) : new WWW(address, form);
		yield return www;
		if (www.error != null) {
			Debug.Log("Leaderboard request failed: " + address + " (" + www.error + ")");
			callback(www.error, true);
		} else {
			callback(www.text, false);
		}
	}

	// SHA-256 of the fields and the key, as hex.
	string sign(string fields) {
		byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(fields + key));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
