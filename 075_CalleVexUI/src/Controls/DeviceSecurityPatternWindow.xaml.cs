/*
 * Shows a three-by-three pattern grid, records the circles the user drags across, and submits that
 * sequence as a key to the device's privacy lock. The mouse handlers build _PatternLockPassword
 * and draw the path, Border_MouseUp turns the sequence into a digit string and calls
 * ConfirmPrivacyLock, and the asynchronous result comes back to _actionPrivacyLockResultHadler,
 * which moves to the dispatcher thread. _PatternMode controls input: Idle becomes Busy on mouse
 * down, Finish on submit, and Idle again after a rejection or a pattern that is too short. Canvas
 * child 0 holds a stretching line that follows the mouse, and fixed segments are appended after
 * the nine children that always stay. Every way out ends in Close, which releases the privacy
 * lock, closes the host frame and hands the device back to the device manager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for DeviceSecurityPatternWindow.xaml
    /// </summary>
    public partial class DeviceSecurityPatternWindow : UserControl
    {
        /// <summary>
        /// Set to true only when the device accepts the pattern; OnUnload reads it to decide
        /// whether it must still run Close.
        /// </summary>
        public bool IsCorrectPassword { get; set; }
        /// <summary>
        /// Value (1–9) of the most recently added circle, used as the starting point when looking
        /// up a skipped middle circle.
        /// </summary>
        private int _LastCheckedPatternCircle;
        /// <summary>
        /// Ordered circle values 1–9 in the order they were chosen; MouseEnter checks Contains
        /// before adding, so no value appears twice and the list never holds more than nine.
        /// </summary>
        private List<int> _PatternLockPassword = new List<int>();
        /// <summary>
        /// Circle centres on the canvas, indexed by circle value minus one.
        /// </summary>
        private List<Point> _PatternPointList = new List<Point>();
        /// <summary>
        /// In the rejection path this is compared for equality with _FailedCount to decide whether
        /// to show the alert popup.
        /// </summary>
        private int _RetryCount;
        private string _ModelName = "";
        /// <summary>
        /// One-second timer started after a rejection; its tick clears the red invalid pattern from
        /// the grid.
        /// </summary>
        private DispatcherTimer _InvalidSelectTimer = new DispatcherTimer();
        private int _FailedCount = 0;

         /// <summary>
        /// Unlock For Privacy
        /// </summary>
        private IPrivacyLock _privacyLock;
        
        /// <summary>
        /// Resolved in InitService; used for device-removal events and, in Close, to hand the
        /// device back through ConnectBySecurityWindow.
        /// </summary>
        private IDeviceManagement _deviceManager;
        /// <summary>
        /// The device connection whose ConnectionMode is Normal; every lock call and device
        /// property read or write goes through it.
        /// </summary>
        private IDeviceConnection _deviceConnection;

        /// <summary>
        /// Host frame that must be assigned before any close path runs, because both Close and the
        /// removal handler call Close on it.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// Holds the callback for the pattern-check result; it is subscribed in Border_MouseUp and
        /// set back to null once the result has been handled.
        /// </summary>
        private ActionResultHandler _ActionPrivacyResultHandler;
        /// <summary>
        /// Holds the callback for the certificate-key request; it is cleared in the same way as the
        /// pattern-check callback.
        /// </summary>
        private ActionResultHandler _ActionCertResultHandler;
        /// <summary>
        /// Stays No unless the pattern is accepted, when the result handler sets it to OK.
        /// </summary>
        public MessageBoxResult MsgBoxResult { get; set; }

        /// <summary>
        /// Builds the grid geometry, picks the connection, sets up the lock service and restores
        /// the saved checkbox state.
        /// </summary>
        public DeviceSecurityPatternWindow(IDevice device, string ModelName)
        {
            InitializeComponent();
            _RetryCount = 100;
            _ModelName = ModelName;
            IsCorrectPassword = false;

            // The centres lie 70 pixels apart: columns at x = 88, 158, 228 and rows at y = 44,
            // 114, 184. Circle n sits in row (n-1)/3 and column (n-1)%3, so circle 5 is at (158,
            // 114) and circle 7 is at (88, 184).
            Point apc1 = new Point(88, 44);
            Point apc2 = new Point(158, 44);
            Point apc3 = new Point(228, 44);
            Point apc4 = new Point(88, 114);
            Point apc5 = new Point(158, 114);
            Point apc6 = new Point(228, 114);
            Point apc7 = new Point(88, 184);
            Point apc8 = new Point(158, 184);
            Point apc9 = new Point(228, 184);

            _PatternPointList.Add(apc1);
            _PatternPointList.Add(apc2);
            _PatternPointList.Add(apc3);
            _PatternPointList.Add(apc4);
            _PatternPointList.Add(apc5);
            _PatternPointList.Add(apc6);
            _PatternPointList.Add(apc7);
            _PatternPointList.Add(apc8);
            _PatternPointList.Add(apc9);

            // Takes the first connection in Normal mode. The device must have one, because
            // InitService and the property write below use _deviceConnection without a null check.
            foreach (IDeviceConnection connection in device.DeviceConnectionList)
            {
                if (connection.ConnectionMode == ConnectionMode.Normal)
                {
                    _deviceConnection = connection;
                    break;
                }
            }

            // Must run after the loop above, because it passes _deviceConnection to the
            // privacy-lock service.
            InitService();

            _InvalidSelectTimer.Interval = new TimeSpan(0, 0, 1);
            _InvalidSelectTimer.Tick += new EventHandler(_InvalidSelectTimer_Tick);

            // Restores the saved "remember pattern" choice; the result handler writes it back
            // after a successful unlock.
            ui_chbSavePattern.IsChecked = RegistryManager.IsAndroidPatternLockSaved;

            MsgBoxResult = MessageBoxResult.No;
            // OnUnload detaches itself on its first run, so this subscription fires only once.
            this.Unloaded += new RoutedEventHandler(OnUnload);

            // Sets connectLock_result to "0" before any attempt; the result handler reads this
            // property and treats the value "2" specially.
            _deviceConnection.SetDeviceDBProperty("connectLock_result", "0");
        }

        /// <summary>
        /// Resolves the device manager and subscribes to its connection events, then gets the
        /// privacy lock for the chosen connection and calls Init on it. Close later calls DeInit on
        /// the same lock object.
        /// </summary>
        public void InitService()
        {
            _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
            _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(ConnectionEvent);
            IDeviceDataService deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
            _privacyLock = deviceDataService.PrivacyLock(_deviceConnection);
            _privacyLock.Init(_deviceConnection);
        }

        /// <summary>
        /// Handles only the Remove event, and only when the removed device is the parent of this
        /// window's connection. The frame is closed through a queued dispatcher call so that it
        /// happens on the control's own thread.
        /// </summary>
        private void ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            IDevice device = sender as IDevice;
            switch (e.ErrorCode)
            {
                case DeviceManagementErrorCode.Remove:
                    {
                        if (_deviceConnection.Parent == device)
                        {
                            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(() =>
                            {
                                SubFrameInstance.Close();
                            }));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes the window when it is unloaded without an accepted pattern. When the pattern was
        /// accepted, the result handler has already closed it directly or through the certificate
        /// callback, so Close is not run a second time.
        /// </summary>
        private void OnUnload(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(OnUnload);

            if (!IsCorrectPassword)
            {
                Close();
            }
        }

        /// <summary>
        /// Cancel uses the same teardown path as every other way out.
        /// </summary>
        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Called when the popup opened on a RetryCount match is closed; it then closes this window
        /// as well.
        /// </summary>
        void SubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            Close();
        }

        /// <summary>
        /// Stops the timer first so the tick fires only once, then clears the invalid pattern so
        /// the user can try again.
        /// </summary>
        void _InvalidSelectTimer_Tick(object sender, EventArgs e)
        {
            _InvalidSelectTimer.Stop();
            ResetPatternLock();
        }

        /// <summary>
        /// While the left button is held, adds each circle the pointer enters, unless it was
        /// already chosen. Trace with [1] and the pointer entering 3: the skipped circle 2 is added
        /// first, giving [1,2] and offset 1. The fixed segment is then drawn from list[2-1-1] = 1
        /// to 3, and 3 is appended, giving [1,2,3].
        /// </summary>
        private void ui_apc_MouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                AndroidPatternCircle current = sender as AndroidPatternCircle;
                if (current != null && !_PatternLockPassword.Contains(current.Value))
                {
                    int offset = 0;
                    int overStepNumber = GetOverStepPatternCircle(_LastCheckedPatternCircle, current.Value);
                    // A skipped circle is inserted only when a sequence has already started and
                    // that circle was not chosen earlier; otherwise the jump passes over it.
                    if (overStepNumber != 0 && _PatternLockPassword.Count != 0 && !_PatternLockPassword.Contains(overStepNumber))
                    {
                        _PatternLockPassword.Add(overStepNumber);
                        offset = 1;
                        AndroidPatternCircle apc = GetAndroidPatternCircle(overStepNumber);
                        if (apc != null)
                        {
                            apc.SelectVisible();
                            AndroidPatternCircle.SetDirectionVisible(current.Value, apc);
                        }
                    }

                    if (_PatternLockPassword.Count != 0)
                    {
                        // With offset 1 this reads the circle before the one just inserted, so one
                        // segment covers the whole jump instead of starting at the middle circle.
                        int lastChecked = _PatternLockPassword[_PatternLockPassword.Count - 1 - offset];
                        AndroidPatternCircle.SetDirectionVisible(current.Value, GetAndroidPatternCircle(lastChecked));

                        DrawConnectedLine(lastChecked, current.Value);
                        // Moves the start of the stretching line at index 0 to the new circle, so
                        // it now stretches from the latest choice to the mouse.
                        Path connectedLine = ui_cvsPatternLock.Children[0] as Path;
                        if (connectedLine != null)
                        {
                            LineGeometry lineGeometry = connectedLine.Data as LineGeometry;
                            if (lineGeometry != null)
                            {
                                Point circles = _PatternPointList[current.Value - 1];
                                lineGeometry.StartPoint = new Point(circles.X, circles.Y);
                            }
                        }
                    }
                  
                    _PatternLockPassword.Add(current.Value);
                    _LastCheckedPatternCircle = current.Value;

                    // Once all nine circles are chosen nothing more can be added, so the pattern
                    // is submitted at once without waiting for the button to be released.
                    if(_PatternLockPassword.Count > 8)
                    {
                        Border_MouseUp(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Input state for the whole control; its default value Idle is what lets the first
        /// MouseDown start a pattern.
        /// </summary>
        private PatternInputMode _PatternMode;

        /// <summary>
        /// Starts a new pattern only when Idle. While a submission is pending (Finish) or a drag is
        /// under way (Busy), further presses are ignored.
        /// </summary>
        private void ui_apc_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_PatternMode != PatternInputMode.Idle)
            {
                return;
            }
            _PatternMode = PatternInputMode.Busy;
            // Stops any pending clear-after-failure tick and wipes the old drawing before the new
            // first circle is chosen.
            _InvalidSelectTimer.Stop();
            ResetPatternLock();
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                AndroidPatternCircle apc = sender as AndroidPatternCircle;
                if (apc != null)
                {
                    apc.SelectVisible();

                    // Inserts the zero-length stretching line at the first circle; the move
                    // handler then pulls its end point to the pointer.
                    DrawingConnectLine(apc.Value);

                    _LastCheckedPatternCircle = apc.Value;
                    _PatternLockPassword.Add(apc.Value);
                }
            }
        }

        /// <summary>
        /// Pulls the end of the stretching line at canvas child 0 to the pointer. When child 0 is
        /// not a Path the cast gives null and nothing happens, and after Finish the line stays
        /// still.
        /// </summary>
        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            Path connectedLine = ui_cvsPatternLock.Children[0] as Path;
            if (connectedLine != null && _PatternMode != PatternInputMode.Finish)
            {
                LineGeometry lineGeometry = connectedLine.Data as LineGeometry;
                if (lineGeometry != null)
                {
                    Point point_ = Mouse.GetPosition(ui_cvsPatternLock);
                    lineGeometry.EndPoint = new Point(point_.X, point_.Y);
                }
            }
        }

        /// <summary>
        /// Requests the certificate key; the callback closes the window once the request reports
        /// that it has ended.
        /// </summary>
        private void GetCertKey()
        {
            _ActionCertResultHandler += new ActionResultHandler(_actionCertResultHandler);
            _privacyLock.GetCertKey(_ActionCertResultHandler);
        }


        /// <summary>
        /// Moves to the UI thread, drops the callback, and calls Close only when isEnd is true.
        /// </summary>
        private void _actionCertResultHandler(bool isEnd)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(() =>
            {
                _ActionCertResultHandler -= new ActionResultHandler(_actionCertResultHandler);
                _ActionCertResultHandler = null;

                if (isEnd)
                {
                    Close();
                }
            }));
        }

        /// <summary>
        /// Ensures the success branch runs at most once, even if the result callback reports isEnd
        /// more than once.
        /// </summary>
        private bool isCallResult = false;
        /// <summary>
        /// Receives the pattern-check result. The device property is read on the calling thread
        /// before the rest is queued to the dispatcher.
        /// </summary>
        private void _actionPrivacyLockResultHadler(bool isEnd)
        {
            string result = _deviceConnection.GetDeviceDBProperty("connectLock_result");
            // Adding 100 here means that if this same callback also reports a rejection, the try
            // count is at least 101 by the time of the threshold check below, so the window
            // closes.
            if (result == "2")
            {
                _deviceConnection.Parent.UnlockTryCount += 100;
            }

            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(() =>
            {
                _ActionPrivacyResultHandler -= new ActionResultHandler(_actionPrivacyLockResultHadler);
                _ActionPrivacyResultHandler = null;

                if (isEnd)
                {
                    if (!isCallResult)
                    {
                        isCallResult = true;
                        // Marks the parent device as unlocked for both locks, then pushes that
                        // state to the connection.
                        _deviceConnection.Parent.ConnectionLock = LockInfo.Unlocked;
                        _deviceConnection.Parent.PrivacyLock = LockInfo.Unlocked;
                        _deviceConnection.SetDeviceLockState();
                        if (_deviceConnection.Parent.IsNeedEnableDrive)
                        {
                            // EnableDrive is called once, and only if the parent has at least one
                            // connection in Normal mode.
                            foreach (IDeviceConnection connection in _deviceConnection.Parent.DeviceConnectionList)
                            {
                                if (connection.ConnectionMode == ConnectionMode.Normal)
                                {
                                    _privacyLock.EnableDrive();
                                    break;
                                }
                            }
                        }

                        MsgBoxResult = System.Windows.MessageBoxResult.OK;
                        IsCorrectPassword = true;

                        // Saves the checkbox choice. When it is checked, the window closes from
                        // the certificate callback after the key request ends; when it is not, it
                        // closes right away.
                        RegistryManager.IsAndroidPatternLockSaved = (bool)ui_chbSavePattern.IsChecked;
                        if ((bool)ui_chbSavePattern.IsChecked)
                        {
                            GetCertKey();
                        }
                        else
                        {
                            Close();
                        }
                    }
                }
                else
                {
                    // Rejection: shows the alert text and marks every chosen circle as invalid,
                    // then removes the stretching line so the red pattern stays still until the
                    // timer clears it.
                    ui_txbAlert.Visibility = Visibility.Visible;
                    ui_txbMsg1.Text = Res.PHB_Android_Pattern_Msg2;
                    foreach (int value in _PatternLockPassword)
                    {
                        AndroidPatternCircle apc = GetAndroidPatternCircle(value);
                        if (apc != null)
                        {
                            apc.SelectInvalidVisible();
                        }
                    }

                    if (ui_cvsPatternLock.Children[0] as Path != null)
                    {
                        ui_cvsPatternLock.Children.RemoveAt(0);
                    }

                    _InvalidSelectTimer.Start();

                    // When this matches, a popup is shown whose Closed event also closes this
                    // window through SubFrame_Closed.
                    if (_RetryCount == _FailedCount)
                    {
                        AndroidPatternAlertPopup popup = new AndroidPatternAlertPopup();
                        SubFrame frame = new MessageBoxFrame(popup, _ModelName);
                        (frame as MessageBoxFrame).IsIconVisibility = Visibility.Visible;
                        frame.Closed += new SubFrameCloseEventHandler(SubFrame_Closed);
                        WidgetEventAgent.PopupSubFrame(this, frame, true);
                    }

                    // Counts rejections on the parent device. Starting from 0, the third rejection
                    // brings it to 3, which shows the alert popup and closes the window.
                    _deviceConnection.Parent.UnlockTryCount += 1;
                    if (_deviceConnection.Parent.UnlockTryCount >= 3)
                    {
                        AndroidPatternAlertPopup popup = new AndroidPatternAlertPopup();
                        SubFrame frame = new MessageBoxFrame(popup, _ModelName);
                        (frame as MessageBoxFrame).IsIconVisibility = Visibility.Visible;
                        WidgetEventAgent.PopupSubFrame(this, frame, true);
                        Close();
                    }

                    // Sets the mode back to Idle so the next MouseDown can start a new pattern
                    // while the timer is still waiting to clear the old one.
                    _PatternMode = PatternInputMode.Idle;
                }

            }));
        }

        /// <summary>
        /// Idle means ready for a new pattern, Busy means a drag is under way, and Finish means the
        /// pattern has been submitted and a result is awaited.
        /// </summary>
        public enum PatternInputMode
        {
            Idle,
            Busy,
            Finish
        }

        /// <summary>
        /// Submits the pattern on release. It is also called with null arguments after the ninth
        /// circle, and the Finish guard makes any second call do nothing until the mode is reset.
        /// </summary>
        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_PatternMode == PatternInputMode.Finish)
            {
                return;
            }
            _PatternMode = PatternInputMode.Finish;
            string key = "";
            // Patterns of fewer than four circles are thrown away without being sent, and input
            // goes back to Idle.
            if (_PatternLockPassword.Count < 4)
            {
                _PatternMode = PatternInputMode.Idle;
                ResetPatternLock();
                return;
            }
            // Each circle value is shifted down by one and the digits are joined; for example
            // [1,5,9,6] becomes "0485".
            for (int i = 0; i < _PatternLockPassword.Count; i++)
            {
                int output = _PatternLockPassword[i];
                --output;
                key += output.ToString();
            }

            if (key != null)
            {
                // Subscribes the result callback before the confirm call, so the result handler is
                // in place when ConfirmPrivacyLock is made.
                _ActionPrivacyResultHandler += new ActionResultHandler(_actionPrivacyLockResultHadler);
                _privacyLock.ConfirmPrivacyLock(key, _ActionPrivacyResultHandler);
            }
            else
            {
                _PatternMode = PatternInputMode.Idle;
            }
        }

        /// <summary>
        /// Clears the drawing and the chosen circles when the pointer leaves; _PatternMode is left
        /// as it is.
        /// </summary>
        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            ResetPatternLock();
        }

        /// <summary>
        /// Tears down in this order: release the lock service, close the host frame, hand the
        /// device back to the device manager, then mark the device opened. Any exception is
        /// swallowed, so a failure in one step skips the steps after it.
        /// </summary>
        private void Close()
        {
            try
            {
                _privacyLock.DeInit();

                SubFrameInstance.Close();
                _deviceManager.ConnectBySecurityWindow(_deviceConnection.Parent);
                
                this._deviceConnection.Parent.Opened();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the sequence and each circle's selected look, removes the stretching line if
        /// child 0 is a Path, then removes every canvas child after the first nine, which drops the
        /// fixed segments.
        /// </summary>
        private void ResetPatternLock()
        {
            _PatternLockPassword.Clear();
            ui_apc1.SetSelectedReset();
            ui_apc2.SetSelectedReset();
            ui_apc3.SetSelectedReset();
            ui_apc4.SetSelectedReset();
            ui_apc5.SetSelectedReset();
            ui_apc6.SetSelectedReset();
            ui_apc7.SetSelectedReset();
            ui_apc8.SetSelectedReset();
            ui_apc9.SetSelectedReset();

            if (ui_cvsPatternLock.Children[0] as Path != null)
            {
                ui_cvsPatternLock.Children.RemoveAt(0);
            }

            if (ui_cvsPatternLock.Children.Count > 9)
            {
                ui_cvsPatternLock.Children.RemoveRange(9, ui_cvsPatternLock.Children.Count - 9);
            }
        }

        /// <summary>
        /// Builds a translucent, round-capped, 20-pixel segment between the centres of the two
        /// circles, treating the pair in either order. For example 3 and 7 match the (3,7) branch
        /// and give points [2] to [6]. The segment is appended at the end of the canvas, so it
        /// never takes the place of child 0.
        /// </summary>
        private void DrawConnectedLine(int LastChecked, int CurrentChecked)
        {
            Path path = new Path();
            path.Stroke = Brushes.White;

            path.StrokeThickness = 20;
            path.Opacity = 0.4;
            path.StrokeStartLineCap = PenLineCap.Round;
            path.StrokeEndLineCap = PenLineCap.Round;

            // Each block tests the pairs that begin with one circle value; a pair matches at most
            // one branch across all blocks. If the two values are equal, Data stays unset.
            if ((LastChecked == 1 && CurrentChecked == 2) || (LastChecked == 2 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[1]);
            } else if((LastChecked == 1 && CurrentChecked == 3) || (LastChecked == 3 &&CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[2]);
            }
            else if((LastChecked == 1 && CurrentChecked == 4) || (LastChecked == 4 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[3]);
            }
            else if((LastChecked == 1 && CurrentChecked == 5) || (LastChecked == 5 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[4]);
            }
            else if((LastChecked == 1 && CurrentChecked == 6) || (LastChecked == 6 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[5]);
            }
            else if((LastChecked == 1 && CurrentChecked == 7) || (LastChecked == 7 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[6]);
            }
            else if ((LastChecked == 1 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[7]);
            }
            else if ((LastChecked == 1 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 1))
            {
                path.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[8]);
            }

            if ((LastChecked == 2 && CurrentChecked == 3) || (LastChecked == 3 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[2]);
            }
            else if ((LastChecked == 2 && CurrentChecked == 4) || (LastChecked == 4 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[3]);
            }
            else if ((LastChecked == 2 && CurrentChecked == 5) || (LastChecked == 5 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[4]);
            }
            else if ((LastChecked == 2 && CurrentChecked == 6) || (LastChecked == 6 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[5]);
            }
            else if ((LastChecked == 2 && CurrentChecked == 7) || (LastChecked == 7 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[6]);
            }
            else if ((LastChecked == 2 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[7]);
            }
            else if ((LastChecked == 2 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 2))
            {
                path.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[8]);
            }

            if ((LastChecked == 3 && CurrentChecked == 4) || (LastChecked == 4 && CurrentChecked == 3))
            {
                path.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[3]);
            }
            else if ((LastChecked == 3 && CurrentChecked == 5) || (LastChecked == 5 && CurrentChecked == 3))
            {
                path.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[4]);
            }
            else if ((LastChecked == 3 && CurrentChecked == 6) || (LastChecked == 6 && CurrentChecked == 3))
            {
                path.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[5]);
            }
            else if ((LastChecked == 3 && CurrentChecked == 7) || (LastChecked == 7 && CurrentChecked == 3))
            {
                path.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[6]);
            }
            else if ((LastChecked == 3 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 3))
            {
                path.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[7]);
            }
            else if ((LastChecked == 3 && CurrentChecked == 9) || (LastChecked == 9&& CurrentChecked == 3))
            {
                path.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[8]);
            }

            if ((LastChecked == 4 && CurrentChecked == 5) || (LastChecked == 5 && CurrentChecked == 4))
            {
                path.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[4]);
            }
            else if ((LastChecked == 4 && CurrentChecked == 6) || (LastChecked == 6 && CurrentChecked == 4))
            {
                path.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[5]);
            }
            else if ((LastChecked == 4 && CurrentChecked == 7) || (LastChecked == 7 && CurrentChecked == 4))
            {
                path.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[6]);
            }
            else if ((LastChecked == 4 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 4))
            {
                path.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[7]);
            }
            else if ((LastChecked == 4 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 4))
            {
                path.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[8]);
            }

            if ((LastChecked == 5 && CurrentChecked == 6) || (LastChecked == 6 && CurrentChecked == 5))
            {
                path.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[5]);
            }
            else if ((LastChecked == 5 && CurrentChecked == 7) || (LastChecked == 7 && CurrentChecked == 5))
            {
                path.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[6]);
            }
            else if ((LastChecked == 5 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 5))
            {
                path.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[7]);
            }
            else if ((LastChecked == 5 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 5))
            {
                path.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[8]);
            }

            if ((LastChecked == 6 && CurrentChecked == 7) || (LastChecked == 7 && CurrentChecked == 6))
            {
                path.Data = new LineGeometry(_PatternPointList[5], _PatternPointList[6]);
            }
            else if ((LastChecked == 6 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 6))
            {
                path.Data = new LineGeometry(_PatternPointList[5], _PatternPointList[7]);
            }
            else if ((LastChecked == 6 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 6))
            {
                path.Data = new LineGeometry(_PatternPointList[5], _PatternPointList[8]);
            }

            if ((LastChecked == 7 && CurrentChecked == 8) || (LastChecked == 8 && CurrentChecked == 7))
            {
                path.Data = new LineGeometry(_PatternPointList[6], _PatternPointList[7]);
            }
            else if ((LastChecked == 7 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 7))
            {
                path.Data = new LineGeometry(_PatternPointList[6], _PatternPointList[8]);
            }

            if ((LastChecked == 8 && CurrentChecked == 9) || (LastChecked == 9 && CurrentChecked == 8))
            {
                path.Data = new LineGeometry(_PatternPointList[7], _PatternPointList[8]);
            }

            ui_cvsPatternLock.Children.Add(path);
        }

        /// <summary>
        /// Creates the stretching line as a zero-length segment at the circle's centre. Inserting
        /// it at index 0 is what lets the other handlers find it as Children[0].
        /// </summary>
        private void DrawingConnectLine(int LastChecked)
        {
            Path path = new Path();
            path.Stroke = Brushes.White;

            path.StrokeThickness = 20;
            path.Opacity = 0.4;
            path.StrokeStartLineCap = PenLineCap.Round;
            path.StrokeEndLineCap = PenLineCap.Round;
            path.Data = new LineGeometry(_PatternPointList[LastChecked - 1], _PatternPointList[LastChecked - 1]);

            ui_cvsPatternLock.Children.Insert(0, path);
        }

        /// <summary>
        /// Returns the circle halfway between two circles on the same row, column or diagonal, and
        /// 0 for any other pair. The table works in both directions: 1 and 3 give 2, 7 and 9 give
        /// 8, 2 and 8 give 5, and 1 and 9 give 5. Neighbouring pairs such as 1 and 5 give 0.
        /// </summary>
        private int GetOverStepPatternCircle(int LastChecked, int CurrentChecked)
        {
            int value = 0;
            if (LastChecked == 1)
            {
                if (CurrentChecked == 3)
                {
                    value = 2;
                }
                else if (CurrentChecked == 7)
                {
                    value = 4;
                }
                else if (CurrentChecked == 9)
                {
                    value = 5;
                }
            }
            else if (LastChecked == 2)
            {
                if (CurrentChecked == 8)
                {
                    value = 5;
                }
            }
            else if (LastChecked == 3)
            {
                if (CurrentChecked == 1)
                {
                    value = 2;
                }
                else if (CurrentChecked == 7)
                {
                    value = 5;
                }
                else if (CurrentChecked == 9)
                {
                    value = 6;
                }
            }
            else if (LastChecked == 4)
            {
                if (CurrentChecked == 6)
                {
                    value = 5;
                }
            }
            else if (LastChecked == 6)
            {
                if (CurrentChecked == 4)
                {
                    value = 5;
                }
            }
            else if (LastChecked == 7)
            {
                if (CurrentChecked == 1)
                {
                    value = 4;
                }
                else if (CurrentChecked == 3)
                {
                    value = 5;
                }
                else if (CurrentChecked == 9)
                {
                    value = 8;
                }
            }
            else if (LastChecked == 8)
            {
                if (CurrentChecked == 2)
                {
                    value = 5;
                }
            }
            else if (LastChecked == 9)
            {
                if (CurrentChecked == 1)
                {
                    value = 5;
                }
                else if (CurrentChecked == 3)
                {
                    value = 6;
                }
                else if (CurrentChecked == 7)
                {
                    value = 8;
                }
            }
            return value;
        }

        /// <summary>
        /// Maps a value from 1 to 9 to its named circle control and returns null for any other
        /// value; callers check for null before using the result.
        /// </summary>
        private AndroidPatternCircle GetAndroidPatternCircle(int value)
        {
            switch (value)
            {
                case 1:
                    {
                        return ui_apc1;
                    }
                case 2:
                    {
                        return ui_apc2;
                    }
                case 3:
                    {
                        return ui_apc3;
                    }
                case 4:
                    {
                        return ui_apc4;
                    }
                case 5:
                    {
                        return ui_apc5;
                    }
                case 6:
                    {
                        return ui_apc6;
                    }
                case 7:
                    {
                        return ui_apc7;
                    }
                case 8:
                    {
                        return ui_apc8;
                    }
                case 9:
                    {
                        return ui_apc9;
                    }
                    
                default:
                    {
                        return null;
                    }
            }
        }
    }
}
