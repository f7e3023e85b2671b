namespace Brarovo.Front.Localization.Resources
{
	/// <summary>
	/// Messages shown to the user.
	/// </summary>
	public static class CommonLocalResources
	{
		public static string ConfigFileIsBrokenError => "The terminal's config file config.xml is corrupted and cannot be read.";
	}
}
