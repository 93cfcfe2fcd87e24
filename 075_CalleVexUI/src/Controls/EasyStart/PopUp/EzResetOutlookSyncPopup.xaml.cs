namespace CalleVex.UI.Controls.EasyStart.PopUp
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// EzResetOutlookSyncPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EzResetOutlookSyncPopup : UserControl
    {
        public EzResetOutlookSyncPopup()
        {
            // Builds the named elements declared in the XAML; they are null until this call
            // returns.
            this.InitializeComponent();
        }
    }
}
