public enum GameAxes {
	Turn,
	Gas,
	UpDown,
	LookH,
	LookV,
	PovX,
	PovY
}
