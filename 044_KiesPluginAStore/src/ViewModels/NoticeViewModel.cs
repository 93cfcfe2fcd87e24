/*
 * Shows a notice built from NoticeRequestArgs. Every close routed through the Close override
 * closes this popup and then opens the Promotion popup with the same args. The confirm command
 * takes that route. NotiType is filled from the notification title, the same as NotiTitle.
 */
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.ViewModels
{
	public partial class NoticeViewModel : LayerPopupViewModelBase
	{
		public string NotiType
		{
			get
			{
				return this._notiType;
			}
			set
			{
				this._notiType = value;
				base.OnPropertyChanged("NotiType");
			}
		}

		public string NotiTitle
		{
			get
			{
				return this._notiTitle;
			}
			set
			{
				this._notiTitle = value;
				base.OnPropertyChanged("NotiTitle");
			}
		}

		public string NotiDescription
		{
			get
			{
				return this._notiDescription;
			}
			set
			{
				this._notiDescription = value;
				base.OnPropertyChanged("NotiDescription");
			}
		}

		public ICommand ConfirmCommand
		{
			get
			{
				if (this._confirmCommand == null)
				{
					this._confirmCommand = new RelayCommand(delegate(object param)
					{
						this.OnConfirm(param);
					});
				}
				return this._confirmCommand;
			}
		}

		protected override void Close(object param)
		{
			// The incoming param is ignored; the base close always receives null.
			base.Close(null);
			base.OpenLayerPopup(LayerPopupName.Promotion, this._noticeRequestArgs);
		}

		/// <summary>
		/// With null args the texts stay empty and _noticeRequestArgs stays null, and that null is
		/// still passed on to the promotion popup.
		/// </summary>
		public NoticeViewModel(NoticeRequestArgs args)
		{
			if (args != null)
			{
				this.NotiType = args.NotificationTitle;
				this.NotiTitle = args.NotificationTitle;
				this.NotiDescription = args.NotificationContent;
				this._noticeRequestArgs = args;
			}
		}

		private void OnConfirm(object param)
		{
			this.Close(null);
		}

		private string _notiTitle = string.Empty;

		private string _notiDescription = string.Empty;

		private string _notiType = string.Empty;

		private NoticeRequestArgs _noticeRequestArgs;

		private RelayCommand _confirmCommand;
	}
}
