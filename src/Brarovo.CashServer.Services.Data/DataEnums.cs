using System;

namespace Brarovo.CashServer.Services.Data
{
	/// <summary>
	/// Where a product search looks.
	/// </summary>
	[Flags]
	public enum ProductSearchScopes
	{
		Nomenclature = 1,
		Barcode = 2,
		NomenclatureNumber = 4
	}

	public enum ProductProcessingStatus
	{
		Opened
	}

	/// <summary>
	/// What a new delivery opens for editing.
	/// </summary>
	public enum DeliveryEditMode
	{
		DeliveryProperties
	}
}
