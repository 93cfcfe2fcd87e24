/*
 * Bottom bar of a message thumbnail that passes its button clicks to listeners and keeps a list of
 * the current message's attachment paths. Each click raises btnEvent with a BottomBarButtonClick
 * value cast to int, plus a checked flag. Whenever the DataContext changes, the path list is
 * rebuilt from the message's attached files and from each page's image, sound and video paths. SMS
 * messages and contexts that are not IMessageInfo leave the list empty. When paths were found, the
 * attachment button is shown, and clicking it opens a popup that lists them.
 */
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.MessageViewer
{
    /// <summary>
    /// Identifies the pressed button; its int value is the first argument that btnEvent listeners
    /// receive.
    /// </summary>
    public enum BottomBarButtonClick
    {
        SelectBtn,
        SendBtn,
        ForwordBtn,
        ReplyBtn,
        DeleteBtn,
        SaveLockBtn,
        SaveFileBtn,
        MediaCloseBtn,
        AddTestBtn
    }

    /// <summary>
    /// The second argument carries the select check box's state; every other button sends false.
    /// </summary>
    public delegate void TextBottomButtonEventHandler(int id, bool subChecked);
    public partial class MessageThumbnailTextBottom : UserControl
    {
        public event TextBottomButtonEventHandler btnEvent;
        /// <summary>
        /// Rebuilt on each DataContext change and handed to the attachment popup, so the popup
        /// always shows the currently bound message.
        /// </summary>
        private ObservableCollection<string> _attatchedPaths = new ObservableCollection<string>();

        public MessageThumbnailTextBottom()
        {
            InitializeComponent();

            // Rebuilding on DataContextChanged keeps the attachment list in step with whichever
            // message the control is bound to.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(MessageThumbnailTextBottom_DataContextChanged);
        }

        void MessageThumbnailTextBottom_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing first means an SMS or non-message context leaves an empty list, so no paths
            // from the previous message survive.
            _attatchedPaths.Clear();

            if (!(this.DataContext is IMessageInfo))
                return;

            var msgData = this.DataContext as IMessageInfo;
            if (msgData.MessageType == "SMS")
                return;

            try
            {
                if (msgData != null)
                {
                    // Attached files come first, then page media in page order; for example, one
                    // attached file plus a page with an image and a sound gives three paths, with
                    // the file first.
                    foreach (string fileName in msgData.Content.AttachedFileList)
                    {
                        _attatchedPaths.Add(fileName);
                    }

                    foreach (MessagePage page in msgData.Content.PageList)
                    {
                        if (page.HasImage)
                        {
                            _attatchedPaths.Add(page.ImageContentPath);
                        }
                        if (page.HasSound)
                        {
                            _attatchedPaths.Add(page.SoundContentPath);
                        }
                        if (page.HasVideo)
                        {
                            _attatchedPaths.Add(page.VideoContentPath);
                        }
                    }
                }

                // The button appears only when at least one path was collected.
                if (_attatchedPaths.Count > 0)
                    ui_btnAttachedList.Visibility = System.Windows.Visibility.Visible;
                else
                    ui_btnAttachedList.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch { }
        }

        private void CheckSelectBtnClick(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                // The check box's state after the click is passed on, so listeners can select or
                // deselect the message.
                btnEvent((int)BottomBarButtonClick.SelectBtn, this.ui_chbSelect.IsChecked.Value);
            }
        }

        private void DeleteBtnClick(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent((int)BottomBarButtonClick.DeleteBtn, false);                
            }
        }

        private void BtnReply_Click(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent((int)BottomBarButtonClick.ReplyBtn, false);
            }
        }

        private void BtnForword_Click(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent((int)BottomBarButtonClick.ForwordBtn, false);
            }
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent((int)BottomBarButtonClick.SendBtn, false);
            }
        }

        private void ui_btnAttachedList_Click(object sender, RoutedEventArgs e)
        {
            // The count check means an empty list opens no popup.
            if (_attatchedPaths.Count > 0)
            {
                MessageAttachedListPopup.PopupMessageAttachedListPopup(this, _attatchedPaths);
            }
        }
    }  
}
