/// <summary>
/// The indices of CameraSwitcher.cameras: 0 first, 1 chase, 2 cinema, 3 menu, 4 comic. Current
/// keeps the camera already chosen.
/// </summary>
public enum Cams {
	First,
	Third,
	Cinema,
	Gui,
	Comic,
	Current
}
