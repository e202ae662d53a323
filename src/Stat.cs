/// <summary>
/// Stats.values is indexed by these, in this order.
/// </summary>
public enum Stat {
	Dist,
	Tries,
	Jump,
	Ski,
	Stars,
	Wheels,
	Leaves
}
