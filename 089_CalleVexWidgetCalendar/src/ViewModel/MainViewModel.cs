/*
 * Builds the calendar widget's two tabs and maps the registry language culture to a static
 * ProgramLanguage. The constructor creates an active device tab and a PC tab, optionally switches
 * to the PC tab, and links each tab to the other through _theOther. OnWorkSpaceResponse handles
 * the SetAccountService action by showing a completion popup and adopting the service on OK, and
 * passes every other action to the base class.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;


namespace CalleVex.Widget.Calendar.ViewModel
{
	public enum ProgramLanguage
	{
		Korea = 0,
		China = 1,
		Other = 2
	};

    public class MainViewModel : PimsMainViewModelBase
    {
		#region Properties

		/// <summary>
		/// Static, so the value is shared by all instances and the most recently constructed view
		/// model's culture wins; an empty culture leaves it unchanged.
		/// </summary>
		public static ProgramLanguage _programLanguage;

		/// <summary>
		/// 프로그램 언어
		/// </summary>
		public static ProgramLanguage ProgramLanguage
		{
			get
			{
				return _programLanguage;
			}

			set
			{
				_programLanguage = value;
			}
		}

		#endregion Properties

		#region public 메서드

		public MainViewModel(IPimsWidget pimsWidget, bool isDeviceTabActive)
			: base(pimsWidget)
		{
			Log();

			string languageType = string.Empty;

			if ((languageType = RegistryManager.LanguageCulture) != string.Empty)
			{
				try
				{
					// Only ko-KR maps to Korea, and only zh-CN or zh-TW to China; any other
					// non-empty culture becomes Other, and the catch falls back to Korea.
					if (languageType == "ko-KR")
					{
						ProgramLanguage = ProgramLanguage.Korea;
					}
					else if (languageType == "zh-CN" || languageType == "zh-TW")
					{
						ProgramLanguage = ProgramLanguage.China;
					}
					else
					{
						ProgramLanguage = ProgramLanguage.Other;
					}
				}
				catch
				{
					ProgramLanguage = ProgramLanguage.Korea;
				}
			}

			// 탭 추가
			PimsWorkspaceViewModel deviceTab = CreateWorkSpaces(Res.DBR_Device, true, true);
			deviceTab.IsProgressbarDynamic = true;
			PimsWorkspaceViewModel pcTab = CreateWorkSpaces(Res.SCH_PC, false, false);

			// The device tab was activated when it was created, so here the PC tab is activated
			// instead and told that its selection changed.
			if (false == isDeviceTabActive)
			{
				Log("isDeviceTabActive == false");
				SetActiveWorkspace(pcTab);
				pcTab.OnSelectionChanged();
			}

			deviceTab._theOther = pcTab;
			pcTab._theOther = deviceTab;
		}

		#endregion public 메서드

		#region private 메서드

		public PimsWorkspaceViewModel CreateWorkSpaces(string tabDisplayName, bool isDevice, bool isActive)
		{
			Log();
			PimsWorkspaceViewModel workspaceViewModel = new CalendarWorkSpaceViewModel(_widget, tabDisplayName, isDevice);

			// Every workspace is added to the base list, whether or not it becomes active.
			base.Workspaces.Add(workspaceViewModel);

			if (isActive)
			{
				SetActiveWorkspace(workspaceViewModel);
			}

			return workspaceViewModel;
		}
		#endregion private 멤버 메서드

		#region Virtual Event Handler for Base

		protected override void OnWorkSpaceResponse(object sender, EventArgs e)
		{
			Log();
			PimsWorkspaceViewModel vm = sender as PimsWorkspaceViewModel;

			PimsWorkspaceViewModel relativeVm = GetTheOtherOne(vm);

			PimsWorkspaceViewModel.LocalEventArgs eArgs = (PimsWorkspaceViewModel.LocalEventArgs)e;
			
			switch (eArgs.action)
			{
				case PimsWorkspaceViewModel.ActionType.SetAccountService:
					{
						// A non-null DeviceConnection selects the device title, target type and
						// phone number; otherwise the PC variants and an empty number are used.
						bool isConnection = eArgs.service.DeviceConnection != null;
						string title = isConnection == true ? Res.PHB_GuideText_CompleteSavingPhonebook : Res.PHB_GuideText_CompleteSavingPhonebookToPc;
						string phoneNumber = isConnection == true ? eArgs.service.PhoneNumber : "";

						SupportFieldDataItems supportFieldDataItems = new SupportFieldDataItems();
						supportFieldDataItems = SupportFieldDataItems.AnalyzeProfile(eArgs.service.DeviceProfileForApp, null);

						// For the PC tab, a file name containing .vcf or .csv returns before any
						// popup is shown, leaving the service untouched.
						if (false == vm.IsDevice && true == eArgs.service.FileName.ToLower().Contains(".vcf"))
						{
							return;
						}
						if (false == vm.IsDevice && true == eArgs.service.FileName.ToLower().Contains(".csv"))
						{
							return;
						}

						CalleVex.UI.Dialogs.ProgressDlgResult result = vm.CompletePopup(CalleVex.UI.Dialogs.ePIMSAppType.Calendar, CalleVex.UI.Dialogs.WorkType.Save,
							(isConnection == true ? CalleVex.UI.Dialogs.SavingTargetType.Device : CalleVex.UI.Dialogs.SavingTargetType.PC), 
							title, eArgs.service.DisplayName, phoneNumber, null, null, true, supportFieldDataItems, eArgs.service.MergedNumber);

						// On OK, the service is handed to the workspace and its tab is activated.
						// On any other result, a PC tab disposes and clears the service, while a
						// device tab keeps it.
						if (result == CalleVex.UI.Dialogs.ProgressDlgResult.OK)
						{
							vm.SetService(eArgs.service);
							SetActiveWorkspace(sender as PimsWorkspaceViewModel);
						}
						else if (vm.IsDevice == false)
						{
							eArgs.service.Dispose();
							eArgs.service = null;
						}
					}
					break;

				default:
					base.OnWorkSpaceResponse(sender, e);
					break;
			}
		}
		#endregion  Virtual Event Handler
    }
}
