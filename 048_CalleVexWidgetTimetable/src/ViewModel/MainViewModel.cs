/*
 * Builds the timetable widget's main view model. It sets the program language from the registry
 * culture, creates a device workspace and a PC workspace that point at each other, and chooses
 * which one is active. It also intercepts workspace responses. SAVE_DONE shows a completion popup
 * and, on success, hands the saved service to the workspace; every other action goes to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.Timetable.ViewModel
{
    /// <summary>
    /// Coarse language group derived from the culture string in the constructor.
    /// </summary>
    public enum ProgramLanguage
    {
        Korea,
        China,
        Other
    };

    internal class MainViewModel : PimsMainViewModelBase
    {
        /// <summary>
        /// Shared by all instances. It stays Korea until a constructor reads a non-empty culture.
        /// </summary>
        public static ProgramLanguage _programLanguage = ProgramLanguage.Korea;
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


        /// <summary>
        /// Open-file dialog filter: a description, then a pipe, then the list of patterns.
        /// </summary>
        public static string SupportPhotoImageFormat = "(*.jpg;*.png;*.bmp) |*.jpg; *.png; *.bmp";
        public static List<string> delGroupPopupString = new List<string> { "그룹을 삭제하시겠습니까?", "그룹만 삭제하고 연락처를 미지정으로 이동", "그룹과 연락처 모두를 삭제" };

        public MainViewModel(IPimsWidget pimsWidget, bool isDeviceTabActive)
          : base(pimsWidget)
        {
                Log("");

                string culture = "";
                // An empty culture leaves ProgramLanguage unchanged. For example, zh-TW maps to
                // China and en-US maps to Other.
                if ((culture = RegistryManager.LanguageCulture) != String.Empty)
                {
                    try
                    {
                        if (culture == "ko-KR")
                        {
                            MainViewModel.ProgramLanguage = ProgramLanguage.Korea;
                        }
                        else if (culture == "zh-CN" || culture == "zh-TW")
                        {
                            MainViewModel.ProgramLanguage = ProgramLanguage.China;
                        }
                        else
                        {
                            MainViewModel.ProgramLanguage = ProgramLanguage.Other;
                        }
                    }
                    catch
                    {
                        MainViewModel.ProgramLanguage = ProgramLanguage.Korea;
                    }
                }

                // The device workspace is created active, so it is the default tab.
                PimsWorkspaceViewModel deviceWorkspace = CreateWorkSpaces(Res.DBR_Device, true, true);
                deviceWorkspace.IsProgressbarDynamic = true;
              
                
                PimsWorkspaceViewModel pcWorkspace = CreateWorkSpaces(Res.SCH_PC, false, false);

                // When the device tab is not wanted, the PC workspace is activated once both
                // workspaces exist. Its selection-changed logic is then run once explicitly.
                if (isDeviceTabActive == false)
                {
                    Log("isDeviceTabActive == false");
                    SetActiveWorkspace(pcWorkspace);
                    pcWorkspace.OnSelectionChanged();
                }

                // These cross-links let each workspace reach its counterpart.
                deviceWorkspace._theOther = pcWorkspace;
                pcWorkspace._theOther = deviceWorkspace;
                
 
        }

        /// <summary>
        /// Appends a timetable workspace to Workspaces in creation order and activates it if asked.
        /// It is returned typed as the base workspace.
        /// </summary>
        public PimsWorkspaceViewModel CreateWorkSpaces(string tabDisplayName, bool isDevice, bool isActive)
        {
            Log("");
            var workspace = new TimetableWorkSpaceViewModel(_widget, tabDisplayName, isDevice);

            Workspaces.Add(workspace);

            if (isActive == true)
            {
                SetActiveWorkspace(workspace);
            }
            return workspace;
        }

     


    

        protected override void OnWorkSpaceResponse(object sender, EventArgs e)
        {
            Log("");
            PimsWorkspaceViewModel workspace = sender as PimsWorkspaceViewModel;
            GetTheOtherOne(workspace);


            // This is a direct cast, so any EventArgs that is not a LocalEventArgs throws here.
            PimsWorkspaceViewModel.LocalEventArgs localEventArgs = (PimsWorkspaceViewModel.LocalEventArgs)e;

            switch (localEventArgs.action)
            {
                case PimsWorkspaceViewModel.ActionType.SAVE_DONE:
                    {
                        // A service with a device connection counts as a device save. Only then is
                        // its phone number passed to the popup.
                        bool isDevice = localEventArgs.service.DeviceConnection != null ? true : false;
                        string contents = isDevice ? localEventArgs.service.PhoneNumber : "";

                        SupportFieldDataItems eventArgs = new SupportFieldDataItems();
                        // Field support parsed from the service's device profile for the app is
                        // passed to the popup.
                        eventArgs = SupportFieldDataItems.AnalyzeProfile(localEventArgs.service.DeviceProfileForApp, null);

                        ProgressDlgResult operationResult = workspace.CompletePopup(ePIMSAppType.SCH, WorkType.SAVE_DONE, (isDevice == true) ? SavingTargetType.Device : SavingTargetType.PC,
                            (isDevice == true) ? Res.PHB_GuideText_CompleteSavingPhonebook : Res.PHB_GuideText_CompleteSavingPhonebookToPc,
                            localEventArgs.service.DisplayName,
                            contents, null, null, true, eventArgs, localEventArgs.service.MergedNumber);

                        //성공시에만.
                        if (operationResult == ProgressDlgResult.OK)
                        {
                            // Only an OK result hands the service to the workspace and activates
                            // the workspace that raised the event.
                            workspace.SetService(localEventArgs.service);

                            SetActiveWorkspace(sender as PimsWorkspaceViewModel);


                        }
                        else
                        {
                            // For any result other than OK, a PC workspace's service is disposed
                            // and cleared, while a device workspace keeps its service. In both
                            // cases the method returns, so the base handler is skipped.
                            if (workspace.IsDevice == false)
                            {
                                ((IDisposable)localEventArgs.service).Dispose();
                                localEventArgs.service = null;
                            }
                            return;
                        }
                    }
                    break;

                default:
                    // All other actions fall through to the base class handling.
                    base.OnWorkSpaceResponse(sender, e);
                    break;
            }
        }
    }

}
