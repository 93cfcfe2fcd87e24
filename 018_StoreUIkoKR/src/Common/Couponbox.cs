/*
 * Holds four coupon codes for data binding, each property raising PropertyChanged under its own
 * name when set. WPF validation asks the IDataErrorInfo indexer about a property, and it returns
 * an error message when that box holds anything other than upper-case letters and digits.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

using CalleVex.UI.Common;

namespace StoreUI_ko_KR.Common
{
	/// <summary>
	/// Backs four coupon text boxes, each reading and writing its own field.
	/// </summary>
	public class Couponbox : INotifyPropertyChanged, IDataErrorInfo
	{
		private string coupon = string.Empty;
		private string coupon2 = string.Empty;
		private string coupon3 = string.Empty;
		private string coupon4 = string.Empty;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public string Coupon1
		{
			get { return this.coupon; }
			set
			{
				this.coupon = value;
				OnPropertyChanged("Coupon1");
			}
		}
		public string Coupon2
		{
			get { return this.coupon2; }
			set
			{
				this.coupon2 = value;
				OnPropertyChanged("Coupon2");
			}
		}
		public string Coupon3
		{
			get { return this.coupon3; }
			set
			{
				this.coupon3 = value;
				OnPropertyChanged("Coupon3");
			}
		}
		public string Coupon4
		{
			get { return this.coupon4; }
			set
			{
				this.coupon4 = value;
				OnPropertyChanged("Coupon4");
			}
		}



		#region IDataErrorInfo 멤버

		/// <summary>
		/// Returns an empty string when the value is valid. Names other than Coupon2, Coupon3 and
		/// Coupon4 fall through to the first field, so "Coupon1" checks coupon. A null assigned
		/// through a setter reaches Regex.IsMatch, which throws ArgumentNullException.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				// Any property name containing "Coupon" is validated against its own box's value.
				if (columnName.IndexOf("Coupon") > -1)
				{
					string value = columnName == "Coupon2" ? this.coupon2
						: columnName == "Coupon3" ? this.coupon3
						: columnName == "Coupon4" ? this.coupon4
						: this.coupon;
					if (!IsVaildStr(value))
					{
						return string.Format("Coupon Text {0} : 숫자와 영대문자만 사용할수 있습니다.", value);
					}
				}
				return "";
			}
		}


		private bool IsVaildStr(string strText)
		{
			// The star lets an empty box pass, so the initial empty fields raise no error. For
			// example, "AB12" matches and "ab12" does not.
			string strPattern = @"^[A-Z0-9]*$";
			return Regex.IsMatch(strText, strPattern);
		}


		/// <summary>
		/// Returning null reports no object-level error; only per-property messages come from the
		/// indexer.
		/// </summary>
		public string Error
		{
			get { return null; }
		}
		#endregion
	}
}
