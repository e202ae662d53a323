/// <summary>
/// One entry of Globals.levels. times are the 1-, 2- and 3-star limits; type 1 is a bonus (isle)
/// level; v is the level's version, sent with a result.
/// </summary>
public class LevelData {
	public string model;
	public string[] times;
	public int ind;
	public int chapter;
	public int type;
	public int v;
}
