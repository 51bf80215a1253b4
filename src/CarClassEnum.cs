namespace KGFUtils.Settings
{
	// RaceDatabase indexes its rows by these values, so the order must stay.
	public enum CarClassEnum
	{
		HotHatch,
		Sportcars,
		Musclecars,
		Supercars
	}
}
