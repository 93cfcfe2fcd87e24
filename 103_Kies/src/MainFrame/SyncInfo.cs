/*
 * Tracks one sync target, its last sync date text, folder path and a delete-on-sync option, and
 * reports changes to that option through the CheckChanged event.
 */
using System;
using Kies.MVVM;
using System;
using System.Windows;
using Kies.Locale.Resources;
using Kies.UI.UserContorlBar;

namespace Kies.MainFrame
{
	[Serializable]
	public class SyncInfo : ViewModelBase
	{
		private string _Target;
		private string _LastSyncDate;
		private string _Folderpath;
		private bool _IsDeleteSync;
		private bool _IsSyncInfoListValid = true;

		public event CheckBoxchangeDelegate CheckChanged;

		public bool IsSyncInfoListValid
		{
			// The getter ignores _IsSyncInfoListValid and compares LastSyncDate with the
			// no-history resource text. A target built with a name reads false until LastSyncDate
			// is set to other text, and LastSyncDate must not be null here because ToString is
			// called on it.
			get
			{
				if (this.LastSyncDate.ToString() == Res.MNU_Synchistorynon)
				{
					return false;
				}
				else
				{
					return true;
				}

			}
			set
			{
				_IsSyncInfoListValid = value;
				OnPropertyChanged("IsSyncInfoListValid");
			}
		}
		public string Target
		{
			get
			{
				return _Target;
			}
			set
			{
				_Target = value;
				OnPropertyChanged("Target");
			}
		}
		public string LastSyncDate
		{
			get
			{
				return _LastSyncDate;
			}
			set
			{
				_LastSyncDate = value;
				OnPropertyChanged("LastSyncDate");
			}
		}
		public string Folderpath
		{
			get
			{
				return _Folderpath;
			}
			set
			{
				_Folderpath = value;
			}
		}

		public bool IsDeleteSync
		{
			get
			{
				return _IsDeleteSync;
			}
			set
			{
				_IsDeleteSync = value;
				if (CheckChanged != null)
					CheckChanged();
			}
		}

		/// <summary>
		/// Setting IsDeleteSync fires only CheckChanged; this method adds the property notification
		/// after the event.
		/// </summary>
		public void SetIsDeleteSync(bool val)
		{
			this.IsDeleteSync = val;
			OnPropertyChanged("IsDeleteSync");
		}



		public SyncInfo()
		{
		}

		/// <summary>
		/// No handler can be attached yet, so SetIsDeleteSync(false) here only raises the property
		/// notification.
		/// </summary>
		public SyncInfo(string Target)
		{
			this.Target = Target;
			LastSyncDate = Res.MNU_Synchistorynon;
			Folderpath = "";
			SetIsDeleteSync(false);
		}
	}
}
