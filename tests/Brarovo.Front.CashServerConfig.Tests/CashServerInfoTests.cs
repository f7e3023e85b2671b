/*
 * Saves CashServerInfo through SafeObjectStateSaver and loads it back, in a temporary folder that
 * each test gets for itself. The tests check which members survive the XML round trip, the default
 * of the previous cafe session open date, the fallback to the backup after a corrupted save, and
 * LoadObject on a missing file. The folder is created when the field initialises and deleted with
 * its contents in Dispose.
 */
using System;
using System.IO;
using Brarovo.CashServer.Configs;
using Brarovo.CashServer.Services.Core;
using Brarovo.Framework.Xml;
using Xunit;

namespace Brarovo.Front.CashServerConfig.Tests
{
	/// <summary>
	/// The terminal's service info, and the saver that keeps it.
	/// </summary>
	public sealed class CashServerInfoTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with an empty folder of
		/// its own.
		/// </summary>
		private readonly string folder = Directory.CreateTempSubdirectory().FullName;

		/// <summary>
		/// The info subfolder does not exist until SaveToFile creates it with
		/// Directory.CreateDirectory.
		/// </summary>
		private string InfoFile => Path.Combine(folder, "info", "cashserverinfo.xml");

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void ServiceInfoSurvivesSaveAndLoadWithoutWhatIsIgnored()
		{
			var info = new CashServerInfo
			{
				CurrentOrderNumber = 12,
				CurrentDeliveryNumber = 3,
				LastLoadedAssemblyVersion = "8.1.2",
				PreviousCafeSessionOpenDate = new DateTime(2026, 12, 1, 9, 30, 0),
				LastLoadState = LoadState.LoadedFromBackup
			};
			info.VatInvoiceCounters.Add(new VatInvoiceCounterInfo());
			info.StartBookCashSums.Add(new StartBookCash());
			info.LoadedPlugins.Add("plugin");

			SafeObjectStateSaver.SaveToFile(InfoFile, info);
			// A first save has no earlier file to replace, so the clean file reads directly and
			// the result is Loaded.
			Assert.Equal(LoadState.Loaded, SafeObjectStateSaver.TryLoadFromFileSafe(InfoFile, out CashServerInfo loaded));

			Assert.Equal(12, loaded.CurrentOrderNumber);
			Assert.Equal(3, loaded.CurrentDeliveryNumber);
			Assert.Equal("8.1.2", loaded.LastLoadedAssemblyVersion);
			Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0), loaded.PreviousCafeSessionOpenDate);
			Assert.Single(loaded.VatInvoiceCounters);
			Assert.Single(loaded.StartBookCashSums);
			// LoadedPlugins is expected to be left out of the XML: it comes back empty and its
			// text is absent from the file, and LastLoadState comes back as Loaded instead of the
			// LoadedFromBackup it was given.
			Assert.Empty(loaded.LoadedPlugins);
			Assert.Equal(LoadState.Loaded, loaded.LastLoadState);
			Assert.DoesNotContain("plugin", File.ReadAllText(InfoFile));
		}

		[Fact]
		public void PreviousCafeSessionOpenDateFallsBackToADayBeforeNowWhenUnset()
		{
			// The arguments run left to right: the instance is built first, then both bounds are
			// taken, so the expected default is at most the upper bound and stays above the lower
			// one as long as less than a minute passes.
			Assert.InRange(new CashServerInfo().PreviousCafeSessionOpenDate, DateTime.Now.AddDays(-1).AddMinutes(-1), DateTime.Now.AddDays(-1));
		}

		[Fact]
		public void ASaveKeepsThePreviousFileAsTheBackupThatALoadFallsBackTo()
		{
			SafeObjectStateSaver.SaveToFile(InfoFile, new CashServerInfo { CurrentOrderNumber = 1 });
			// This second save goes through File.Replace, which leaves the first file, with order
			// number 1, as the .bak backup.
			SafeObjectStateSaver.SaveToFile(InfoFile, new CashServerInfo { CurrentOrderNumber = 2 });
			// Writing the target directly leaves the backup alone, so Read reports Corrupted and
			// TryLoadFromFileSafe then reads the backup.
			File.WriteAllText(InfoFile, "not xml");

			Assert.Equal(LoadState.LoadedFromBackup, SafeObjectStateSaver.TryLoadFromFileSafe(InfoFile, out CashServerInfo loaded));
			Assert.Equal(1, loaded.CurrentOrderNumber);
		}

		[Fact]
		public void LoadObjectOfAMissingFileGivesNoObjectAndIsNotCorrupted()
		{
			// Read returns NotFound before it opens anything, and LoadObject never tries a backup,
			// so the out value keeps its null default.
			Assert.Equal(LoadState.NotFound, SafeObjectStateSaver.LoadObject(InfoFile, out CashServerInfo loaded));
			Assert.Null(loaded);
		}
	}
}
