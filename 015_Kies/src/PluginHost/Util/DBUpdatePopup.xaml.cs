/*
 * Shows the progress of a database update: the caller sets the total count first, then reports
 * processed counts, and each call moves the progress bar and updates the percentage label,
 * marshalled to the window's UI thread through Dispatcher.Invoke.
 */
using System;
using System.Windows; // Window
using System.Windows.Controls; //TextBlock

namespace Kies.PluginHost.Util
{
    /// <summary>
    /// DBUpdatePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DBUpdatePopup : Window
    {
        private long _totalDataCount;
        private long _dataCount;

        public DBUpdatePopup()
        {
            InitializeComponent();
        }

        public void SetProcessedData(long dataCount)
        {
            this._dataCount = dataCount;

            // The division runs on longs before the result becomes double, so 37 of 200 gives 3700
            // / 200 = 18, not 18.5; a total of zero throws DivideByZeroException.
            double percentage = (this._dataCount * 100) / this._totalDataCount;

            this.Dispatcher.Invoke(new Action(delegate()
            {
                ui_prbUpdatingProgress.Value = this._dataCount;
                ui_lblStatus.Text = String.Format(" DB Updating..({0}%)", percentage);
            }), null);
        }

        /// <summary>
        /// Needs to run before SetProcessedData, whose percentage divides by this total.
        /// </summary>
        public void SetTotalDataCount(long totalCount)
        {
            this._totalDataCount = totalCount;

            this.Dispatcher.Invoke(new Action(delegate()
            {
                ui_prbUpdatingProgress.Maximum = totalCount;
                ui_prbUpdatingProgress.Value = 0;
            }), null);
        }
    }
}
