// Stand-in for the I2 Localization plug-in: the current language, English only here.
namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static string CurrentLanguageCode = "en";
	}
}
