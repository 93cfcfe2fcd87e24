/*
 * Shows progress while album details for the disc in CurrentDrive are looked up, then lets the
 * user answer Yes, No or Cancel. On load, a 20 ms dispatcher timer moves a progress value from 0
 * towards 100 while a background thread runs the Lasso lookup. The thread then stops the timer,
 * forces the value to 100 and sets Mode to Complete or Fail. Moving to Complete enlarges the
 * hosting frame, and VisibilityConverter maps Mode to which parts show. The buttons store their
 * answer on the host message box frame and close it.
 */
using AMG.Lasso;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.CDRip
{
    public partial class SearchAlbumInfo : UserControl, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Must be set, together with ImagePrefix, before the control loads, because the lookup
        /// thread reads both once when it starts.
        /// </summary>
        public CDDeviceInfo CurrentDrive { get; set; }
        public string ImagePrefix { get; set; }

        private SearchMode mode;
        public RippingAlbum albumInfo;
        public RippingAlbum AlbumInfo
        {
            get { return albumInfo; }
            set
            {
                albumInfo = value;
                OnPropertyChanged("AlbumInfo");
            }
        }

        public SearchMode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
                // Only Complete enlarges the frame; Fail keeps the search-sized layout.
                if (mode == SearchMode.Complete)
                {
                    IncreaseHeight();
                }
            }
        }

        private int progressMaxValue = 100;
        public int ProgressMaxValue { get { return progressMaxValue; } }
        private int progressValue;
        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion

        public SearchAlbumInfo()
        {
            AlbumInfo = new RippingAlbum();
            InitializeComponent();
            Mode = SearchMode.Search;
            // Makes this control's own properties the source for its data bindings.
            this.DataContext = this;
            this.Loaded += new RoutedEventHandler(SearchAlbumInfo_Loaded);
        }

        void SearchAlbumInfo_Loaded(object sender, RoutedEventArgs e)
        {
            StartTimer();
            // A background thread, so a lookup still running does not keep the process alive at
            // exit.
            new Thread(new ThreadStart(RequestThread)) { IsBackground = true }.Start();
        }

        private void RequestThread()
        {
            // Blocks this worker thread until the lookup returns; the boolean result picks the
            // final Mode.
            var result = Lasso.GetAlbumInfoFromDB(this.AlbumInfo, this.CurrentDrive, this.ImagePrefix);
            StopTimer();

            if (result)
                Mode = SearchMode.Complete;
            else
                Mode = SearchMode.Fail;
        }

        #region Timer
        private DispatcherTimer _timer;

        private void StartTimer()
        {
            ProgressValue = 0;

            _timer = new DispatcherTimer();
            // At one step per 20 ms tick the value reaches 100 after about 2 seconds, then holds
            // there until StopTimer runs.
            _timer.Interval = new System.TimeSpan(0, 0, 0, 0, 20);
            _timer.Tick += new System.EventHandler(_timer_Tick);
            _timer.IsEnabled = true;
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Caps the value at ProgressMaxValue, so a slow lookup leaves the bar full instead of
            // counting past 100.
            if (ProgressValue < ProgressMaxValue)
            {
                ProgressValue += 1;
            }
        }

        private void StopTimer()
        {
            // Jumps to full from wherever the timer got to, e.g. from 37 straight to 100.
            ProgressValue = 100;
            _timer.IsEnabled = false;
            _timer.Stop();
            _timer.Tick -= new System.EventHandler(_timer_Tick);
        }
        #endregion


        private void CloseWindow(MessageBoxResult result)
        {
            // The host frame comes from an attached property on this control and is null when the
            // control is not inside a frame.
            var sub = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            var popup = (sub as MessageBoxFrame);
            if (popup != null)
                popup.ReturnMessageBoxResult = result;
            // When called off the UI thread, the close is posted to the application dispatcher
            // instead of running here.
            if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => { if (sub != null) { sub.Close(); } }));
            }
            else
            {
                if (sub != null)
                    sub.Close();
            }
        }

        private void DecreaseFrameHeight()
        {
            SubFrame sub = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (sub != null)
            {
                sub.Height -= 150;
                sub.Width -= 150;
            }
        }

        private void IncreaseHeight()
        {
            // Posted at ApplicationIdle because Mode is set from the lookup thread; the resize
            // then runs on this control's UI thread after pending work.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                (Action)(() =>
                {
                    SubFrame sub = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
                    if (sub != null)
                    {
                        // Grows the frame by 150 in each direction, e.g. 400 by 300 becoming 550
                        // by 450.
                        sub.Height += 150;
                        sub.Width += 150;
                    }
                }));
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(MessageBoxResult.Cancel);
        }

        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(MessageBoxResult.Yes);
        }

        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(MessageBoxResult.No);
        }
    }

    public class VisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility v = Visibility.Collapsed;
            SearchMode mode = (SearchMode)value;
            // Fail shares the Search layout, so parts tagged Search stay visible after a failed
            // lookup.
            if (mode == SearchMode.Search || mode == SearchMode.Fail)
            {
                if (param.ToString().Equals("Search"))
                {
                    v = Visibility.Visible;
                }
                else
                {
                    v = Visibility.Collapsed;
                }
            }
            else if (mode == SearchMode.Complete)
            {
                if (param.ToString().Equals("Complete"))
                {
                    v = Visibility.Visible;
                }
                else
                {
                    v = Visibility.Collapsed;
                }
            }
            // A Mode other than these three leaves every part collapsed.
            return v;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
