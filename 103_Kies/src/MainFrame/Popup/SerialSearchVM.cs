using System;
using System.Collections.ObjectModel;
using System.Windows;

using Kies.MVVM;
using System.Windows.Input;

using DeviceSearchLib;
using System.Windows.Media.Imaging;
using Kies.Interface.Device;
using System.Windows.Threading;
using Kies.Locale.Resources;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// Kies Serial Search View 모델
    /// </summary>
    internal class SerialSearchVM : ViewModelBase
    {
        #region Fields
        private ObservableCollection<SerialDeviceItem> _deviceItems;
        private bool _enableConnectButton;

        //find 버튼 컴포넌트의 가시성을 처리 : 디바이스 찾는 중이면 찾기버튼을 소멸
        private Visibility _findBtnVisibilty;

        private RelayCommand _LoadedCommand;
        private RelayCommand _cancel_Command;
        private RelayCommand _findButtonClickCommand;
        private RelayCommand _connectButtonClickCommand;

        #endregion

        #region Events

        public event EventHandler OnFindDevice;

        public event EventHandler<SerialSearchEventArgs> OnConnectDevice;

        #endregion

        #region Properties & Commands
        /// <summary>
        /// find 버튼 visibility 변경
        /// </summary>
        public Visibility FindBtnVisibility
        {
            get
            {
                return _findBtnVisibilty;
            }

            set
            {
                _findBtnVisibilty = value;
                OnPropertyChanged("FindBtnVisibility");
            }
        }

        /// <summary>
        /// connect 버튼 사용 가능 또는 비활성화 상태로 만든다 (디바이스를 선택해야만 사용 가능하다)
        /// </summary>
        public bool EnableConnectButton
        {
            get
            {
                return _enableConnectButton;
            }

            set
            {
                _enableConnectButton = value;
                OnPropertyChanged("EnableConnectButton");
            }
        }

        /// <summary>
        /// 팝업창이 로딩될 때 발생하는 Event에 대한 커맨드
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_LoadedCommand == null)
                {
                    _LoadedCommand = new RelayCommand(this.Loaded_CommandExecute, canexecute => true);
                }

                return _LoadedCommand;
            }
        }

        /// <summary>
        /// LoadedCommand 수행할 때 실행 하는 메소드
        /// </summary>
        /// <param name="sender">SerialSearcher Window 객체</param>
        private void Loaded_CommandExecute(object sender)
        {

        }

        #region Serial Search Temp Code

        /// <summary>
        /// Returns null when the image cannot be loaded, because the exception is swallowed.
        /// Callers must accept a missing icon.
        /// </summary>
        private BitmapImage GetDeviceIcon(SEARCHEDCONNECTIONSTATE con_state)
        {
            BitmapImage bitmapImage = null;
            try
            {
                // Only a partly activated device (OPENING) gets phone_01. Every other state falls back to
                // phone_02.
                if (con_state == SEARCHEDCONNECTIONSTATE.SEARCHED_CONNECTION_STATE_OPENING)
                {                    
                    bitmapImage = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Device/phone_01.png"));                   
                }
                else
                {
                    bitmapImage = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Device/phone_02.png"));                    
                }
            }
            catch (Exception)
            {
            }

            return bitmapImage;
        }
        #endregion

        /// <summary>
        /// 검색된 Item 리스트
        /// </summary>
        public ObservableCollection<SerialDeviceItem> SearchListItems
        {
            get
            {
                if(_deviceItems == null)
                    _deviceItems = new ObservableCollection<SerialDeviceItem>();

                return _deviceItems;
            }
        }

        /// <summary>
        /// 취소버튼에 대한 커맨드
        /// </summary>
        public ICommand Cancel_Command
        {
            get
            {
                if (_cancel_Command == null)
                {
                    _cancel_Command = new RelayCommand(this.Cancel_Command_Execute, canexecute => true);
                }

                return _cancel_Command;
            }
        }

        /// <summary>
        /// 취소 커맨드 실행 처리하는 메소드
        /// </summary>
        /// <param name="sender">취소버튼 객체</param>
        private void Cancel_Command_Execute(object sender)
        {
            // The command parameter must be the SerialSearch window itself. Any other object is
            // ignored and the window stays open.
            SerialSearch win = sender as SerialSearch;
            if(win != null)
            {
                win.Close();
            }
        }

        /// <summary>
        /// 리프레시 버튼 커맨드
        /// </summary>
        public ICommand FindButtonClickCommand
        {
            get
            {
                if (_findButtonClickCommand == null)
                {
                    _findButtonClickCommand = new RelayCommand(this.FindButtonClickCommandExecute, canexecute => true);
                }

                return _findButtonClickCommand;
            }
        }

        /// <summary>
        /// 리프레시 버튼 커맨드 처리하는 메소드
        /// </summary>
        /// <param name="sender">리프레시 버튼 객체</param>
        private void FindButtonClickCommandExecute(object sender)
        {
            //리프레시 버튼 사라지게 함
            FindBtnVisibility = Visibility.Collapsed;

            //FindDevice(리스트 갱신 로직) 처리하는 Serial Search View 에게 알림
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
            {
                // Throws if no handler has subscribed to OnFindDevice. The EventArgs passed is
                // null.
                OnFindDevice(this,null);
            }));
        }

        /// <summary>
        /// 연결버튼 커맨드
        /// </summary>
        public ICommand ConnectButtonClickCommand
        {
            get
            {
                if (_connectButtonClickCommand == null)
                {
                    _connectButtonClickCommand = new RelayCommand(this.ConnectButtonClickCommandExecute, canexecute => true);
                }

                return _connectButtonClickCommand;
            }
        }

        /// <summary>
        /// 연결버튼 커맨드 실행 처리 메소드
        /// </summary>
        /// <param name="sender">연결버튼 객체</param>
        private void ConnectButtonClickCommandExecute(object sender)
        {
            //Item 이 연결되어있는 상태는 Connect 할 수 없도록 처리
            SerialDeviceItem item = sender as SerialDeviceItem;
            if (item != null)
            {
                // An item with an empty HWID raises no event, so nothing is connected.
                if(!String.IsNullOrEmpty(item.HWID))
                {
                    SerialSearchEventArgs args = new SerialSearchEventArgs(item.HWID, string.Empty);
                    // ConnectDevice 이벤트 핸들러를 실행시킴
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate
                    {
                        // Throws if no handler has subscribed to OnConnectDevice.
                        OnConnectDevice(this, args);
                    }));
                }                    
            }
        }

        /// <summary>
        /// 리스트 박스에서 선택이 변경될 때 실행되는 핸들러
        /// </summary>
        /// <param name="sender">SerialSearcher 객체</param>
        public void ListBox_SelectionChanged(object sender)
        {
            SerialDeviceItem item = sender as SerialDeviceItem;

            // Reads _deviceItems directly, so this throws if SearchListItems has never been read
            // and the field is still null.
            foreach (SerialDeviceItem i in _deviceItems)
            {
                i.IsSelected = false;
            }

            if (item != null)
            {
                item.IsSelected = true;

                //디바이스가 connect 상태이면 Connect 버튼을 비활성화 하여 선택할 수 없게
                if (item.ConnectState == SEARCHEDCONNECTIONSTATE.SEARCHED_CONNECTION_STATE_CONNECTED)
                {
                    EnableConnectButton = true;
                }
                else
                {
                    EnableConnectButton = false;
                }
            }
            else
            {
                EnableConnectButton = false;
            }
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// SerialSearcherHost 에서 시리얼 연결 가능한 디바이스를 검색하는 과정에서 발생하는 이벤트를 핸들링함
        /// </summary>
        /// <param name="sender">DeviceHost 객체</param>
        /// <param name="args">각 처리별 이벤트 정보를 전해준다</param>
        public void OnSerialSearch_Event(object sender, SerialSearchEventArgs args)
        {
            // Only the "ITEM" state adds an entry. Any other state, or a null state, is ignored
            // and leaves the list as it is.
            if (args.state != null)
            {
                // 시리얼 연결 가능한 디바이스를 리스트에 추가하는 경우
                #region SerialSearcher Item Add
                if (args.state == "ITEM")
                {
                    char[] delimiterChars = { '|' };
                    String[] items = args.hwid.Split(delimiterChars);

                    SerialDeviceItem addItem = new SerialDeviceItem();
                    // args.hwid is expected as "name|hwid", for example "Phone A|USB\VID_1234"
                    // gives DisplayName "Phone A" and HWID "USB\VID_1234". A value without a '|'
                    // makes items[1] throw.
                    addItem.DisplayName = items[0];
                    addItem.HWID = items[1];

                    // Goes through SearchListItems so the collection is created on first use, even
                    // when no earlier binding has read it.
                    SearchListItems.Add(addItem);
                }
                #endregion //SerialSearcher Item Add
            }

        }
        #endregion

        /// <summary>
        /// 뷰모델
        /// </summary>
        public SerialSearchVM()
            : base()
        { 
        }
    }
}
