/// <summary>
/// The last finished run, shown by the win window. Times are in frames.
/// </summary>
public class LastRace {
	public float time;
	public float bestTime;
	public int oldStars;
	public int stars;
	public bool pit;
}
