/*
 * Lets the user pick a destination category for sending one file to a connected device. The
 * connection and path come in through the constructor, and the first load selects the first
 * option. Transfer queues the download request on the dispatcher and closes the hosting
 * SubFrameInstance at once. Cancel only closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// SendToOption.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SendToOption : UserControl
    {
        #region Member
        IDeviceConnection _connection;
        string _filePath;

        public SubFrame SubFrameInstance { get; set; }

        #endregion

        #region Ctors
        /// <summary>
        /// SubFrameInstance must be assigned by the host before either button is clicked, since
        /// both buttons close through it.
        /// </summary>
        public SendToOption(IDeviceConnection connection, string filepath)
        {
            InitializeComponent();
            _connection = connection;
            _filePath = filepath;
            Loaded += SendToOption_Loaded;
            Unloaded += SendToOption_Unloaded;
        }
        #endregion Ctors

        #region Event Handler
        void SendToOption_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes on the first load, so a later reload of the control keeps the user's
            // choice.
            Loaded -= SendToOption_Loaded;

            ui_cbxOptionList.SelectedIndex = 0;
        }

        void SendToOption_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }
        #endregion Event Handler
        #region Method
        private void Button_TransferClick(object sender, RoutedEventArgs e)
        {
            string[] filePaths = new string[] { _filePath } ;
            int nIndex = ui_cbxOptionList.SelectedIndex;
            // The path and index are captured before queuing. The action runs later at ContextIdle
            // priority, after this handler has already closed the frame, and its 500 ms sleep runs
            // on the dispatcher thread.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                Thread.Sleep(500);
                int MyImage = 0;
                // Indexes 1 to 5 map to MyImage, MyPhoto, MyVideo, MyMusic and MyFile; any other
                // index, including 0, passes the enum value 0.
                if(nIndex == 1)                        
                {
                    MyImage = (int)CalleVex.Common.Data.PhotoInfo.MyImage.MyImage;
                }
                else if (nIndex == 2)
                {
                    MyImage = (int)CalleVex.Common.Data.PhotoInfo.MyImage.MyPhoto;
                }
                else if (nIndex == 3)
                {
                    MyImage = (int)CalleVex.Common.Data.PhotoInfo.MyImage.MyVideo;
                }
                else if (nIndex == 4)
                {
                    MyImage = (int)CalleVex.Common.Data.PhotoInfo.MyImage.MyMusic;
                }
                else if (nIndex == 5)
                {
                    MyImage = (int)CalleVex.Common.Data.PhotoInfo.MyImage.MyFile;
                }


                DeviceDownloadHelper.RequestDownloadForMyImage(_connection, filePaths, (CalleVex.Common.Data.PhotoInfo.MyImage)MyImage);
            }));            

            SubFrameInstance.Close();
        }

        private void Button_CancelClick(object sender, RoutedEventArgs e)
        {
            SubFrameInstance.Close();
        }
        #endregion
    }
}
