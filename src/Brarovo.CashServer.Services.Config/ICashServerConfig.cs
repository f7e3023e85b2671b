namespace Brarovo.CashServer.Services.Config
{
	/// <summary>
	/// Configuration of the Front instance on the current machine.
	/// </summary>
	public interface ICashServerConfig
	{
	}

	/// <summary>
	/// Конфигурация фастменю.
	/// </summary>
	public interface IFastMenuConfig
	{
		int? CommonProductPanelWidth { get; }

		bool? FixCommonProductPanelSlotSize { get; }

		int? FastProductPanelHeight { get; }

		int? FastProductPanelWidth { get; }

		int? FastLabelsPanelHeight { get; }
	}

	/// <summary>
	/// Конфигурация кнопки быстрой оплаты.
	/// </summary>
	public interface IQuickPaymentButton
	{
		string Name { get; }

		decimal? DefinedSum { get; }

		string Background { get; }

		string Foreground { get; }
	}

	/// <summary>
	/// Filter of the deliveries screen.
	/// </summary>
	public class DeliveriesScreenFilterConfig
	{
	}

	/// <summary>
	/// The page the terminal starts on.
	/// </summary>
	public enum TerminalStartPage
	{
		Default
	}
}
