/*
 * Turns a 3x3 grid of dot controls into a pattern-lock pad and sends the finished pattern to the
 * device helper found in DataContext. A press on a dot starts a drawing. Entering more dots with
 * the left button held adds them, and Border_MouseUp, or a ninth dot, ends the drawing. The chosen
 * dots are kept in _PatternLockPassword. A loose line that follows the pointer sits at canvas
 * child index 0, and fixed lines between chosen dots are added after the dot controls.
 * _PatternMode gates the handlers: Idle accepts a new press, Busy means drawing, and Finish makes
 * presses ignored and freezes the loose line until something sets Idle again. A rejected pattern
 * is shown as invalid for one second, and then the timer tick resets everything.
 */
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows.Threading;
using Kies.Interface.Device;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Interaction logic for AndroidPatternLock.xaml
    /// </summary>
    public partial class AndroidPatternLock : UserControl
    {
        /// <summary>
        /// Signature for handlers of the InputPasswordCorrect routed event, which is raised for
        /// every confirmation result, not only for success.
        /// </summary>
        public delegate void CorrectPasswordEventHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// Values of the chosen dots, in the order they were chosen. The Contains checks in
        /// ui_apc_MouseEnter keep each value in the list only once.
        /// </summary>
        List<int> _PatternLockPassword = new List<int>();

        /// <summary>
        /// Drawing state. Idle lets ui_apc_MouseDown start a pattern, Busy marks a drawing in
        /// progress, and Finish stops the loose line from following the pointer while the pattern
        /// is checked or shown as failed.
        /// </summary>
        public enum PatternInputMode
        {
            Idle,
            Busy,
            Finish
        }

        PatternInputMode _PatternMode = PatternInputMode.Idle;
        /// <summary>
        /// One-second timer started by FailProcess. Its tick ends the failure display and returns
        /// the control to Idle.
        /// </summary>
        DispatcherTimer _InvalidSelectTimer = new DispatcherTimer();

        /// <summary>
        /// FailProcess sets this to true and the timer tick sets it back to false, so it is true
        /// only while a rejected pattern is on show.
        /// </summary>
        public bool DisablePatternLock
        {
            get { return (bool)GetValue(DisablePatternLockProperty); }
            set { SetValue(DisablePatternLockProperty, value); }
        }

        public static readonly DependencyProperty DisablePatternLockProperty =
            DependencyProperty.Register("DisablePatternLock", typeof(bool), typeof(AndroidPatternLock), new PropertyMetadata(false));

        public string DevicePassword
        {
            get { return (string)GetValue(DevicePasswordProperty); }
            set { SetValue(DevicePasswordProperty, value); }
        }

        public static readonly DependencyProperty DevicePasswordProperty =
            DependencyProperty.Register("DevicePassword", typeof(string), typeof(AndroidPatternLock), new PropertyMetadata(""));

        /// <summary>
        /// True from the moment a press lands on a dot until the pointer leaves the border or the
        /// failure display ends.
        /// </summary>
        public bool IsValidDrawing
        {
            get { return (bool)GetValue(IsValidDrawingProperty); }
            set { SetValue(IsValidDrawingProperty, value); }
        }

        public static readonly DependencyProperty IsValidDrawingProperty =
            DependencyProperty.Register("IsValidDrawing", typeof(bool), typeof(AndroidPatternLock), new PropertyMetadata(false));


        /// <summary>
        /// Centres of the nine dots in canvas coordinates, indexed by dot value minus one. Columns
        /// are at x 58, 129 and 199 and rows at y 45, 115 and 185, so dot 5 sits at (129, 115).
        /// </summary>
        List<Point> _PatternPointList = new List<Point>();

        /// <summary>
        /// Wraps the bubbling routed event, so ancestors of this control can handle it as well as
        /// direct subscribers.
        /// </summary>
        public event AndroidPatternLock.CorrectPasswordEventHandler InputPasswordCorrect
        {
            add
            {
                AddHandler(InputPasswordCorrectEvent, value);
            }
            remove
            {
                RemoveHandler(InputPasswordCorrectEvent, value);
            }
        }

        /// <summary>
        /// Bubbles up the element tree. ConfirmPassWord passes the LockInfoRet result as the source
        /// argument of the args.
        /// </summary>
        public static readonly RoutedEvent InputPasswordCorrectEvent =
            EventManager.RegisterRoutedEvent("InputPasswordCorrect", RoutingStrategy.Bubble, typeof(CorrectPasswordEventHandler), typeof(AndroidPatternLock));

        public AndroidPatternLock()
        {
            this.InitializeComponent();

            // The point for dot n must be added at index n-1, because DrawingConnectLine,
            // ui_apc_MouseEnter and DrawConnectedLine all look points up by value minus one.
            Point P1 = new Point(58, 45);
            Point P2 = new Point(129, 45);
            Point P3 = new Point(199, 45);
            Point P4 = new Point(58, 115);
            Point P5 = new Point(129, 115);
            Point P6 = new Point(199, 115);
            Point P7 = new Point(58, 185);
            Point P8 = new Point(129, 185);
            Point P9 = new Point(199, 185);

            _PatternPointList.Add(P1);
            _PatternPointList.Add(P2);
            _PatternPointList.Add(P3);
            _PatternPointList.Add(P4);
            _PatternPointList.Add(P5);
            _PatternPointList.Add(P6);
            _PatternPointList.Add(P7);
            _PatternPointList.Add(P8);
            _PatternPointList.Add(P9);


            // This is how long FailProcess leaves the invalid pattern on screen before the tick
            // resets it.
            _InvalidSelectTimer.Interval = new TimeSpan(0, 0, 1);
            _InvalidSelectTimer.Tick += new EventHandler(_InvalidSelectTimer_Tick);
        }

        /// <summary>
        /// Stopping the timer first makes the tick run once per FailProcess. Then the selection and
        /// lines are cleared, the mode returns to Idle and input is enabled again.
        /// </summary>
        void _InvalidSelectTimer_Tick(object sender, EventArgs e)
        {
            _InvalidSelectTimer.Stop();
            _PatternMode = PatternInputMode.Idle;
            ResetPatternLock();
            IsValidDrawing = false;
            DisablePatternLock = false;
        }

        /// <summary>
        /// Value of the dot added most recently. ResetPatternLock sets it to -1, which
        /// ui_apc_MouseEnter reads as no drawing started.
        /// </summary>
        int _LastCheckedPatternCircle = 0;

        /// <summary>
        /// Any press outside Idle is marked handled and dropped, so a press during a drawing or
        /// during the failure display cannot restart input.
        /// </summary>
        private void ui_apc_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_PatternMode != PatternInputMode.Idle)
            {
                e.Handled = true;
                return;
            }

            // Busy is set and the old drawing cleared before the button check. Stopping the timer
            // keeps a later tick from wiping out this new drawing.
            _PatternMode = PatternInputMode.Busy;
            _InvalidSelectTimer.Stop();
            ResetPatternLock();

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                AndroidPattern androidPatternCircle = sender as AndroidPattern;

                if (androidPatternCircle != null)
                {
                    // A valid start: the dot is highlighted, a zero-length loose line is anchored
                    // at its centre, and the dot becomes the first entry of the pattern.
                    IsValidDrawing = true;

                    androidPatternCircle.SelectVisible();
                    DrawingConnectLine(androidPatternCircle.Value);
                    _LastCheckedPatternCircle = androidPatternCircle.Value;
                    _PatternLockPassword.Add(androidPatternCircle.Value);  //재 입력된 비밀번호
                }
            }
        }


        /// <summary>
        /// Clears the pattern and every line. The loose line at index 0 must be removed first,
        /// because only then are the dots back at indexes 0 to 8, so that RemoveRange removes
        /// exactly the lines that DrawConnectedLine added.
        /// </summary>
        private void ResetPatternLock()
        {
            // With -1 here, ui_apc_MouseEnter ignores entered dots until the next press on a dot.
            _LastCheckedPatternCircle = -1;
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

            // When there is no loose line, index 0 holds a dot control, and the type check keeps
            // that dot from being removed.
            if (ui_cvsPatternLock.Children[0] is Path)
                ui_cvsPatternLock.Children.RemoveAt(0);

            // Children 0 to 8 are taken to be the nine dot controls, so only the line paths added
            // after them are removed.
            ui_cvsPatternLock.Children.RemoveRange(9, ui_cvsPatternLock.Children.Count - 9);
        }

        /// <summary>
        /// Creates the loose line that Border_MouseMove stretches to the pointer and
        /// ui_apc_MouseEnter re-anchors at each new dot. Its start and end are both the chosen
        /// dot's centre, so it begins with zero length. LastChecked must be 1 to 9 or the list
        /// index is out of range.
        /// </summary>
        void DrawingConnectLine(int LastChecked)
        {
            Path dynamicPath = new Path();
            dynamicPath.Stroke = Brushes.White;
            dynamicPath.StrokeThickness = 20;
            dynamicPath.Opacity = 0.4;
            dynamicPath.StrokeStartLineCap = PenLineCap.Round;
            dynamicPath.StrokeEndLineCap = PenLineCap.Round;


            dynamicPath.Data =
                new LineGeometry
                (
                    _PatternPointList[LastChecked - 1],
                    _PatternPointList[LastChecked - 1]
                );

            // Index 0 is where the move handler, the enter handler and the reset code look for
            // this line. Inserting it there shifts the dot controls up by one.
            ui_cvsPatternLock.Children.Insert(0, dynamicPath);
        }

        /// <summary>
        /// Extends the pattern when the pointer enters a dot with the left button held after a
        /// valid start. A dot that is already in the pattern causes no change.
        /// </summary>
        private void ui_apc_MouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _LastCheckedPatternCircle != -1)
            {
                AndroidPattern androidPatternCircle = sender as AndroidPattern;

                if (androidPatternCircle != null)
                {
                    if (!_PatternLockPassword.Contains(androidPatternCircle.Value))
                    {
                        // InsertPosition becomes 1 when a skipped middle dot is added first, so
                        // that the lookup below still finds the dot chosen before it.
                        int InsertPosition = 0;
                        // Example: if the last dot is 1 and dot 3 is entered, the result is 2. If
                        // 2 is unused, the list goes from [1] to [1, 2] and CheckedValue is list[2
                        // - 1 - 1] = 1. A line from 1 to 3 is drawn, and adding 3 gives [1, 2, 3].
                        int TargetValue = GetOverStepPatternCircle(_LastCheckedPatternCircle, androidPatternCircle.Value);

                        if (TargetValue != 0)
                        {
                            if (!_PatternLockPassword.Contains(TargetValue))
                            {
                                _PatternLockPassword.Add(TargetValue);
                                InsertPosition = 1;

                                AndroidPattern apc = GetAndroidPatternCircle(TargetValue);
                                if (apc != null)
                                {
                                    apc.SelectVisible();
                                    AndroidPattern.SetDirectionVisible(androidPatternCircle.Value, apc);
                                }
                            }
                        }

                        if (_PatternLockPassword.Count != 0)
                        {
                            // This is the dot chosen before the entered one, stepping past a
                            // middle dot that was just added, so the fixed line runs straight from
                            // it to the entered dot.
                            int CheckedValue = _PatternLockPassword[_PatternLockPassword.Count - 1 - InsertPosition];
                            AndroidPattern.SetDirectionVisible(androidPatternCircle.Value, GetAndroidPatternCircle(CheckedValue));
                            DrawConnectedLine(CheckedValue, androidPatternCircle.Value);
                            // Once the fixed line is in place, the loose line's start moves to the
                            // entered dot's centre so that it follows the pointer from there.
                            Path dynamicPath = ui_cvsPatternLock.Children[0] as Path;

                            if (dynamicPath != null)
                            {
                                LineGeometry lineGeometry = dynamicPath.Data as LineGeometry;
                                if (lineGeometry != null)
                                {
                                    Point p = _PatternPointList[androidPatternCircle.Value - 1];
                                    lineGeometry.StartPoint = new Point(p.X, p.Y);
                                }
                            }
                        }

                        // Added last, so the list keeps the order in which the dots were entered.
                        _PatternLockPassword.Add(androidPatternCircle.Value);  //재 입력된 비밀번호
                        _LastCheckedPatternCircle = androidPatternCircle.Value;

                        // 최대 패턴잠금 수는 9개 24.03.2017 임시코드
                        if (_PatternLockPassword.Count > 8)
                        {
                            // A ninth entry submits the pattern at once, as if the button had been
                            // released. The null arguments do no harm because Border_MouseUp does
                            // not read its parameters.
                            Border_MouseUp(null, null);
                        }
                    }
                }
            }
            else
            {
                // Entering a dot without a started drawing, or without the left button held, is
                // only marked handled.
                e.Handled = true;
                return;
            }
        }

        // return value is 0 or patternNo
        int GetOverStepPatternCircle(int LastChecked, int CurrentChecked)
        {
            // Returns the dot lying halfway between two dots on a straight row, column or
            // diagonal, or 0 if there is none. For 1 and 9 the result is 5, and for 1 and 6 it is
            // 0. The table is symmetric, and 5 never appears as LastChecked because the centre has
            // no dot two steps away.
            int returnValue = 0;

            if (LastChecked == 1)
            {
                if (CurrentChecked == 3)
                    returnValue = 2;
                else if (CurrentChecked == 7)
                    returnValue = 4;
                else if (CurrentChecked == 9)
                    returnValue = 5;
            }
            else if (LastChecked == 2)
            {
                if (CurrentChecked == 8)
                    returnValue = 5;
            }
            else if (LastChecked == 3)
            {
                if (CurrentChecked == 1)
                    returnValue = 2;
                else if (CurrentChecked == 7)
                    returnValue = 5;
                else if (CurrentChecked == 9)
                    returnValue = 6;
            }
            else if (LastChecked == 4)
            {
                if (CurrentChecked == 6)
                    returnValue = 5;
            }
            else if (LastChecked == 6)
            {
                if (CurrentChecked == 4)
                    returnValue = 5;
            }
            else if (LastChecked == 7)
            {
                if (CurrentChecked == 1)
                    returnValue = 4;
                else if (CurrentChecked == 3)
                    returnValue = 5;
                else if (CurrentChecked == 9)
                    returnValue = 8;
            }
            else if (LastChecked == 8)
            {
                if (CurrentChecked == 2)
                    returnValue = 5;
            }
            else if (LastChecked == 9)
            {
                if (CurrentChecked == 1)
                    returnValue = 5;
                else if (CurrentChecked == 3)
                    returnValue = 6;
                else if (CurrentChecked == 7)
                    returnValue = 8;
            }

            return returnValue;
        }

        AndroidPattern GetAndroidPatternCircle(int value)
        {
            // Maps the values 1 to 9 to their dot controls. Any other value gives null.
            if (value == 1)
                return ui_apc1;
            else if (value == 2)
                return ui_apc2;
            else if (value == 3)
                return ui_apc3;
            else if (value == 4)
                return ui_apc4;
            else if (value == 5)
                return ui_apc5;
            else if (value == 6)
                return ui_apc6;
            else if (value == 7)
                return ui_apc7;
            else if (value == 8)
                return ui_apc8;
            else if (value == 9)
                return ui_apc9;
            else
                return null;
        }

        void DrawConnectedLine(int LastChecked, int CurrentChecked)
        {
            // Builds a fixed line between the centres of two dots, in either order, styled like
            // the loose line. Each unordered pair appears in only one branch, so the separate
            // if-chains never both match. A pair that matches none, such as two equal values,
            // leaves Data unset.
            Path fixedPath = new Path();
            fixedPath.Stroke = Brushes.White;
            fixedPath.StrokeThickness = 20;
            fixedPath.Opacity = 0.4;
            fixedPath.StrokeStartLineCap = PenLineCap.Round;
            fixedPath.StrokeEndLineCap = PenLineCap.Round;

            // Each branch is the same as LineGeometry(_PatternPointList[a - 1],
            // _PatternPointList[b - 1]), where a is the smaller value and b the larger.
            if (LastChecked == 1 && CurrentChecked == 2 || LastChecked == 2 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[1]);
            else if (LastChecked == 1 && CurrentChecked == 3 || LastChecked == 3 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[2]);
            else if (LastChecked == 1 && CurrentChecked == 4 || LastChecked == 4 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[3]);
            else if (LastChecked == 1 && CurrentChecked == 5 || LastChecked == 5 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[4]);
            else if (LastChecked == 1 && CurrentChecked == 6 || LastChecked == 6 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[5]);
            else if (LastChecked == 1 && CurrentChecked == 7 || LastChecked == 7 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[6]);
            else if (LastChecked == 1 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[7]);
            else if (LastChecked == 1 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 1)
                fixedPath.Data = new LineGeometry(_PatternPointList[0], _PatternPointList[8]);

            if (LastChecked == 2 && CurrentChecked == 3 || LastChecked == 3 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[2]);
            else if (LastChecked == 2 && CurrentChecked == 4 || LastChecked == 4 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[3]);
            else if (LastChecked == 2 && CurrentChecked == 5 || LastChecked == 5 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[4]);
            else if (LastChecked == 2 && CurrentChecked == 6 || LastChecked == 6 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[5]);
            else if (LastChecked == 2 && CurrentChecked == 7 || LastChecked == 7 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[6]);
            else if (LastChecked == 2 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[7]);
            else if (LastChecked == 2 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 2)
                fixedPath.Data = new LineGeometry(_PatternPointList[1], _PatternPointList[8]);

            if (LastChecked == 3 && CurrentChecked == 4 || LastChecked == 4 && CurrentChecked == 3)
                fixedPath.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[3]);
            else if (LastChecked == 3 && CurrentChecked == 5 || LastChecked == 5 && CurrentChecked == 3)
                fixedPath.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[4]);
            else if (LastChecked == 3 && CurrentChecked == 6 || LastChecked == 6 && CurrentChecked == 3)
                fixedPath.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[5]);
            else if (LastChecked == 3 && CurrentChecked == 7 || LastChecked == 7 && CurrentChecked == 3)
                fixedPath.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[6]);
            else if (LastChecked == 3 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 3)
                fixedPath.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[7]);
            else if (LastChecked == 3 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 3)
                fixedPath.Data = new LineGeometry(_PatternPointList[2], _PatternPointList[8]);

            if (LastChecked == 4 && CurrentChecked == 5 || LastChecked == 5 && CurrentChecked == 4)
                fixedPath.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[4]);
            else if (LastChecked == 4 && CurrentChecked == 6 || LastChecked == 6 && CurrentChecked == 4)
                fixedPath.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[5]);
            else if (LastChecked == 4 && CurrentChecked == 7 || LastChecked == 7 && CurrentChecked == 4)
                fixedPath.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[6]);
            else if (LastChecked == 4 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 4)
                fixedPath.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[7]);
            else if (LastChecked == 4 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 4)
                fixedPath.Data = new LineGeometry(_PatternPointList[3], _PatternPointList[8]);

            if (LastChecked == 5 && CurrentChecked == 6 || LastChecked == 6 && CurrentChecked == 5)
                fixedPath.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[5]);
            else if (LastChecked == 5 && CurrentChecked == 7 || LastChecked == 7 && CurrentChecked == 5)
                fixedPath.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[6]);
            else if (LastChecked == 5 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 5)
                fixedPath.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[7]);
            else if (LastChecked == 5 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 5)
                fixedPath.Data = new LineGeometry(_PatternPointList[4], _PatternPointList[8]);

            if (LastChecked == 6 && CurrentChecked == 7 || LastChecked == 7 && CurrentChecked == 6)
                fixedPath.Data = new LineGeometry(_PatternPointList[5], _PatternPointList[6]);
            else if (LastChecked == 6 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 6)
                fixedPath.Data = new LineGeometry(_PatternPointList[5], _PatternPointList[7]);
            else if (LastChecked == 6 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 6)
                fixedPath.Data = new LineGeometry(_PatternPointList[5], _PatternPointList[8]);

            if (LastChecked == 7 && CurrentChecked == 8 || LastChecked == 8 && CurrentChecked == 7)
                fixedPath.Data = new LineGeometry(_PatternPointList[6], _PatternPointList[7]);
            else if (LastChecked == 7 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 7)
                fixedPath.Data = new LineGeometry(_PatternPointList[6], _PatternPointList[8]);
            else if (LastChecked == 8 && CurrentChecked == 9 || LastChecked == 9 && CurrentChecked == 8)
                fixedPath.Data = new LineGeometry(_PatternPointList[7], _PatternPointList[8]);

            // Adding it at the end puts it after the dot controls, in the range that
            // ResetPatternLock removes in one call.
            ui_cvsPatternLock.Children.Add(fixedPath);
        }

        void FailProcess()
        {
            // Shows a rejected pattern. Each chosen dot switches to its invalid look, the loose
            // line is removed while the fixed lines stay, and input is disabled until the timer
            // tick one second later. _PatternMode stays at Finish during that time, so presses and
            // pointer movement are ignored.
            foreach (int PatternLock in _PatternLockPassword)
            {
                AndroidPattern apcFailed = GetAndroidPatternCircle(PatternLock);
                if (apcFailed != null)
                    apcFailed.SelectInvalidVisible();
            }
            if (ui_cvsPatternLock.Children[0] is Path)
                ui_cvsPatternLock.Children.RemoveAt(0);

            DisablePatternLock = true;
            _InvalidSelectTimer.Start();
        }

        /// <summary>
        /// pass the password.
        /// </summary>
        /// <param name="password"></param>
        void ConfirmPassWord(string password)
        {
            // If DataContext is not an IDeviceHelper, nothing is confirmed and no event is raised.
            IDeviceHelper pDevice = (this.DataContext as IDeviceHelper);
            if (pDevice != null)
            {
                //실제 디바이스에 전달하여 정상 카운트인지 체크를함
                LockInfoRet ret = pDevice.ConfirmPassword(password, ui_chkSavePassWord.IsChecked.Value);

                // PasswordNoty and CountOver both lead to the failure display. Any other result
                // apart from Success changes nothing here but still raises the event.
                if (ret.Equals(LockInfoRet.PasswordNoty))
                {
                    // 24.03.2017 패턴삭제
                    FailProcess();
                }
                else if (ret.Equals(LockInfoRet.CountOver))
                {
                    // 24.03.2017 패턴삭제
                    FailProcess();
                }
                else if (ret.Equals(LockInfoRet.Success))
                {
                    // On success the pattern and lines are cleared at once, with no failure
                    // display.
                    IsPasswordCorrect = true;
                    ResetPatternLock();
                }

                // The result itself is passed as the source argument of the args, so handlers can
                // tell which LockInfoRet the device returned.
                RoutedEventArgs eArgs = new RoutedEventArgs(InputPasswordCorrectEvent, ret);

                try
                {
                    // A TargetInvocationException thrown while raising the event is caught and
                    // dropped, so it does not escape the mouse handler that started the check.
                    RaiseEvent(eArgs);
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }
        }

        /// <summary>
        /// Set to false at the start of every Border_MouseUp and set to true only on a Success
        /// result.
        /// </summary>
        bool _isPasswordCorrect = false;

        public bool IsPasswordCorrect
        {
            get { return _isPasswordCorrect; }
            set { _isPasswordCorrect = value; }
        }

        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release while Idle is ignored. With fewer than four dots the control returns to
            // Idle with no device call. Otherwise the pattern is encoded and confirmed.
            IsPasswordCorrect = false;
            
            if (_PatternMode == PatternInputMode.Idle)
            {
                return;
            }

            _PatternMode = PatternInputMode.Finish;
            string PatternPassword = "";

            if (_PatternLockPassword.Count < 4)
            {
                _PatternMode = PatternInputMode.Idle;
                ResetPatternLock();
                return;
            }
            else
            {
                // 비밀번호 입력 종료, 비밀번호 체크
                for (int i = 0; i < _PatternLockPassword.Count; i++)
                {
                    // Encoding: each dot value minus one becomes a digit, and the digits are
                    // joined in order. Dots 1, 2, 3 and 6 give "0125", and a full pattern gives
                    // nine digits from 0 to 8.
                    int ptnLock = _PatternLockPassword[i];
                    ptnLock--;

                    PatternPassword += ptnLock.ToString();
                }
                ConfirmPassWord(PatternPassword);
            }
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving clears IsValidDrawing, the selection and all lines. _PatternMode and the
            // timer are left as they are.
            IsValidDrawing = false;
            ResetPatternLock();
        }

        private void Border_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Moves the end of the loose line to the pointer, in canvas coordinates. When no
            // drawing is in progress, index 0 holds a dot control, the cast gives null and nothing
            // happens. In Finish the line stays where it is.
            Path dynamicPath = ui_cvsPatternLock.Children[0] as Path;

            if (dynamicPath != null && _PatternMode != PatternInputMode.Finish)
            {
                LineGeometry lineGeometry = dynamicPath.Data as LineGeometry;
                if (lineGeometry != null)
                {
                    Point p = Mouse.GetPosition(ui_cvsPatternLock);
                    lineGeometry.EndPoint = new Point(p.X, p.Y);
                }
            }
        }

    }
}
