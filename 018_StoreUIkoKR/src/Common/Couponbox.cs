using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

using CalleVex.UI.Common;

namespace StoreUI_ko_KR.Common
{
	/// <summary>
	/// Backs four coupon text boxes that all read and write one shared field, so setting any one
	/// changes what all four return.
	/// </summary>
	public class Couponbox : INotifyPropertyChanged, IDataErrorInfo
	{
		private string coupon = string.Empty;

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
			get { return this.coupon; }
			set
			{
				this.coupon = value;
				OnPropertyChanged("Coupon2");
			}
		}
		public string Coupon3
		{
			get { return this.coupon; }
			set
			{
				this.coupon = value;
				OnPropertyChanged("Coupon3");
			}
		}
		public string Coupon4
		{
			get { return this.coupon; }
			set
			{
				this.coupon = value;
				OnPropertyChanged("Coupon4");
			}
		}



		#region IDataErrorInfo 멤버

		public string this[string columnName]
		{
			get
			{
				// Any property name containing "Coupon" is validated against the shared value, not
				// its own box.
				if (columnName.IndexOf("Coupon") > -1)
				{
					if (!IsVaildStr(this.coupon))
					{
						return string.Format("Coupon Text {0} : 숫자와 영대문자만 사용할수 있습니다.", this.coupon);
					}
				}
				return "";
			}
		}


		private bool IsVaildStr(string strText)
		{
			// Empty text matches because of "*", so a blank coupon reports no error; lowercase
			// letters fail.
			string strPattern = @"^[A-Z0-9]*$";
			return Regex.IsMatch(strText, strPattern);
		}


		public string Error
		{
			// Null means no object-level error; only per-property messages are produced.
			get { return null; }
		}
		#endregion
	}
}
