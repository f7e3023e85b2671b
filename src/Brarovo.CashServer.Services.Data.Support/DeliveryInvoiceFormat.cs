namespace Brarovo.CashServer.Services.Data.Support
{
	/// <summary>
	/// Paper format of a delivery invoice.
	/// </summary>
	public enum DeliveryInvoiceFormat
	{
		A5Mm,
		A4Mm
	}
}
