/*
 * A bottom bar for the media view of a message thumbnail. Its save, close and test-add buttons
 * raise btnEvent with the matching BottomBarButtonClick value as an int and false, and SetFileInfo
 * shows a file name and size text. A click with no subscriber does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.Widget.MessageViewer
{
    public partial class MessageThumbnailMediaBottom : UserControl, System.Windows.Markup.IComponentConnector
    {
        public event MediaBottomButtonEventHandler btnEvent;

        private void BtnSaveClick(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent(Convert.ToInt32(BottomBarButtonClick.SaveFileBtn), false);
            }
        }

        private void BtnMediaCloseClick(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent(Convert.ToInt32(BottomBarButtonClick.MediaCloseBtn), false);
            }
        }

        public MessageThumbnailMediaBottom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both texts are shown exactly as given, so the caller does any size formatting.
        /// </summary>
        public void SetFileInfo(string fileName, string fileInfo)
        {
            ui_textBlock_FileName.Text = fileName;
            ui_textBlock_Size.Text = fileInfo;
        }

        private void ui_test_Add_Click(object sender, RoutedEventArgs e)
        {
            if (btnEvent != null)
            {
                btnEvent(Convert.ToInt32(BottomBarButtonClick.AddTestBtn), false);
            }
        }
    }
}
