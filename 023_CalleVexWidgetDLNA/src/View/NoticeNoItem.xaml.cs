/*
 * A notice control with a single behavior: its button asks the shared DirectoryListViewModel
 * instance to add a folder.
 */
namespace CalleVex.Widget.DLNA.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using CalleVex.Widget.DLNA.ViewModels;
    using System.Windows.Threading;
    using System.Windows.Media.Effects;
    using CalleVex.Widget.DLNA.Util;

    public partial class NoticeNoItem : UserControl
    {
        #region 新增資料夾 Click
        public NoticeNoItem()
        {
            InitializeComponent();
        }

        private void Button_Click_ADD_FOLDER(object sender, RoutedEventArgs e)
        {
            // All folder-adding work, including any dialog, is done by the view model; this
            // control only forwards the click.
            DirectoryListViewModel.Instance.addFolder();
        }
        #endregion

    }
}
