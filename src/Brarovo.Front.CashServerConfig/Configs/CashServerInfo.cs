/*
 * Holds the cash server's persisted runtime state. It keeps counters for sessions, orders,
 * reserves, deliveries, cheques and VAT invoices, the current and previous cafe session dates,
 * start page choices and per-department start sums. Most members carry DataMember, while
 * LoadedPlugins and LastLoadState are marked XmlIgnore. The constructor gives each list and the
 * deliveries filter config a non-null starting value, so callers can add to them right after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Brarovo.CashServer.Config;
using Brarovo.CashServer.Services.Config;
using Brarovo.CashServer.Services.Core;
using Brarovo.Framework.Xml;

namespace Brarovo.CashServer.Configs
{
	/// <summary>
	/// Сервисная информация.
	/// </summary>
	[Serializable]
	public sealed class CashServerInfo : ICashServerInfo
	{
		/// <summary>
		/// Конструктор сервисной информации.
		/// </summary>
		public CashServerInfo()
		{
			VatInvoiceCounters = new List<VatInvoiceCounterInfo>();
			CurrentChequeNumbers = new List<CurrentChequeNumber>();
			LoadedPlugins = new List<string>();
			DeliveriesScreenFilterConfig = new DeliveriesScreenFilterConfig();
			// Defaults to true, so a new instance with no saved state reads as a correct previous
			// shutdown.
			IsLastShutdownCorrect = true;
			StartBookCashSums = new List<StartBookCash>();
		}

		/// <summary>
		/// Версия последней (предыдущей относительно текущей) загруженной сборки для терминала.
		/// </summary>
		[DataMember]
		public string LastLoadedAssemblyVersion { get; set; }

		/// <summary>
		/// Последний примененный номер правила обновления
		/// </summary>
		[DataMember]
		public int LastAppliedUpgradeRule { get; set; }

		[DataMember]
		public bool IsLastShutdownCorrect { get; set; }

		[XmlIgnore]
		public List<string> LoadedPlugins { get; set; }

		[DataMember]
		public int CurrentCafeSessionNumber { get; set; }

		[DataMember]
		public int CurrentOrderNumber { get; set; }

		[DataMember]
		public int CurrentReserveNumber { get; set; }

		/// <summary>
		/// Nullable, so an unset delivery number stays distinct from zero.
		/// </summary>
		[DataMember]
		public int? CurrentDeliveryNumber { get; set; }

		[DataMember]
		public TerminalStartPage StartPage { get; set; }

		[DataMember]
		public Guid StartPageCashRegisterId { get; set; }

		[XmlIgnore]
		public LoadState LastLoadState { get; set; }

		[DataMember]
		public Guid BackgroundImageId { get; set; }

		[DataMember]
		public List<CurrentChequeNumber> CurrentChequeNumbers { get; set; }

		[DataMember]
		public List<VatInvoiceCounterInfo> VatInvoiceCounters { get; set; }

		[DataMember]
		public DateTime CurrentCafeSessionOpenDate { get; set; }

		/// <summary>
		/// Отображение данных за месяц
		/// </summary>
		[DataMember]
		public bool PersonalPageViewByMonth { get; set; }

		/// <summary>
		/// Stays default(DateTime) until assigned, and the getter treats that value as "not set".
		/// </summary>
		private DateTime previousCafeSessionOpenDate;

		[DataMember]
		public DateTime PreviousCafeSessionOpenDate
		{
			get
			{
				// If no date was stored, this falls back to one day before the current local time.
				// For example, a read at 10:00 today returns 10:00 yesterday. The fallback is
				// computed on each read and is never stored.
				return previousCafeSessionOpenDate != default(DateTime) ? previousCafeSessionOpenDate : DateTime.Now - TimeSpan.FromDays(1);
			}
			set { previousCafeSessionOpenDate = value; }
		}

		[DataMember]
		public DeliveriesScreenFilterConfig DeliveriesScreenFilterConfig { get; set; }

		[DataMember]
		public string OfdOrgName { get; set; }

		[DataMember]
		public string OfdSalesAddress { get; set; }

		[DataMember]
		public int CurrentAdditionalOrderNumber { get; set; }
		public DateTime VatInvoiceCounteNextResetDate { get; set; }

		/// <summary>
		/// Стартовые суммы внесения денег по подразделениям
		/// </summary>
		[DataMember]
		public List<StartBookCash> StartBookCashSums { get; set; }
	}
}
