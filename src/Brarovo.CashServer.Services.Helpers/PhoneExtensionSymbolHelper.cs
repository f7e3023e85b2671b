namespace Brarovo.CashServer.Services.Helpers
{
	public static class PhoneExtensionSymbolHelper
	{
		/// <summary>
		/// Whether the symbol put between a phone number and its extension when dialling is one character
		/// that cannot be part of the number itself.
		/// </summary>
		public static bool IsValid(string symbol)
		{
			return symbol != null && symbol.Length == 1 && !char.IsDigit(symbol[0]) && !char.IsWhiteSpace(symbol[0]) && "+*#".IndexOf(symbol[0]) < 0;
		}
	}
}
