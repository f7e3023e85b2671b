using System.Diagnostics;
using System.Xml.Serialization;

using Brarovo.CashServer.Services.Config;
using Brarovo.Deployment;
using Brarovo.Framework;
using Brarovo.Framework.Common;
using Brarovo.Framework.Xml;
using Brarovo.Front.Common.Ui.Core;
using Brarovo.Front.Localization;

namespace Brarovo.CashServer.Configs
{
	public class ConfigUtils
	{
		/// <returns>Предзагруженный конфиг, статус загрузки конфига</returns>
		public static (SerializableConfig, LoadState) PreloadConfig(LogWrapper logWrapper)
		{
			SerializableConfig config;
			// Loading reads HomePathHelper.ConfigFile. Both the load state and any collected
			// events come back together with the config.
			var (loadState, loadEvents) = SafeObjectStateSaver.TryLoadFromFileSafeWithLogEvents(HomePathHelper.ConfigFile, out config);
			foreach (var loadEvent in loadEvents)
			{
				// Every collected load event is written to Trace as an error, whatever it
				// describes.
				Trace.TraceError(loadEvent.MessageObject.ToString());
			}
			// The config is returned as the load left it. Callers must decide from the load state
			// whether it can be used.
			return (config, loadState);
		}
	}

	/// <summary>
	/// Конфигурация фастменю.
	/// </summary>
	[XmlRoot("fastmenuconfig")]
	public sealed class FastMenuConfig : IFastMenuConfig
	{
		/// <summary>
		/// Only the public properties below reach the XML, under the names fixed by ElementName.
		/// Renaming a property keeps the file format. Changing an ElementName stops existing files
		/// from filling that value.
		/// </summary>
		[XmlIgnore]
		private int? commonProductPanelWidth;

		[XmlIgnore]
		private bool? fixCommonProductPanelSlotSize;

		[XmlIgnore]
		private int? fastProductPanelHeight;

		[XmlIgnore]
		private int? fastProductPanelWidth;

		[XmlIgnore]
		private int? fastLabelsPanelHeight;

		/// <summary>
		/// Ширина компактного вьюпорта.
		/// </summary>
		[XmlElement(ElementName = "commonProductPanelWidth")]
		public int? CommonProductPanelWidth
		{
			get { return commonProductPanelWidth; }
			set { commonProductPanelWidth = value; }
		}

		/// <summary>
		/// Не менять размер слотов в компактном вьюпорте при изменении доступненого размера.
		/// </summary>
		[XmlElement(ElementName = "fixCommonProductPanelSlotSize")]
		public bool? FixCommonProductPanelSlotSize
		{
			get { return fixCommonProductPanelSlotSize; }
			set { fixCommonProductPanelSlotSize = value; }
		}

		/// <summary>
		/// Высота виджетной панели.
		/// </summary>
		[XmlElement(ElementName = "fastProductPanelHeight")]
		public int? FastProductPanelHeight
		{
			get { return fastProductPanelHeight; }
			set { fastProductPanelHeight = value; }
		}

		/// <summary>
		/// Ширина виджетной панели.
		/// </summary>
		[XmlElement(ElementName = "fastProductPanelWidth")]
		public int? FastProductPanelWidth
		{
			get { return fastProductPanelWidth; }
			set { fastProductPanelWidth = value; }
		}

		/// <summary>
		/// Высота панели ярлыков.
		/// </summary>
		[XmlElement(ElementName = "fastLabelsPanelHeight")]
		public int? FastLabelsPanelHeight
		{
			get { return fastLabelsPanelHeight; }
			set { fastLabelsPanelHeight = value; }
		}
	}

	/// <summary>
	/// Конфигурация кнопки быстрой оплаты.
	/// </summary>
	[XmlRoot("quickPaymentButton")]
	public sealed class QuickPaymentButton : IQuickPaymentButton
	{
		/// <summary>
		/// Название кнопки.
		/// </summary>
		[XmlElement(ElementName = "name")]
		public string Name { get; set; }

		/// <summary>
		/// Задаваемая сумма.
		/// </summary>
		[XmlElement(ElementName = "definedSum")]
		public decimal? DefinedSum { get; set; }
		
		/// <summary>
		/// Цвет фона кнопки.
		/// </summary>
		[XmlElement(ElementName = "background")]
		public string Background { get; set; }
		
		/// <summary>
		/// Цвет текста кнопки.
		/// </summary>
		[XmlElement(ElementName = "foreground")]
		public string Foreground { get; set; }
	}
}
