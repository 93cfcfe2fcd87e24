using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using System.Threading;
using System.Windows.Data;
using AStoreUI.Common;
using CalleVex.Common.Util;

namespace WelvoVia.Common
{
    public class LoadingElement : Control
    {
        #region 변수
        /// <summary>
        /// Used only when DataUri is null.
        /// </summary>
        private UriProvider uriProvider;      // 어떠한 URI를 만들어내는 UriProvider


        private DateTime dataDownloadTime;       // 데이터 다운로드를 시작한 시간
        private DateTime dataDownloadCompleteTime;  // 데이터 다운로드가 완료된 시간

        #endregion // end of 변수

        #region 속성

        /// <summary>
        /// 이 속성에 값이 설정될 경우 UriProvier를 이용하여 URI를 가져오고
        /// 그 Uri를 이용하여 Data를 다운로드한다.
        /// </summary>
        public UriProvider UriProvider
        {
            get
            {
                return this.uriProvider;
            }
            set
            {
                // Each assignment starts a download, even if the same provider, or null, is set
                // again.
                this.uriProvider = value;
                // 다운로드 시작
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.DoDataDownload), this);
            }
        }

        /// <summary>
        /// 데이터를 다운로드 받을 URI.
        /// 이 속성을 이용하지 않는다면 UriProvider를 이용하여
        /// URI를 가져올 수도 있다.
        /// </summary>
        public Uri DataUri
        {
            get { return (Uri)GetValue(DataUriProperty); }
            set { SetValue(DataUriProperty, value); }
        }

        // Using a DependencyProperty as the backing store for RootElement.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RootElementProperty =
            DependencyProperty.Register("RootElement", typeof(FrameworkElement), typeof(LoadingElement), new PropertyMetadata());

        public FrameworkElement RootElement
        {
            get { return (FrameworkElement)GetValue(RootElementProperty); }
            set { SetValue(RootElementProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DataUri.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataUriProperty =
            DependencyProperty.Register("DataUri", typeof(Uri), typeof(LoadingElement), new PropertyMetadata(DataUriChanged));

        /// <summary>
        /// 작성한 이유는 XmlDataSource에 Source가 셋팅되어 있어도 StackPanel등으로 선언된 자식들은 데이터를 로딩 한다. 때문에 데이터 로딩중인 컨트롤은 보이지 않도록 처리 한다.
        /// </summary>
        public XmlDataProvider XmlDataProvider
        {
            get { return (XmlDataProvider)GetValue(XmlDataProviderProperty); }
            set { SetValue(XmlDataProviderProperty, value); }
        }

        // Using a DependencyProperty as the backing store for XmlDataProvider.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty XmlDataProviderProperty =
            DependencyProperty.Register("XmlDataProvider", typeof(XmlDataProvider), typeof(LoadingElement), new PropertyMetadata(XmlDataProviderChanged));

        /// <summary>
        /// Set once any XmlDataProvider is assigned and never reset, even if the property is later
        /// cleared.
        /// </summary>
        public bool isProvider = false;
        #endregion

        #region 생성자

        public LoadingElement()
        {
            // Every instance loads its own copy of the loading theme dictionary.
            this.Resources = (ResourceDictionary)Application.LoadComponent(new Uri("WelvoVia;component/Themes/LoadingElement.xaml", UriKind.Relative));
        }
        #endregion


        #region 이벤트 핸들러
        private static void XmlDataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LoadingElement element = (LoadingElement)d;
            // Switches result delivery from RootElement.DataContext to the assigned provider's
            // Document.
            element.isProvider = true;
        }

        /// <summary>
        /// DataUri Property가 변할떄 호출되는 이벤트 핸들러
        /// DataUri에 값을 셋팅하면 그 시점부터 데이터를 다운로드 한다.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void DataUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Uri uri = (Uri)e.NewValue;
            // Clearing DataUri starts nothing and leaves already loaded data in place.
            if (uri == null) return;

            LoadingElement element = (LoadingElement)d;
            ThreadPool.QueueUserWorkItem(new WaitCallback(element.DoDataDownload), d);
        }



        #endregion
        #region 

        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
        }

        /// <summary>
        /// Uri를 이용하여 데이터를 다운로드 한다. <== Thread Pool에서 실행되어진다.
        /// </summary>
        private void DoDataDownload(Object obj)
        {
            // The thread pool work item only posts back to the UI thread at ContextIdle;
            // XmlDataProvider and the dependency properties must be touched on the dispatcher
            // thread.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate
            {
                LoadingElement element = (LoadingElement)obj;

                XmlDataProvider provider = new XmlDataProvider();
                // Each download uses a new provider, so overlapping Refresh calls can finish in
                // either order, and the last one to complete wins.
                provider.DataChanged += XmlProviderDataChanged;
                
                try
                {
                    // With neither DataUri nor UriProvider set, this throws a
                    // NullReferenceException; the catch then hides the element.
                    if (element.DataUri == null)
                        provider.Source = element.UriProvider.Uri;
                    else
                        provider.Source = element.DataUri;
                }
                catch
                {
                    this.Visibility = Visibility.Collapsed;
                }

                // The start time is shared by all downloads, so overlapping loads log durations
                // measured from the most recent start.
                dataDownloadTime = DateTime.Now;
            }));
        }
        #endregion

        #region 이벤트 핸들러

        /// <summary>
        /// 데이터의 변경이 완료되면 호출되어진다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XmlProviderDataChanged(object sender, EventArgs e)
        {
            dataDownloadCompleteTime = DateTime.Now;

            XmlDataProvider provider = sender as XmlDataProvider;
            if (provider == null) return;

            string sbLog;
            sbLog = "\r\nXML : " + provider.Source +
            "\r\n\tStart : " + dataDownloadTime.ToString("HH:mm:ss.ffff") +
            " Complete : " + dataDownloadCompleteTime.ToString("HH:mm:ss.ffff") +
            " Loading Time : " + (dataDownloadCompleteTime - dataDownloadTime).TotalMilliseconds + "ms";
            OBRARENLogger.Log(sbLog);

            // One of XmlDataProvider or RootElement must be set for its branch; a null there
            // throws inside the event handler.
            if (isProvider)
            {
                /// Document만 변경해 주면 바인딩 된 데이터가 바뀐다.
                this.XmlDataProvider.Document = provider.Document;
            }
            else
            {
                /// 로딩 되어진 데이터를 해당 엘리먼트(일반적으로 XmlDataPrivider와 함께 사용하기로 약속된 Panel)의 DataContext에 설정한다.
                this.RootElement.DataContext = provider.Document;
            }

            // 로딩 엘리먼트를 숨긴다. 데이터가 셋팅 되기 전 바인딩 오류 표시가 되는 것을 최소화 하기 위하여 데이터가 셋팅 되면 숨기도록 처리함.
            this.Visibility = Visibility.Collapsed;

            // 이벤트 핸들러 제거하기
            provider.DataChanged -= XmlProviderDataChanged;
        }
        #endregion
        /// <summary>
        /// Downloads again from the current DataUri or UriProvider. The element does not become
        /// visible again, because nothing here resets Visibility.
        /// </summary>
        public void Refresh()
        {
            // 다운로드 시작
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.DoDataDownload), this);
        }
    }
}
