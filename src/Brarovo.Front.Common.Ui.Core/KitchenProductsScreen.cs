namespace Brarovo.Front.Common.Ui.Core
{
	/// <summary>
	/// Screen of the kitchen terminal.
	/// </summary>
	public enum KitchenProductsScreen
	{
		All
	}
}
