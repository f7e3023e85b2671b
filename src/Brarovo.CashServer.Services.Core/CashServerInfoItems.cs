namespace Brarovo.CashServer.Services.Core
{
	/// <summary>
	/// Counter of VAT invoices.
	/// </summary>
	public class VatInvoiceCounterInfo
	{
	}

	/// <summary>
	/// Current cheque number of a cash register.
	/// </summary>
	public class CurrentChequeNumber
	{
	}

	/// <summary>
	/// Стартовая сумма внесения денег подразделения.
	/// </summary>
	public class StartBookCash
	{
	}
}
