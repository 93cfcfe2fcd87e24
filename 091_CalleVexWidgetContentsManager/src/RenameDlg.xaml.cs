/*
 * Shows a text box for renaming. EditName is the value passed in and out, and DlgResult tells
 * whether OK was pressed. On load the box is filled from EditName. OK copies the text back and
 * closes the hosting SubFrame, while cancel closes it without touching EditName.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// RenameDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RenameDlg : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to an empty string, so an unset EditName shows an empty text box.
        /// </summary>
        public static DependencyProperty EditNameProperty =
             DependencyProperty.Register("EditName", typeof(string), typeof(RenameDlg), new UIPropertyMetadata(""));
        #endregion Dependency Properties

        #region Properties
        public string EditName
        {
            get { return (string)GetValue(EditNameProperty); }
            set { SetValue(EditNameProperty, value); }
        }
        /// <summary>
        /// Until Loaded runs, this holds MessageBoxResult.None, the enum's default value.
        /// </summary>
        public MessageBoxResult DlgResult
        {
            get;
            private set;
        }
        #endregion Properties

        #region Ctors
        public RenameDlg()
        {
            InitializeComponent();

            Loaded += RenameDlg_Loaded;
        }
        #endregion Ctors

        #region Event Handlers
        private void RenameDlg_Loaded(object sender, RoutedEventArgs e)
        {
            InitControl();
        }
        #endregion Event Handlers

        #region Private Methods
        private void InitControl()
        {           
            // Reset to Cancel on every load, so a result from an earlier showing does not carry
            // over.
            DlgResult = MessageBoxResult.Cancel;
            ui_EditName.Text = EditName;
        }

        private void Close()
        {
            SubFrame subFrame = (SubFrame)GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
                subFrame.Close();
        }
        
        #endregion Private Methods

        #region Xaml Handlers
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            DlgResult = MessageBoxResult.OK;
            // EditName changes only on OK; after cancel it still holds the value shown at load.
            EditName = ui_EditName.Text;

            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DlgResult = MessageBoxResult.Cancel;
            Close();
        }
        #endregion Xaml Handlers
    }
}
