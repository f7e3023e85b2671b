/*
 * Exercises SerializableConfig.Load, Save and ConfigUtils.PreloadConfig against a home folder
 * redirected through XDG_CONFIG_HOME, which .NET reads for the application data folder on Linux.
 * Most tests write a config body through LoadFrom, load it, and then check both the returned
 * values and the text written back, because Load is expected to correct the settings and save them
 * again. The default config file beside the program is not inside any test's folder, so Dispose
 * deletes it after every test.
 */
using System;
using System.IO;
using Brarovo.CashServer.Configs;
using Brarovo.CashServer.Services.Data.Support;
using Brarovo.Deployment;
using Brarovo.Framework;
using Brarovo.Framework.Common;
using Brarovo.Framework.Xml;
using Brarovo.Front.Localization.Resources;
using Xunit;

namespace Brarovo.Front.CashServerConfig.Tests
{
	/// <summary>
	/// The terminal's config.xml, in a home folder pointed at a temporary folder that does not exist yet, as the README tells a user.
	/// </summary>
	public sealed class SerializableConfigTests : IDisposable
	{
		/// <summary>
		/// The not-yet-created segment means each test starts with a home folder missing, so Load
		/// has to create it; Dispose deletes the temporary parent folder.
		/// </summary>
		private readonly string home = Path.Combine(Directory.CreateTempSubdirectory().FullName, "not-yet-created");

		public SerializableConfigTests()
		{
			// The variable must be set before any path is read; ConfigFile is an expression-bodied
			// property, so it is worked out again on each access and picks up the new value.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
		}

		public void Dispose()
		{
			Directory.Delete(Path.GetDirectoryName(home), true);
			// File.Delete does not throw when the file is absent, so tests that never write the
			// default config can share this cleanup.
			File.Delete(HomePathHelper.DefaultConfigFile);
		}

		private static SerializableConfig LoadFrom(string settings)
		{
			// Wrapping the fragment in a config root element lets each test supply only the
			// settings it checks.
			WriteFile(HomePathHelper.ConfigFile, $"<config>{settings}</config>");
			return SerializableConfig.Load();
		}

