/*
 * Shows a popup with two combo boxes for the default download settings. The caller sets
 * RemainedPost and AutoDownload before the control loads, and they preselect the matching entries.
 * The confirm button writes the chosen values back into those same properties. Both buttons report
 * OK or Cancel to the hosting MessageBoxFrame and then close the popup, so the properties hold new
 * values only after an OK result.
 */
namespace CalleVex.Widget.PodCast.View.Popup
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.Widget.PodCast.Common;
    using CalleVex.Widget.PodCast.Controls;

    /// <summary>
    /// DefaultDownloadSetting.xaml에 대한 상호 작용 논리.
    /// </summary>
    public partial class DefaultDownloadSetting : UserControl
    {
        public int RemainedPost { get; set; }

        public int AutoDownload { get; set; }

        public DefaultDownloadSetting()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
            ui_btnConrifm.Click += new RoutedEventHandler(OnConrifmClick);
            ui_btnCancel.Click += new RoutedEventHandler(OnCancelClick);
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Detaching here means the lists are built once, even if the control is loaded again.
            this.Loaded -= new RoutedEventHandler(OnLoaded);

            List<CbbItem> cbbRemainedPost = new List<CbbItem>();
            CbbItem item;
            // Produces six entries with values 0, 10, 20, 30, 40 and 50. Value 0 gets the ALLPOST
            // label, and each other entry gets the NEWITEMS format filled with its number.
            for (int i = 0; i <= 50; i += 10)
            {
                item = new CbbItem();
                item.ItemValue = i;

                if (i == 0)
                {
                    item.ItemString = PodcastConstFactory.ALLPOST;
                }
                else
                {
                    item.ItemString = string.Format(PodcastConstFactory.NEWITEMS, i);
                }
                cbbRemainedPost.Add(item);
            }
            ui_cbbRemainedPost.ItemsSource = cbbRemainedPost;
            ui_cbbRemainedPost.SelectedValue = RemainedPost;

            List<CbbItem> cbbAutoDownload = new List<CbbItem>();

            item = new CbbItem();
            item.ItemValue = 0;
            item.ItemString = PodcastConstFactory.NOTDOWNLOAD;
            cbbAutoDownload.Add(item);

            // Together with the fixed entries before and after this loop, the auto-download list
            // holds values 0, 1, 3, 5 and 10, in that order.
            for (int i = 1; i <= 5; i += 2)
            {
                item = new CbbItem();
                item.ItemValue = i;
                item.ItemString = string.Format(PodcastConstFactory.NEWITEMS, i);
                cbbAutoDownload.Add(item);
            }

            item = new CbbItem();
            item.ItemValue = 10;
            item.ItemString = string.Format(PodcastConstFactory.NEWITEMS, item.ItemValue);
            cbbAutoDownload.Add(item);

            ui_cbbAutoDownload.ItemsSource = cbbAutoDownload;
            ui_cbbAutoDownload.SelectedValue = AutoDownload;
        }

        /// <summary>
        /// Reports Cancel and closes, leaving RemainedPost and AutoDownload unchanged.
        /// </summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            MessageBoxFrame msgBox = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;

            if (msgBox != null)
            {
                msgBox.ReturnMessageBoxResult = MessageBoxResult.Cancel;
            }
            PopupHelper.Close(this);
        }

        private void OnConrifmClick(object sender, RoutedEventArgs e)
        {
            MessageBoxFrame msgBox = this.GetValue(DependencyProperties.MainSubFrameProperty) as MessageBoxFrame;

            if (msgBox != null)
            {
                msgBox.ReturnMessageBoxResult = MessageBoxResult.OK;
            }

            // When nothing is selected, Convert.ToInt32 turns the null SelectedValue into 0.
            RemainedPost = Convert.ToInt32(ui_cbbRemainedPost.SelectedValue);
            AutoDownload = Convert.ToInt32(ui_cbbAutoDownload.SelectedValue);

            PopupHelper.Close(this);
        }
    }
}
