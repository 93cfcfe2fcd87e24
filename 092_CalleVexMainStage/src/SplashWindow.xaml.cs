/*
 * Splash window that centers itself on the work area, stays on top of other windows and shows the
 * local version read through RegistryManager.
 */
using System.Windows;
using System.Windows.Controls;


using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace CalleVex.MainStage
{
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();

            this.Left = (SystemParameters.WorkArea.Width / 2 - this.Width / 2);
            this.Top  = (SystemParameters.WorkArea.Height / 2 - this.Height / 2);
            this.Topmost = true;

            this.ui_tbkVer.Text = string.Format("{0}: {1}", Res.CMN_Version, RegistryManager.LocalVersion);
        }
    }
}
