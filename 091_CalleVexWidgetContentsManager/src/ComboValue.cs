/*
 * Pairs a display string with an item value. ToString returns only the display string, so a list
 * control that shows items by ToString shows DisplayValue while ItemValue travels along unseen.
 */
using System;

namespace CalleVex.Widget.ContentsManager
{
	public class ComboValue : System.Object
	{
		string displayValue;

		public string DisplayValue
		{
			get	{ return displayValue; }
			set	{ displayValue = value; }
		}

		string itemValue;

		public string ItemValue
		{
			get	{ return itemValue; }
			set	{ itemValue = value; }
		}

		public ComboValue( string displayValue, string itemValue )
		{
			this.displayValue = displayValue;
			this.itemValue	= itemValue;
		}
		/// <summary>
		/// 此Object代表的 System.String。
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return displayValue;
		}
	};
}
