using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// DBUpdatePopup.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class DBUpdatePopup : Window
    {
        #region private member
        private long _totalDataCount;
        private long _dataCount;
        #endregion

        #region Constructor
        public DBUpdatePopup()
        {
            InitializeComponent();
        }
        #endregion Constructor
        #region public method

        /// <summary>
        /// 처리된 데이터 카운트 값을 입력한다
        /// </summary>
        /// <param name="dataCount"></param>
        public void SetProcessedData(long dataCount)
        {
            _dataCount = dataCount;

            // Whole-number division: 37 of 150 gives 3700 / 150 = 24, shown as "24%".
            // SetTotalDataCount must be called first with a non-zero total, or this division
            // throws.
            double percentage=(_dataCount*100)/_totalDataCount;

            // Invoke blocks until the UI thread runs the update, so worker threads may call this
            // method.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                ui_prbUpdatingProgress.Value = _dataCount;
                ui_lblStatus.Text = string.Format(" DB Updating..({0}%)", percentage);
            }));
        }

        /// <summary>
        /// 전체 데이터 크기 값을 입력한다(ProgressBar의 Maximum값 설정용)
        /// </summary>
        /// <param name="totalCount"></param>
        public void SetTotalDataCount(long totalCount)
        {
            _totalDataCount = totalCount;
            this.Dispatcher.Invoke(new System.Action(()=>
            {
                ui_prbUpdatingProgress.Maximum=totalCount;
                // Resets progress so a reused popup starts from zero.
                ui_prbUpdatingProgress.Value = 0;
            }));
        }
        #endregion
    }
}
