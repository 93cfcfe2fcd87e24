/*
 * Popup that lists the items that failed to sync for lack of storage, with their count and total
 * size. The constructor fills the list from the item-to-size dictionary, and the Loaded event puts
 * focus on the Confirm button. Confirm sets Result to OK and raises Closed. CurrentHeight gives
 * the host a height that grows when the ui_tgb toggle is checked.
 */
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class SyncFailedLackingStorage : UserControl, IPopupFrame, IResizableHeightUserControl
    {
        public event Close Closed;
        public event SetTitle TitleChange;

        public MessageBoxResult Result { get; set; }
        
        /// <summary>
        /// Keys of data are the item names shown in the list, and values are sizes that are summed
        /// and divided by 1024 twice to give the MB figure.
        /// </summary>
        public SyncFailedLackingStorage(Dictionary<string, long> data, string contentsName)
        {
            InitializeComponent();

            Loaded += SyncFailedLackingStorage_Loaded;

            SetListBox(data, contentsName);
        }

        private void SyncFailedLackingStorage_Loaded(object sender, RoutedEventArgs e)
        {
            btn_Confirm.Focus();
        }

        /// <summary>
        /// Dictionary order sets the list order. An empty dictionary shows a count of 0 and a size
        /// of "0MB".
        /// </summary>
        private void SetListBox(Dictionary<string, long> data, string contentsName)
        {
            double sum = 0;
            long count = 0;

            foreach (var pair in data)
            {
                ui_SyncFailItemList.Items.Add(pair.Key);

                sum += pair.Value;

                count++;
            }

            string mongol = string.Empty;
            // A double is used so the division keeps fractions, e.g. 1572864 / 1024 / 1024 = 1.5.
            double re = sum / 1024 / 1024;

            // The first decimal digit decides the format. 1.5 gives (int)15 % 10 = 5, so it is
            // shown as "1.5MB". 2.0 gives 20 % 10 = 0, so it is shown as "2MB". 1.049 gives
            // (int)10.49 = 10, which also gives 0, so it is shown as "1MB".
            if ((int)(re * 10) % 10 == 0)
            {
                mongol = string.Format("{0:d}{1}", (int)re, "MB");
            }
            else
            {
                mongol = string.Format("{0:0.0}{1}", re, "MB");
            }

            ui_SyncContentsName.Text = " " + contentsName + " : ";
            // Res.MNU_TotalCount is a localized format string that takes the item count as
            // argument {0}.
            ui_SyncFailSize.Text = string.Format(Res.MNU_TotalCount, count.ToString()) + " , " + mongol;
        }

        public void Close()
        {
            if (null != Closed)
            {
                Closed.Invoke();
            }
        }

        public void SetTitle(string title)
        {
            if (null != TitleChange)
            {
                TitleChange.Invoke(title);
            }
        }

        private bool _dialogResult;
        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        private void btn_Confirm_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;

            Close();
        }

        /// <summary>
        /// The height is 191 by default and 191 + 121 = 312 when the toggle is checked; a null
        /// IsChecked counts as unchecked.
        /// </summary>
        public double CurrentHeight
        {
            get
            {
                double listHeight = 191;

                if (ui_tgb.IsChecked == true)
                {
                    listHeight += 121;
                }

                return listHeight;
            }
        }
    }

}
