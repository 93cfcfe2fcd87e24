/*
 * A static coordinator that tracks which SelectableTextBlock is selected and switches edit mode in
 * response to input anywhere in the main window. The IsSelectable attached property only acts as a
 * trigger: its first change hooks PreviewMouseLeftButtonUp and PreviewKeyDown on the main window,
 * and this happens once. A click on a selectable block selects it. A later click on the same block
 * opens edit mode, unless it falls within the system double-click time. A click elsewhere commits
 * the combo text and closes edit mode, and F4 opens edit mode on the selected block. The
 * IsComboBoxMode setter in SelectableTextBlock reads and writes LastSelectedItem too, so both
 * classes share that state.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// MP list에 있는 칼럼들을 편집가능하도록 하기 위해
    /// SelectableTextBlockManager 클래스를 선언하고 handler를 연결한다.
    /// </summary>
    public static class SelectableTextBlockManager
    {
        #region [System API ]

        /// <summary>
        /// Win32 call returning the system double-click interval in milliseconds, read once in the
        /// static constructor.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDoubleClickTime();

        #endregion

        #region [ define variables ]

        /// <summary>
        /// Environment.TickCount taken when a block became selected, compared with the next click
        /// on it to tell a double click from a deliberate second click.
        /// </summary>
        private static int _tickCount;
        private static int _doubleClickTime;
        /// <summary>
        /// Also assigned by SelectableTextBlock.IsComboBoxMode, which clears it on leaving edit
        /// mode and sets it on entering.
        /// </summary>
        private static SelectableTextBlock _lastSelectedItem = null;

        public static int TickCnt
        {
            get { return _tickCount; }
            set { _tickCount = value; }
        }

        public static int DoubleClickTime
        {
            get { return _doubleClickTime; }
            set { _doubleClickTime = value; }
        }

        public static SelectableTextBlock LastSelectedItem
        {
            get { return _lastSelectedItem; }
            set { _lastSelectedItem = value; }
        }

        public static DependencyProperty IsSelectableProperty =
            DependencyProperty.RegisterAttached(
            "IsSelectable",
            typeof(bool),
            typeof(SelectableTextBlockManager),
            new FrameworkPropertyMetadata(OnIsSelectableChanged));

        /// <summary>
        /// Guards the handler hookup so the window events are attached once, however many elements
        /// set IsSelectable.
        /// </summary>
        private static bool bInit = false;
        #endregion
        static SelectableTextBlockManager()
        {
            DoubleClickTime = GetDoubleClickTime();
        }

        public static void SetIsSelectable(DependencyObject depObj, bool isSet)
        {
            depObj.SetValue(IsSelectableProperty, isSet);
        }

        public static bool GetIsSelectable(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(IsSelectableProperty);
        }

        /// <summary>
        /// The new value is ignored; this relies on Application.Current.MainWindow being set when
        /// the first element changes the property.
        /// </summary>
        private static void OnIsSelectableChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            if (bInit == false)
            {
                bInit = true;
                Application.Current.MainWindow.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(MainWindow_PreviewMouseLeftButtonUp);
                Application.Current.MainWindow.PreviewKeyDown += new KeyEventHandler(MainWindow_PreviewKeyDown);
            }
        }

        private static void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // F4 opens edit mode only after an earlier click has selected a block.
            if (e.Key == Key.F4)
            {
                if (LastSelectedItem != null)
                {
                    LastSelectedItem.IsComboBoxMode = true;
                }
            }
        }

        private static void MainWindow_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //MusicPlayer 화면에서 item 이 selected 되면 item에만 combobox mode 지정
            //다른 곳으로 이동, secelected 되지 않으면 combobox mode 해제
            TextBlock tb = e.OriginalSource as TextBlock;

            // Clicks land on a TextBlock, including the text shown inside a SelectableTextBlock.
            if (tb != null)
            {
                //코드를 줄이고 이해하기 용이하게 하기 위해 Resusable 함수로 작성한다.
                SelectableTextBlock obj = VisualTreeSearch.FindParentControlOfType(tb, typeof(SelectableTextBlock))
                                                as SelectableTextBlock;
                if (obj == null)
                {
                    // The clicked TextBlock is outside any selectable block; if one is being
                    // edited, the clicked text is copied into it before edit mode closes.
                    if (LastSelectedItem != null && LastSelectedItem.IsComboBoxMode)
                    {
                        LastSelectedItem.Text = tb.Text;
                        LastSelectedItem.IsComboBoxMode = false; //true->false textbox 모드로 변경
                    }
                    LastSelectedItem = null;
                    return;
                }
                if (obj == LastSelectedItem)                                    //EditMode상태에서 selectable text emblock 을 click
                {
                    int doubleclickCnt = Environment.TickCount;
                    // Example: with a 500 ms double-click time and selection at tick 10000, a
                    // click at 10300 (difference 300) is ignored, while one at 10800 opens edit
                    // mode. TickCnt is not updated here.
                    if (Math.Abs(TickCnt - doubleclickCnt) < DoubleClickTime)
                    {
                        return;
                    }
                    obj.IsComboBoxMode = true;      //combobox 모드 변경
                    return;
                }
                //이전에 선택되었던 컨트롤이 편집상태이면  textblock 모드로 전환
                if (LastSelectedItem != null && LastSelectedItem.IsComboBoxMode)
                {
                    LastSelectedItem.IsComboBoxMode = false;
                }

                // 편집 입력
                LastSelectedItem = obj;
                // Saves the selection time so the next click on this block can be checked against
                // DoubleClickTime.
                TickCnt = Environment.TickCount;
                return;
            }

            // A source that is not a TextBlock but lies inside a selectable block, such as its own
            // combo box, is left for the control to handle.
            object o = e.OriginalSource;
            if (o != null)
            {
                SelectableTextBlock obj = VisualTreeSearch.FindParentControlOfType(o, typeof(SelectableTextBlock)) as SelectableTextBlock;
                if (obj != null)
                {
                    return;
                }
            }

            // 이하 combobox mode인 경우에만 실행
            if (LastSelectedItem != null && LastSelectedItem.IsComboBoxMode)
            {
                //Combobox 자식콘트롤 반환
                ComboBox cmbBox = VisualTreeSearch.GetDescendantByType((Visual)LastSelectedItem, typeof(ComboBox)) as ComboBox;
                // Empty combo text keeps the previous Text, but edit mode still closes.
                if (cmbBox != null && string.IsNullOrEmpty(cmbBox.Text) != true)
                {
                    LastSelectedItem.Text = cmbBox.Text;
                }
                LastSelectedItem.IsComboBoxMode = false; //true->false textbox 모드로 변경
            }
        }
    }


}
