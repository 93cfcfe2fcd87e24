/*
 * Hosts the body of a popup for moving PIM data to a device. It implements the popup-frame
 * contract (result, close and title events) and puts keyboard focus on the confirm button once
 * loaded. Its CurrentHeight property adds up the rendered heights of the visible sections plus
 * fixed spacing, so a host can size the popup to its content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Kies.Interface.Framework;


namespace DeviceHost.Popup
{
    /// <summary>
    /// Interaction logic for TransferPIMsDataToDevice.xaml
    /// </summary>
    public partial class TransferPIMsDataToDevice : UserControl, IPopupFrame, IResizableHeightUserControl
    {
        #region IPopupFrame member

        public MessageBoxResult Result { get; set; }

        public event Kies.UI.Dialogs.Close Closed;

        public void Close()
        {
            // Closed is invoked without a null check, so a handler must be attached before Close
            // is called.
            Closed();
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        public bool DialogResult { get; set; }

        #endregion

        #region public method

        public TransferPIMsDataToDevice()
        {
            InitializeComponent();
            // Focus is set in Loaded because the button cannot take focus before it is part of the
            // visual tree.
            this.Loaded += new RoutedEventHandler(TransferPIMsDataToDevice_Loaded);
        }

        void TransferPIMsDataToDevice_Loaded(object sender, RoutedEventArgs e)
        {
            btn_Confirm.Focus();
        }

        public double CurrentHeight
        {
            get
            {
                double defHeight = 0;

                if (!string.IsNullOrEmpty(ui_tbBodyText.Text))
                    defHeight += Math.Round(ui_tbBodyText.ActualHeight);

                if (this.dpl_HighDock.Visibility == System.Windows.Visibility.Visible)
                {
                    defHeight += Math.Round(this.ui_rdbAllTransfer.ActualHeight) + 8;
                    defHeight += Math.Round(this.dpl_HighDock.ActualHeight);
                }
                else
                {
                    // When the dock is hidden, a fixed 2 takes the place of the radio button and
                    // dock heights.
                    defHeight += 2;
                }

                if (this.ui_stpFieldInfo.Visibility == System.Windows.Visibility.Visible)
                    defHeight += Math.Round(this.ui_stpFields.ActualHeight) + 19;

                if (this.ui_tgbCalendar.IsChecked == true)
                    defHeight += 112;

                if (this.ui_tgbTodo.Visibility == System.Windows.Visibility.Visible)
                    defHeight += Math.Round(this.ui_tgbTodo.ActualHeight) + 9;

                if (this.ui_tgbTodo.IsChecked == true)
                    defHeight += 112;

                if (this.ui_tgbDDay.Visibility == System.Windows.Visibility.Visible)
                    defHeight += Math.Round(this.ui_tgbDDay.ActualHeight) + 9;

                if (this.ui_tgbDDay.IsChecked == true)
                    defHeight += 112;

                defHeight += Math.Round(this.stp_ButtonArea.ActualHeight);

                defHeight += 12;

                return Math.Round(defHeight);
            }
        }

        #endregion
    }
}
