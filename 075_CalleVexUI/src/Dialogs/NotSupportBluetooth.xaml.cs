/*
 * Message dialog whose body and button text come from Res on load. Loading sets the shared
 * ServiceManager.SearchPopped flag; OK clears it and closes the SubFrame that contains this
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Dialogs
{
    public partial class NotSupportBluetooth : UserControl
    {
        public NotSupportBluetooth()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The flag is cleared before Close. The cast assumes the control sits inside a SubFrame;
        /// otherwise Close is called on null.
        /// </summary>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        { 
            ServiceManager.SearchPopped = false; 
            ((SubFrame)VisualTreeSearch.FindByParentType(this, typeof(SubFrame))).Close();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ServiceManager.SearchPopped = true; 

            ui_tbkBody.Text = Res.DWS_MSG_NOTSUPPORT_BT;
            ui_btnOK.Content = Res.CMN_Confirm;
        }
    }
}
