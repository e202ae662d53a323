/*
 * Stores ghost paths as samples of position plus Euler rotation. Converts them to and from flat
 * arrays of six values per point, in x, y, z, rx, ry, rz order, as floats or two-decimal strings.
 * GhostsData maps string keys to whole tracks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct TrackPoint {
	public float x;
	public float y;
	public float z;
	public TrackPoint(UnityEngine.Vector3 v) {
		x = v.x;
		y = v.y;
		z = v.z;
	}
	public TrackPoint(TrackPoint tp) {
		x = tp.x;
		y = tp.y;
		z = tp.z;
	}
	public TrackPoint(float tx, float ty, float tz) {
		x = tx;
		y = ty;
		z = tz;
	}
	public UnityEngine.Vector3 getVector() {
		return new UnityEngine.Vector3(x, y, z);
	}
}

[Serializable]
public struct GhostPoint {
	public float x;
	public float y;
	public float z;

	public float rx;
	public float ry;
	public float rz;

	/// <summary>
	/// Stores world position and Euler angles in degrees, not a quaternion.
	/// </summary>
	public GhostPoint(UnityEngine.Transform t) {
		x = t.position.x;
		y = t.position.y;
		z = t.position.z;
		rx = t.eulerAngles.x;
		ry = t.eulerAngles.y;
		rz = t.eulerAngles.z;
	}

	public GhostPoint(GhostPoint gp) {
		x = gp.x;
		y = gp.y;
		z = gp.z;
		rx = gp.rx;
		ry = gp.ry;
		rz = gp.rz;
	}

    public UnityEngine.Vector3 getPosition() {
        return new UnityEngine.Vector3(x, y, z);
    }

    public UnityEngine.Vector3 getRotation()
    {
        return new UnityEngine.Vector3(rx, ry, rz);
    }
}

[Serializable]
public class GhostTrack {
	public List<GhostPoint> track = new List<GhostPoint>();

	/// <summary>
	/// Reads six values per point. A length that is not a multiple of six makes the last read throw
	/// IndexOutOfRangeException.
	/// </summary>
	static public List<GhostPoint> toObj(float[] raw) {
		List<GhostPoint> res = new List<GhostPoint>();
		for(int i=0;i<raw.Length; i+=6) {
			GhostPoint p = new GhostPoint();
			p.x = raw[i]; p.y = raw[i+1]; p.z = raw[i+2];
			p.rx = raw[i+3]; p.ry = raw[i+4]; p.rz = raw[i+5];
			res.Add(p);
		}
		return res;
	}

	static public float[] toFlt(List<GhostPoint> track) {
		// Two points give twelve floats: indices 0 to 5 for the first point, 6 to 11 for the
		// second.
		float[] res = new float[6*track.Count];
		int ri = 0;
		foreach(GhostPoint tp in track) {
			res[ri] = tp.x;
			res[ri+1] = tp.y;
			res[ri+2] = tp.z;
			res[ri+3] = tp.rx;
			res[ri+4] = tp.ry;
			res[ri+5] = tp.rz;
			ri+=6;
		}
		return res;
	}

	static public string[] toStr(List<GhostPoint> track) {
		string[] res = new string[6*track.Count];
		int ri = 0;
		foreach(GhostPoint tp in track) {
			// F2 rounds each value to two decimals, so 1.236 becomes "1.24" and some precision is
			// lost.
			res[ri] = tp.x.ToString("F2");
			res[ri+1] = tp.y.ToString("F2");
			res[ri+2] = tp.z.ToString("F2");
			res[ri+3] = tp.rx.ToString("F2");
			res[ri+4] = tp.ry.ToString("F2");
			res[ri+5] = tp.rz.ToString("F2");
			ri+=6;
		}
		return res;
	}

	public float[] getRaw() {
		return toFlt(track);
	}

	public string[] getRawStr() {
		return toStr(track);
	}

	/// <summary>
	/// Clears first, so the new data replaces the track instead of being appended. It uses the same
	/// six-value layout as toObj.
	/// </summary>
	public void setRaw(float[] raw) {
		track.Clear();
		for(int i=0;i<raw.Length; i+=6) {
			GhostPoint p = new GhostPoint();
            p.x = raw[i];
            p.y = raw[i + 1];
            p.z = raw[i + 2];
            p.rx = raw[i + 3];
            p.ry = raw[i + 4];
            p.rz = raw[i + 5];
			track.Add(p);
		}
	}
}

[Serializable]
public class GhostsData {
    /// <summary>
    /// Each key maps to one track, so storing under an existing key replaces that track.
    /// </summary>
    public Dictionary<string, GhostTrack> data = new Dictionary<string, GhostTrack>();
}
