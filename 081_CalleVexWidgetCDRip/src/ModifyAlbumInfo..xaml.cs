/*
 * Lets the user edit a ripped album's details in a dialog hosted by a SubFrame. The view binds to
 * a view model built on a clone of the given album, so edits go to the copy. OK and Cancel record
 * their result on the host frame, cast to MessageBoxFrame, then call CloseWindow. Text blocks that
 * load empty show the unknown-value resource text.
 */
using System;
using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using System.Windows;
using CalleVex.Common.Resources;
using System.Windows.Threading;

namespace CalleVex.Widget.CDRip
{
    /// <summary>
    /// ModifyAlbumInfo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ModifyAlbumInfo : UserControl
    {
        #region Private Properties
        private RippingAlbum OriginalAlbumInfo { get; set; }
        #endregion

        #region Properties
        public AlbumItemViewModel ViewModel { get; set; }
        #endregion

        #region Constructor & Finalizer

        public ModifyAlbumInfo(RippingAlbum albumInfo)
        {
            this.InitializeComponent();

            OriginalAlbumInfo = albumInfo;
            // The view model wraps the clone, not the album passed in; OriginalAlbumInfo keeps the
            // reference that was received.
            this.ViewModel = new AlbumItemViewModel(albumInfo.Clone() as RippingAlbum);
            this.DataContext = this.ViewModel;
        }


        #endregion

        #region Event Handlers
        void CloseWindow()
        {
            Action OnWorkThread = () =>
            {
                // Close the diaglog.
                var sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);

                // Dispatcher.CurrentDispatcher is the calling thread's dispatcher. When it is not
                // the application's, the close is queued on the UI dispatcher; otherwise the frame
                // closes at once. In both paths a null frame is left open.
                if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (System.Action)(() =>
                    {
                        if (sub != null)
                            sub.Close();
                    }));
                else if (sub != null)
                    sub.Close();
            };

            OnWorkThread();
        }

        private void Artist_TextChanged(object sender, EditableTextChangedEventArgs e)
        {
        }

        private void Title_TextChanged(object sender, EditableTextChangedEventArgs e)
        {
        }
        #endregion

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            var sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            var ub = sub as MessageBoxFrame;
            // The result is set before CloseWindow so the frame already carries it when it closes.
            ub.ReturnMessageBoxResult = MessageBoxResult.OK;
            CloseWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            var sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            var ub = sub as MessageBoxFrame;
            ub.ReturnMessageBoxResult = MessageBoxResult.Cancel;
            CloseWindow();
        }

        private void EditableTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            var evt = sender as EditableTextBlock;
            // Only text that is exactly empty is replaced; whitespace-only text is kept as is.
            if (evt != null && evt.Text.Equals(string.Empty))
                evt.Text = Res.CDR_Unknown;
        }

    }
}
