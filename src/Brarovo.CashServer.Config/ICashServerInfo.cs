namespace Brarovo.CashServer.Config
{
	/// <summary>
	/// Сервисная информация.
	/// </summary>
	public interface ICashServerInfo
	{
	}
}
