using UnityEngine;

/// <summary>
/// Serializable list of entries, each holding a uid and a time as strings.
/// </summary>
[System.Serializable]
public class TopStruct
{
	public TopItemStruct[] top;
	
	[System.Serializable]
	public struct TopItemStruct{
		public string uid;
		public string time;
	}
	
	public TopStruct(){
	}
}
