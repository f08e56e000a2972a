/*
 * Declares two enums that fix numeric codes for invoice kinds and for the line items of red-letter
 * invoice confirmations.
 */
namespace Com.Alritec.Printer.Alritec.Util
{
	// 发票种类枚举
	public enum INV_TYPE
	{
		INV_SPECIAL = 0,
		INV_COMMON = 1,
		INV_WASTE = 2,
		INV_OTHER = 3,
		INV_TRANSPORTATION = 11,
		/// <summary>
		/// Implicitly 12, with later members continuing as 13 through 16.
		/// </summary>
		INV_VEHICLESALES,
		INV_PTDZ,
		INV_ZYDZ,
		INV_JSFP,
        INV_SECONDCAR
	}

	// 红字发票确认单发票行性质枚举
	public enum ITEM_ACTION
	{
		ITEM_TOTAL = 0,
		ITEM_PLUS = 1,
		ITEM_MINUS = 2,
		ITEM_PLUS_WASTE = 3,
		ITEM_MINUS_WASTE = 4
	}
}
