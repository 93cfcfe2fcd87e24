/*
 * Shows the outcome of a diary transfer in a popup and closes the hosting sub-frame when a button
 * is pressed. TransferResult carries per-category totals, sent counts and canceled counts, serves
 * as the view's DataContext, and raises change notifications so bindings refresh. The converters
 * turn a response type into Visible or Collapsed for whichever panel or button the converter
 * parameter names. The grid converter also weighs a workspace flag and a switch flag. The "now"
 * and "later" buttons record a confirm or cancel choice in BoxResult before closing.
 */
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// ResultWindowView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ResultWindowView : UserControl
    {
        /// <summary>
        /// Assigned by the second constructor or by a caller; the parameterless constructor leaves
        /// it null.
        /// </summary>
        public TransferResult Result { get; set; }

        public IDeviceConnection DeviceConnection { get; set; }

        public IService CurrentService { get; set; }

        public SubFrame subFrame;
        /// <summary>
        /// Written by the "now" and "later" buttons just before closing; the plain OK button leaves
        /// it unchanged.
        /// </summary>
        public ProgressDlgResult BoxResult { get; set; }

        public ResultWindowView()
        {
            InitializeComponent();

            // Result has not been assigned yet here, so the DataContext starts out null until a
            // caller sets it.
            DataContext = Result;
            this.Loaded += ResultWindowView_Loaded;
        }

        public ResultWindowView(TransferResult result)
        {
            InitializeComponent();

            Result = result;

            DataContext = result;

            this.Loaded += ResultWindowView_Loaded;
        }

        private void ResultWindowView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ClosePopup()
        {
            // The hosting SubFrame is read from a dependency property on this control. If none was
            // set, closing does nothing.
            var parentWindow = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so a mismatch means the
            // call came from another thread. In that case the close is queued asynchronously on
            // the application dispatcher; on the UI thread it closes at once.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {

                    if (parentWindow != null)
                    {
                        parentWindow.Close();
                    }

                }));
            }
            else
            {
                if (parentWindow != null)
                {
                    parentWindow.Close();
                }

            }
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            ClosePopup();
        }

        private void ui_btnOKNowCompleted_Click(object sender, RoutedEventArgs e)
        {
            // The choice is stored before ClosePopup, so it is already set when the frame closes.
            BoxResult = ProgressDlgResult.Confirm;
            ClosePopup();
        }

        private void ui_btnOKLaterCompleted_Click(object sender, RoutedEventArgs e)
        {
            BoxResult = ProgressDlgResult.Cancel;
            ClosePopup();
        }
    }

    public class ResultGridVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects values as [workspace flag (bool), switch flag (bool), ClosingResponseType] and a
        /// string parameter naming a panel. Values of other types throw at the casts. Returns
        /// Visible only when the response type selects the named panel; otherwise returns
        /// Collapsed.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;
            bool isAppExDeviceWorkspace = (bool)values[0];
            bool isShowSwitch = (bool)values[1];
            ClosingResponseType type = (ClosingResponseType)values[2];

            switch (type)
            {
                case ClosingResponseType.Completed:
                    if (parameter.Equals("Completed"))
                        visible = Visibility.Visible;

                    break;
                case ClosingResponseType.DontSave:
                    if (parameter.Equals("DontSave"))
                        visible = Visibility.Visible;
                    break;
                // Canceled depends on the flags. With both true, the "Canceled" panel shows. With
                // the workspace flag true and the switch false, the "DontSave" panel shows
                // instead, so (true, false, Canceled) with parameter "DontSave" yields Visible.
                // When the workspace flag is false, every panel stays collapsed.
                case ClosingResponseType.Canceled:
                    if (isAppExDeviceWorkspace && isShowSwitch)
                    {
                        if (parameter.Equals("Canceled"))
                            visible = Visibility.Visible;
                    }
                    else if (isAppExDeviceWorkspace && !isShowSwitch && parameter.Equals("DontSave"))
                    {
                        visible = Visibility.Visible;
                    }
                    break;
                // Any other response type falls back to showing the "Completed" panel.
                default:
                    if (parameter.Equals("Completed"))
                        visible = Visibility.Visible;
                    break;
            }

            return visible;
        }

        /// <summary>
        /// Sends the value back as a bool for the first source and true for the second. The
        /// response type is not written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { (bool)value, true };
        }
    }

    public class GridConverter : IValueConverter
    {
        /// <summary>
        /// Maps a ServiceResponseType to Visible only for the panel whose name matches param.
        /// Unlike ResultGridVisibilityConverter, Canceled needs no extra flags.
        /// </summary>
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;
            ServiceResponseType type = (ServiceResponseType)value;

            switch (type)
            {
                case ServiceResponseType.Completed:
                    if (param.Equals("Completed"))
                        visible = Visibility.Visible;

                    break;
                case ServiceResponseType.DontSave:
                    if (param.Equals("DontSave"))
                        visible = Visibility.Visible;
                    break;
                case ServiceResponseType.Canceled:
                    if (param.Equals("Canceled"))
                        visible = Visibility.Visible;
                    break;
                default:
                    if (param.Equals("Completed"))
                        visible = Visibility.Visible;
                    break;
            }

            return visible;
        }

        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
        {
            Visibility visible = (Visibility)value;

            // Visibility.Visible has the underlying value 0, so this returns true for Visible and
            // false for Hidden or Collapsed.
            if ((byte)visible == 0)
                return true;

            return false;
        }
    }

    public class ButtonVisiblityConverter : IValueConverter
    {
        /// <summary>
        /// Same mapping as GridConverter but keyed on ClosingResponseType. For example, Canceled
        /// with param "Canceled" gives Visible, and with param "Completed" gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;
            ClosingResponseType type = (ClosingResponseType)value;

            switch (type)
            {
                case ClosingResponseType.Completed:
                    if (param.Equals("Completed"))
                        visible = Visibility.Visible;

                    break;
                case ClosingResponseType.DontSave:
                    if (param.Equals("DontSave"))
                        visible = Visibility.Visible;
                    break;
                case ClosingResponseType.Canceled:
                    if (param.Equals("Canceled"))
                        visible = Visibility.Visible;
                    break;
                default:
                    if (param.Equals("Completed"))
                        visible = Visibility.Visible;
                    break;
            }

            return visible;
        }

        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
        {
            Visibility visible = (Visibility)value;

            // As in GridConverter, only Visible maps back to true.
            if ((byte)visible == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The count properties and ResponseType raise PropertyChanged on every set, even when the
    /// value is unchanged. IsDevice, IsDeviceWorkspace, ModelName, PhoneNumber and Message are
    /// plain auto-properties that never notify, so bindings to them will not refresh after the
    /// first read.
    /// </summary>
    public class TransferResult : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Treats every item as sent: each Sended equals its Count, each Canceled stays 0, and
        /// ResponseType keeps its default enum value.
        /// </summary>
        public TransferResult(int _todayCount, int _diaryCount, int _anylogCount, int _missionCount)
        {
            this.todayCount = _todayCount;
            this.todaySended = _todayCount;

            this.diaryCount = _diaryCount;
            this.diarySended = _diaryCount;

            this.anylogCount = _anylogCount;
            this.anylogSended = _anylogCount;

            this.missionCount = _missionCount;
            this.missionSended = _missionCount;
        }

        /// <summary>
        /// Sent counts again mirror the totals, and each fail argument goes into the matching
        /// Canceled field. For example, todayCount 5 and todayFail 2 give TodayCount 5, TodaySended
        /// 5 and TodayCanceled 2. Fields are written directly, so no PropertyChanged fires during
        /// construction.
        /// </summary>
        public TransferResult(ServiceResponseType type, int _todayCount, int _todayFail, int _diaryCount, int _diaryFail, int _anylogCount,
            int _anylogFail,int _missionCount, int _missionFail
        )
        {
            this.type = type;

            todayCount = _todayCount;
            todaySended = _todayCount;
            todayCanceled = _todayFail;

            diaryCount = _diaryCount;
            diarySended = _diaryCount;
            diaryCanceled = _diaryFail;

            anylogCount = _anylogCount;
            anylogSended = _anylogCount;
            anylogCanceled = _anylogFail;

            missionCount = _missionCount;
            missionSended = _missionCount;
            missionCanceled = _missionFail;
        }

        public bool IsDevice { get; set; }

        public bool IsDeviceWorkspace { get; set; }

        public string ModelName { get; set; }

        public string PhoneNumber { get; set; }

        ServiceResponseType type;
        public ServiceResponseType ResponseType
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                Notify("ResponseType");
            }
        }

        public string Message { get; set; }

        int todayCount;
        public int TodayCount
        {
            get
            {
                return todayCount;
            }
            set
            {
                todayCount = value;
                Notify("TodayCount");
            }
        }

        int todaySended;
        public int TodaySended
        {
            get
            {
                return todaySended;
            }
            set
            {
                todaySended = value;
                Notify("TodaySended");
            }
        }

        int todayCanceled;
        public int TodayCanceled
        {
            get
            {
                return todayCanceled;
            }
            set
            {
                todayCanceled = value;
                Notify("TodayCanceled");
            }
        }

        int diaryCount;
        public int DiaryCount
        {
            get
            {
                return diaryCount;
            }
            set
            {
                diaryCount = value;

                Notify("DiaryCount");
            }
        }

        int diarySended;
        public int DiarySended
        {
            get
            {
                return diarySended;
            }
            set
            {
                diarySended = value;

                Notify("DiarySended");
            }
        }

        int diaryCanceled;
        public int DiaryCanceled
        {
            get
            {
                return diaryCanceled;
            }
            set
            {
                diaryCanceled = value;

                Notify("DiaryCanceled");
            }
        }

        int anylogCount;
        public int AnylogCount
        {
            get
            {
                return anylogCount;
            }
            set
            {
                anylogCount = value;

                Notify("AnylogCount");
            }
        }

        int anylogSended;
        public int AnylogSended
        {
            get
            {
                return anylogSended;
            }
            set
            {
                anylogSended = value;

                Notify("AnylogSended");
            }
        }

        int anylogCanceled;
        public int AnylogCanceled
        {
            get
            {
                return anylogCanceled;
            }
            set
            {
                anylogCanceled = value;

                Notify("AnylogCanceled");
            }
        }

        int missionCount;
        public int MissionCount
        {
            get
            {
                return missionCount;
            }
            set
            {
                missionCount = value;

                Notify("MissionCount");
            }
        }

        int missionSended;
        public int MissionSended
        {
            get
            {
                return missionSended;
            }
            set
            {
                missionSended = value;

                Notify("MissionSended");
            }
        }

        int missionCanceled;
        public int MissionCanceled
        {
            get
            {
                return missionCanceled;
            }
            set
            {
                missionCanceled = value;

                Notify("MissionCanceled");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The name passed in must match
        /// the property's name exactly for a binding to refresh.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
    }
}
