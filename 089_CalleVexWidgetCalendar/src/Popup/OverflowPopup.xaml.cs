/*
 * Shows which kinds of calendar entries exceeded a device's limits and what each limit is. The
 * constructor only stores the model name, the overflow flags and the device profile. On first
 * load, InitControls fills in the model name and builds the message from the set flags, and
 * MakeOverflowList reads the limits from the device profile and binds one row per set flag. The
 * confirm button closes the SubFrame, which the caller must assign to SubFrameInstance beforehand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

using CalleVex.UI.Dialogs;

using CalleVex.Common.Resources;
using System.Collections.ObjectModel;

namespace CalleVex.Widget.Calendar.Popup
{	
	public partial class OverflowPopup : UserControl
    {

		#region Properties

		public SubFrame SubFrameInstance { get; set; }

		#endregion Properties

		#region Constructor

		private string _modelName = "";
		/// <summary>
		/// Flags are combined bitwise; each set bit adds a name to the message and a row to the
		/// list.
		/// </summary>
		private eOverFlowTypes _overflowTypes;
		private IDeviceProfile _deviceProfile;
		private bool _isLoaded = false;
		private bool _isAddWithoutOverflow;
		
		private ePIMSAppType _pimsType = ePIMSAppType.Calendar;

		/// <summary>
		/// isAddWithoutOverflow selects the Message3 ending instead of the Message2 ending.
		/// </summary>
		public OverflowPopup(string modelName, eOverFlowTypes overflowType, IDeviceProfile profile, ePIMSAppType pimsType, bool isAddWithoutOverflow = false)
		{
			this.InitializeComponent();
			this._modelName = modelName;
			this._overflowTypes = overflowType;
			this._deviceProfile = profile;
			this._pimsType = pimsType;
			this._isAddWithoutOverflow = isAddWithoutOverflow;

			Loaded += new RoutedEventHandler(OverflowPopup_Loaded);
			Unloaded += new RoutedEventHandler(OverflowPopup_Unloaded);
		}

		#endregion Constructor

		#region Event Handler

		void OverflowPopup_Unloaded(object sender, RoutedEventArgs e)
		{
			Loaded -= new RoutedEventHandler(OverflowPopup_Loaded);
			Unloaded -= new RoutedEventHandler(OverflowPopup_Unloaded);
		}

		void OverflowPopup_Loaded(object sender, RoutedEventArgs e)
		{
			// Prevents the text and list from being built again if Loaded fires more than once
			// before Unloaded.
			if (this._isLoaded)
			{
				return;
			}
			this._isLoaded = true;
			this.InitControls();
		}

		private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
		{
			this.SubFrameInstance.Close();
		}

		#endregion Event Handler

		#region private methods

		private void InitControls()
		{
			this.ui_tbkModelName.Text = this._modelName;
			this.ui_tbkContent.Text = this.ComposeContentString() + ( this._isAddWithoutOverflow ? Res.CMN_Overflow_Message3 : Res.CMN_Overflow_Message2 );
			this.MakeOverflowList();
		}

		/// <summary>
		/// _overflowTypes 값을 읽어서 문자열 만들기.
		/// </summary>
		private string ComposeContentString()
		{
			string strTypes = "";

			if ((this._overflowTypes & eOverFlowTypes.Appointment) == eOverFlowTypes.Appointment)
			{
				strTypes = Res.SCH_Event;
			}
			if ((this._overflowTypes & eOverFlowTypes.Anniversary) == eOverFlowTypes.Anniversary)
			{
				strTypes += (strTypes.Length > 0 ? ", " : "") + Res.SCH_MainWnd_CalTye_Anniversary;
			}
			if ((this._overflowTypes & eOverFlowTypes.Todo) == eOverFlowTypes.Todo)
			{
				strTypes += (strTypes.Length > 0 ? ", " : "") + Res.SCH_ToDo;
			}
			if ((this._overflowTypes & eOverFlowTypes.DDay) == eOverFlowTypes.DDay)
			{
				strTypes += (strTypes.Length > 0 ? ", " : "") + Res.SCH_DDays;
			}

			return string.Format(Res.CMN_Overflow_Message1, strTypes);
		}
		/// <summary>
		/// 리스트 아이템 만들기.
		/// </summary>
		private void MakeOverflowList()
		{
			ObservableCollection<OverflowListItem> list = new ObservableCollection<OverflowListItem>();
			DataFieldInfo info = null;
			int parsedMax = 0;
			int eventMax = 0;
			int todoMax = 0;
			int ddayMax = 0;

			// A value from this first field is the shared limit for both the appointment and
			// anniversary rows; a type-specific field is read only when this one is missing.
			info = this._deviceProfile.GetFieldInfo(589824);

			if (info != null)
			{
				// A non-numeric value leaves the limit at 0. For example, "100" is shown as 100
				// followed by the unit text.
				eventMax = int.TryParse(info.value, out parsedMax) ? parsedMax : 0;
			}
			else
			{
				// Appointment takes precedence when both flags are set, so its field value is then
				// shown on the anniversary row too.
				if ((this._overflowTypes & eOverFlowTypes.Appointment) == eOverFlowTypes.Appointment)
				{
					info = this._deviceProfile.GetFieldInfo(589825);
				}
				else if ((this._overflowTypes & eOverFlowTypes.Anniversary) == eOverFlowTypes.Anniversary)
				{
					info = this._deviceProfile.GetFieldInfo(589826);
				}

				if (info != null)
				{
					eventMax = int.TryParse(info.value, out parsedMax) ? parsedMax : 0;
				}
			}

			info = this._deviceProfile.GetFieldInfo(589830);
			if (info != null)
			{
				todoMax = int.TryParse(info.value, out parsedMax) ? parsedMax : 0;
			}

			info = this._deviceProfile.GetFieldInfo(589831);
			if (info != null)
			{
				ddayMax = int.TryParse(info.value, out parsedMax) ? parsedMax : 0;
			}

			if ((this._overflowTypes & eOverFlowTypes.Appointment) == eOverFlowTypes.Appointment)
			{
				list.Add(new OverflowListItem(Res.CMN_Max_Appointment, eventMax.ToString() + Res.CMN_Unit));
			}
			if ((this._overflowTypes & eOverFlowTypes.Anniversary) == eOverFlowTypes.Anniversary)
			{
				list.Add(new OverflowListItem(Res.CMN_Max_Annivesary, eventMax.ToString() + Res.CMN_Unit));
			}
			if ((this._overflowTypes & eOverFlowTypes.Todo) == eOverFlowTypes.Todo)
			{
				list.Add(new OverflowListItem(Res.CMN_Max_Todo, todoMax.ToString() + Res.CMN_Unit));
			}
			if ((this._overflowTypes & eOverFlowTypes.DDay) == eOverFlowTypes.DDay)
			{
				list.Add(new OverflowListItem(Res.CMN_Max_DDay, ddayMax.ToString() + Res.CMN_Unit));
			}

			// A new collection replaces any previous ItemsSource, so the rows match exactly the
			// current flags.
			this.ui_lbxList.ItemsSource = list;
		}
		#endregion private methods
    }

	/// <summary>
	/// One row of the overflow list: a resource title and the limit already formatted with its
	/// unit.
	/// </summary>
	public class OverflowListItem
	{
		public OverflowListItem(string itemTitle, string maxCount)
		{
			this.ItemTitle = itemTitle;
			this.MaxCount = maxCount;
		}
		public string ItemTitle { get; set; }
		public string MaxCount { get; set; }
	}
}
