using System;

namespace Brarovo.CashServer.Services.Data.Kitchen
{
	/// <summary>
	/// Data of kitchen orders that the terminal gets.
	/// </summary>
	[Flags]
	public enum KitchenOrderDataFilter
	{
		ProductInfoForRecall = 1,
		ProductInfoLight = 2
	}

	/// <summary>
	/// Statuses of kitchen products that the kitchen screen shows.
	/// </summary>
	[Flags]
	public enum KitchenProductStatusFilter
	{
		Opened = 1,
		Progress = 2,
		Ready = 4,
		Service = 8,
		Recalled = 16,
		Recall = 32,
		Changed = 64
	}

	public enum KitchenServiceTypeFilter
	{
		None
	}

	public enum KitchenProductSortMode
	{
		Default
	}
}