		private static void WriteFile(string path, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		private static string SavedConfig => File.ReadAllText(HomePathHelper.ConfigFile);

		[Fact]
		public void LoadWithNoConfigCreatesDefaultsAndReadsBackWhatIsSaved()
		{
			var config = SerializableConfig.Load();

			Assert.StartsWith(home, HomePathHelper.ConfigFile);
			// On a first run, with neither file present, these are the defaults the test expects
			// Load to create and save.
			Assert.Equal(new[] { "auth", "discount" }, config.AllowedParsers);
			Assert.Contains("<serverUrl>http://localhost:8080/brarovo</serverUrl>", SavedConfig);

			config.OrderEditTimeout = 42;
			config.Save();

			var reloaded = SerializableConfig.Load();
			Assert.Equal(42, reloaded.OrderEditTimeout);
			Assert.Equal(config.TerminalId, reloaded.TerminalId);
		}

		[Fact]
		public void LoadTakesTheDefaultConfigFileWhenTheHomeFolderHasNone()
		{
			// Only the file beside the program exists here; the test expects Load to take its
			// values and write them to the home config.
			WriteFile(HomePathHelper.DefaultConfigFile, "<config><orderEditTimeout>77</orderEditTimeout></config>");

			Assert.Equal(77, SerializableConfig.Load().OrderEditTimeout);
			Assert.Contains("<orderEditTimeout>77</orderEditTimeout>", SavedConfig);
		}

		[Fact]
		public void LoadUpgradesLegacySettingsAndSavesThem()
		{
			// Address, port and sub-URL are expected to merge into one serverUrl, the agent URL's
			// host to become externalAddress, and the A4 flag to become
			// DeliveryInvoiceFormat.A4Mm, while none of the legacy elements is written back.
			var config = LoadFrom("<serverAddr>pos.local</serverAddr><serverPort>9042</serverPort><serverSubUrl>/front</serverSubUrl>"
				+ "<agentServiceUrl>http://localhost:9000/agent</agentServiceUrl><a4DeliveryInvoiceFormat>true</a4DeliveryInvoiceFormat>");

			Assert.Equal("http://pos.local:9042/front", config.ServerUrlString);
			Assert.Equal("localhost", config.ExternalAddress);
			Assert.Equal(DeliveryInvoiceFormat.A4Mm, config.DeliveryInvoiceFormat);
			var saved = SavedConfig;
			Assert.Contains("<serverUrl>http://pos.local:9042/front</serverUrl>", saved);
			Assert.Contains("<externalAddress>localhost</externalAddress>", saved);
			Assert.Contains("<deliveryInvoiceFormat>A4Mm</deliveryInvoiceFormat>", saved);
			Assert.DoesNotContain("<serverAddr>", saved);
			Assert.DoesNotContain("<serverPort>", saved);
			Assert.DoesNotContain("<serverSubUrl>", saved);
			Assert.DoesNotContain("<agentServiceUrl>", saved);
		}

		[Theory]
		[InlineData("", "127.0.0.1", "127.0.0.1")]
		[InlineData("", "not an address", null)]
		[InlineData("<externalAddress>front.local</externalAddress>", "http://localhost:9000/agent", "front.local")]
		public void AgentServiceUrlBecomesTheExternalAddressUnlessThatIsSet(string externalAddress, string agentServiceUrl, string expected)
		{
			Assert.Equal(expected, LoadFrom($"{externalAddress}<agentServiceUrl>{agentServiceUrl}</agentServiceUrl>").ExternalAddress);
		}

		[Theory]
		[InlineData(";", ";")]
		[InlineData("5", ",")]
		[InlineData("", ",")]
		[InlineData(";;", ",")]
		public void AnInvalidPhoneExtensionSymbolFallsBackToComma(string symbol, string expected)
		{
			Assert.Equal(expected, LoadFrom($"<PhoneExtensionSymbolOnCall>{symbol}</PhoneExtensionSymbolOnCall>").PhoneExtensionSymbolOnCall);
			Assert.Contains($"<PhoneExtensionSymbolOnCall>{expected}</PhoneExtensionSymbolOnCall>", SavedConfig);
		}

		[Fact]
		public void LoadCutsATrailingSlashFromTheServerUrl()
		{
			// The stored URL is expected without its trailing slash as well, so the corrected
			// value is written back.
			Assert.Equal("http://localhost:8080/brarovo", LoadFrom("<serverUrl>http://localhost:8080/brarovo/</serverUrl>").ServerUrlString);
			Assert.Contains("<serverUrl>http://localhost:8080/brarovo</serverUrl>", SavedConfig);
		}

		[Theory]
		[InlineData("not xml")]
		[InlineData("<config><longClickDurationToSelectDish>-1</longClickDurationToSelectDish></config>")]
		public void LoadRefusesACorruptedConfig(string text)
		{
			WriteFile(HomePathHelper.ConfigFile, text);

			var error = Assert.Throws<BrarovoException>(() => SerializableConfig.Load());
			Assert.Equal(CommonLocalResources.ConfigFileIsBrokenError, error.Message);
		}

		[Fact]
		public void LoadRefusesACorruptedDefaultConfigFile()
		{
			WriteFile(HomePathHelper.DefaultConfigFile, "not xml");

			Assert.Throws<BrarovoException>(() => SerializableConfig.Load());
		}

		[Fact]
		public void LoadTakesTheBackupThatTheLastSaveKeptWhenTheConfigIsCorrupted()
		{
			var config = SerializableConfig.Load();
			config.Save();
			// The test expects the next Load to recover the same terminal id from what the earlier
			// save kept, even though the main file is now unreadable.
			File.WriteAllText(HomePathHelper.ConfigFile, "not xml");

			Assert.Equal(config.TerminalId, SerializableConfig.Load().TerminalId);
		}

		[Theory]
		[InlineData(true, null)]
		[InlineData(false, "1234")]
		public void SaveDropsTheConnectionCodeOfATerminalWithAConnectionCode(bool terminalWithConnectionCode, string expected)
		{
			var config = SerializableConfig.Load();
			config.TerminalWithConnectionCode = terminalWithConnectionCode;
			config.ConnectionCode = "1234";
			config.Save();

			Assert.Equal(expected, SerializableConfig.Load().ConnectionCode);
		}

		[Fact]
		public void PreloadConfigReturnsTheConfigAndItsLoadStateWithoutThrowing()
		{
			var terminalId = SerializableConfig.Load().TerminalId;

			// Unlike Load, PreloadConfig is expected not to throw: a readable file gives the
			// config with Loaded, and a corrupted one gives null with Corrupted.
			var (config, loadState) = ConfigUtils.PreloadConfig(new LogWrapper());
			Assert.Equal(LoadState.Loaded, loadState);
			Assert.Equal(terminalId, config.TerminalId);

			File.WriteAllText(HomePathHelper.ConfigFile, "not xml");
			var (corrupted, corruptedState) = ConfigUtils.PreloadConfig(new LogWrapper());
			Assert.Null(corrupted);
			Assert.Equal(LoadState.Corrupted, corruptedState);
		}

		[Theory]
		[InlineData("not a timespan")]
		[InlineData("-00:00:01")]
		public void AnUnparsableOrNegativeTimeoutGivesTheDefault(string value)
		{
			var config = LoadFrom($"<messagesExpireTimeout>{value}</messagesExpireTimeout><deliveryProcessingTimeout>{value}</deliveryProcessingTimeout>"
				+ $"<deliveryConfirmingTimeout>{value}</deliveryConfirmingTimeout><audioDevicesDetectionTimeout>{value}</audioDevicesDetectionTimeout>");

			Assert.Equal(TimeSpan.FromHours(12), config.MessagesExpireTimeout);
			Assert.Equal(TimeSpan.FromMinutes(5), config.DeliveryProcessingTimeout);
			Assert.Equal(TimeSpan.FromMinutes(15), config.DeliveryConfirmingTimeout);
			Assert.Equal(TimeSpan.FromSeconds(5), config.AudioDevicesDetectionTimeout);
		}

		[Theory]
		[InlineData("00:00:00", "1.00:00:00", "01:00:00", "3.00:00:00", "1.00:00:00")]
		[InlineData("00:00:30", "00:01:00", "00:01:00", "1.00:00:00", "01:00:00")]
		public void ObsolescenceDurationsAndCleanupPeriodsGiveTheDefaultAtZeroAndHoldTheirMinimum(
			string value, string documents, string kitchen, string customData, string customDataCleanup)
		{
			var config = LoadFrom($"<documentsObsolescenceDuration>{value}</documentsObsolescenceDuration>"
				+ $"<obsoleteKitchenOrderCleanupPeriod>{value}</obsoleteKitchenOrderCleanupPeriod>"
				+ $"<kitchenOrderObsolescenceDuration>{value}</kitchenOrderObsolescenceDuration>"
				+ $"<customDataObsolescenceDuration>{value}</customDataObsolescenceDuration><customDataCleanupPeriod>{value}</customDataCleanupPeriod>");

			Assert.Equal(TimeSpan.Parse(documents), config.DocumentsObsolescenceDuration);
			Assert.Equal(TimeSpan.Parse(kitchen), config.ObsoleteKitchenOrderCleanupPeriod);
			Assert.Equal(TimeSpan.Parse(kitchen), config.KitchenOrderObsolescenceDuration);
			Assert.Equal(TimeSpan.Parse(customData), config.CustomDataObsolescenceDuration);
			Assert.Equal(TimeSpan.Parse(customDataCleanup), config.CustomDataCleanupPeriod);
		}

		[Fact]
		public void ValuesOutOfTheirRangeAreHeldToIt()
		{
			var config = LoadFrom("<productStocksEditInfoExpirationDuration>00:00:10</productStocksEditInfoExpirationDuration>"
				+ "<syncPauseOnRevisionMismatch>0</syncPauseOnRevisionMismatch><maxSearchResults>0</maxSearchResults>"
				+ "<minimumFreeDiskSpaceError>5</minimumFreeDiskSpaceError><minimumFreeDiskSpaceWarning>5</minimumFreeDiskSpaceWarning>");

			// Every value below its floor is raised: ten seconds to one minute, zeros to one
			// second and to 100, and 5 to 100 for the error threshold and to 1024 for the warning.
			Assert.Equal(TimeSpan.FromMinutes(1), config.ProductStocksEditInfoExpirationDuration);
			Assert.Equal(TimeSpan.FromSeconds(1), config.PauseOnRevisionMismatch);
			Assert.Equal(100, config.MaxSearchResults);
			Assert.Equal(100, config.MinimumFreeDiskSpaceError);
			Assert.Equal(1024, config.MinimumFreeDiskSpaceWarning);

			// A value above the ceiling is lowered: two hours becomes one hour.
			var upper = LoadFrom("<productStocksEditInfoExpirationDuration>02:00:00</productStocksEditInfoExpirationDuration>");
			Assert.Equal(TimeSpan.FromHours(1), upper.ProductStocksEditInfoExpirationDuration);
		}

		[Fact]
		public void ALocalizationCultureThatNamesNoCultureGivesTheDefaultAndIsSaved()
		{
			var config = LoadFrom("<localizationCulture>no such culture</localizationCulture>");

			// A name that is not a culture is replaced by ru-RU, and the corrected name is saved
			// back.
			Assert.Equal("ru-RU", config.LocalizationCultureInfo.Name);
			Assert.Contains("<localizationCulture>ru-RU</localizationCulture>", SavedConfig);
		}
	}
}
