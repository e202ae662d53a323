public class Achievement {
	public string title;
	public string descr;
}
