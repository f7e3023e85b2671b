using System;
using System.IO;

namespace Brarovo.Deployment
{
	/// <summary>
	/// Paths of the terminal's files.
	/// </summary>
	public static class HomePathHelper
	{
		/// <summary>
		/// The terminal's config: Brarovo/CashServer/config.xml under the user's application data folder
		/// (on Linux $XDG_CONFIG_HOME, else ~/.config).
		/// </summary>
		public static string ConfigFile =>
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Brarovo", "CashServer", "config.xml");

		/// <summary>
		/// The default config that an installation may ship beside the program.
		/// </summary>
		public static string DefaultConfigFile => Path.Combine(AppContext.BaseDirectory, "config.xml");
	}
}
