/*
 * Represents one selectable upload choice, pairing a WebApiType with an EContentsType and carrying
 * checked and logged-in state plus display text. Each setter compares values before assigning, so
 * notifications are raised only for real changes.
 */
using System;
using Kies.MVVM;
using System;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;

namespace Kies.MainFrame
{
	public class ToWebItem : ViewModelBase
	{
		private bool _IsChecked;
		private bool _IsLoggedin = true;
		private WebApiType _Type;
		private EContentsType _ContentType;

		public bool IsChecked
		{
			get
			{
				return _IsChecked;
			}
			set
			{
				if (_IsChecked != value)
				{
					_IsChecked = value;
					OnPropertyChanged("IsChecked");
				}
			}
		}
		public WebApiType Type
		{
			get
			{
				return _Type;
			}
			set
			{
				if (_Type != value)
				{
					_Type = value;
					OnPropertyChanged("Type");
				}
			}
		}
		public EContentsType ContentType
		{
			get
			{
				return _ContentType;
			}
			set
			{
				if (_ContentType != value)
				{
					_ContentType = value;
					OnPropertyChanged("ContentType");
				}
			}
		}
		public bool IsLoggedin
		{
			get
			{
				return _IsLoggedin;
			}
			set
			{
				if (_IsLoggedin != value)
				{
					_IsLoggedin = value;
					OnPropertyChanged("IsLoggedin");
					// AccountImage has no backing state, so a login change announces it explicitly
					// so that readers fetch it again.
					OnPropertyChanged("AccountImage");
				}
			}
		}
		public string AccountImage
		{
			get
			{
				return "";
			}
		}
		/// <summary>
		/// Because _IsLoggedin starts true, a new item returns the fixed literal until IsLoggedin
		/// is set to false. After that it returns Res.MNU_ToWebLogin.
		/// </summary>
		public string AccountText
		{
			get
			{
				string text = "";
				if (false == IsLoggedin)
				{
					text = Res.MNU_ToWebLogin;
				}
				else
				{
					text = "계정 변경";
				}
				return text;
			}
		}
		public string PhotoToolTip
		{
			get
			{
				// For example, if Res.MNU_Photo were Photo, the tooltip would read Photo: jpg,
				// png, gif.
				return Res.MNU_Photo + ": jpg, png, gif";
			}
		}
		public string VideoToolTip
		{
			get
			{
				return Res.MNU_Video + ": avi, wmv, mpg";
			}
		}
		public ToWebItem()
		{
			;
		}
		public ToWebItem(WebApiType _type, EContentsType _contentType)
		{
			this.Type = _type;
			this.ContentType = _contentType;
		}
	}
}
