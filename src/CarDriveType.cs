public enum CarDriveType {
	FrontWheelDrive,
	RearWheelDrive,
	FourWheelDrive
}
