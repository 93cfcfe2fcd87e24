/*
 * Builds the message widget's main view model with two workspaces, one for the device and one for
 * the PC, and links each workspace to the other.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using System.Windows;

namespace CalleVex.Widget.MessageViewer.ViewModel
{
    internal class MessageViewerMainViewModel : PimsMainViewModelBase
    {
        public MessageViewerMainViewModel(IPimsWidget pimsWidget)
            : base(pimsWidget)
        {
            PimsType = ePIMSAppType.App_Message;

            // The device tab is created first and made active, so it is the selected workspace
            // when the view opens.
            var deviceVM = CreateWorkSpaces(Res.CTM_Device, true, true);
            deviceVM.IsProgressbarDynamic = true;

            var computerVM = CreateWorkSpaces(Res.SCH_PC, false, false);

            // Cross-linking can only happen after both workspaces exist; it gives each one a
            // reference to its counterpart.
            deviceVM._theOther = computerVM;
            computerVM._theOther = deviceVM;
        }

        /// <summary>
        /// Workspaces are appended in call order, and only those created with isActive set are made
        /// the active workspace.
        /// </summary>
        public PimsWorkspaceViewModel CreateWorkSpaces(string tabDisplayName, bool isDevice, bool isActive)
        {
            PimsWorkspaceViewModel viewModel = new MessageViewerWorkspaceViewModel(_widget, tabDisplayName, isDevice);
            Workspaces.Add(viewModel);
            if (isActive)
            {
                SetActiveWorkspace(viewModel);
            }
            return viewModel;
        }
    }
}
