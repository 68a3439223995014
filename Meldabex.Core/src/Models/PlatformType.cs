namespace Meldabex.Core.Models
{
	/// <summary>
	/// Unknown is 0, so an unset platform reads as Unknown.
	/// </summary>
	public enum PlatformType
	{
		Unknown,
		iPhone,
		iPad,
		DroidPhone,
		DroidTablet,
		WP,

		// The name the Android device service uses.
		Android = DroidPhone
	}
}
