/*
 * Tracks the LenTextBox the user last clicked inside the application's main window, and hides that
 * box's balloon when the window is resized, moved, deactivated or closing. The first change of the
 * IsAttached attached property on any element hooks the main window's events. A static flag guards
 * that hook, and Closing clears the flag after unhooking. Clicks are seen through the tunneling
 * PreviewMouseLeftButtonDown, so selection is updated before the clicked control handles the
 * click. Each selected box is watched for Unloaded so that neither static reference outlives its
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Util;
using Kies.Locale;
using Kies.UI.Controls;
using System.Windows.Threading;
using System.Windows.Input;

namespace Evvinor.UI.Controls
{
    #region LenTextBoxManager
    public static class LenTextBoxManager
    {
        /// <summary>
        /// 현재 선택된 LTB
        /// </summary>
        private static LenTextBox _lastSelectedItem = null;
        public static LenTextBox LastSelectedItem
        {
            get { return _lastSelectedItem; }
            set { _lastSelectedItem = value; }
        }

        /// <summary>
        /// 최근에 선택된 LTB
        /// </summary>
        private static LenTextBox _savedSelectedItem = null;
        /// <summary>
        /// Assigned together with LastSelectedItem whenever a non-null box is selected, but not
        /// cleared when null is selected. It therefore keeps the most recent box, and the
        /// balloon-closing handlers act on it.
        /// </summary>
        public static LenTextBox SavedSelectedItem
        {
            get { return _savedSelectedItem; }
            set { _savedSelectedItem = value; }
        }
        #region IsAttached 프로퍼티 정의

        /// <summary>
        /// The callback runs on any change of the value, false as well as true. Only the first
        /// change since startup, or since the last Closing, does any work.
        /// </summary>
        public static DependencyProperty IsAttachedProperty =
            DependencyProperty.RegisterAttached(
                "IsAttached", typeof(bool), typeof(LenTextBoxManager),
                new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(OnIsAttachedChanged)));

        public static void SetIsAttached(DependencyObject depObj, bool isSet)
        {
            depObj.SetValue(IsAttachedProperty, isSet);
        }

        public static bool GetIsAttached(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(IsAttachedProperty);
        }

        /// <summary>
        /// Balloon 제거처리 등 필요한 자원을 관리하기 위해
        /// 최초 호출시에 Desktop Window에 대한 이벤트 추가처리를 한다.
        /// </summary>
        private static bool bInit = false;
        /// <summary>
        /// The handlers attach to whichever window is Application.Current.MainWindow at the moment
        /// of this first change.
        /// </summary>
        private static void OnIsAttachedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            if (!bInit)
            {
                bInit = true;
                Application.Current.MainWindow.SizeChanged += new SizeChangedEventHandler(MainWindow_SizeChanged);
                Application.Current.MainWindow.LocationChanged += new EventHandler(MainWindow_LocationChanged);
                Application.Current.MainWindow.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_PreviewMouseLeftButtonDown);
                Application.Current.MainWindow.Deactivated += new EventHandler(MainWindow_Deactivated);
                Application.Current.MainWindow.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
            }

        }
        #endregion

        /// <summary>
        /// Deactivated hides the balloon in the same way CloseBalloon does, so switching away from
        /// the window leaves no balloon showing.
        /// </summary>
        static void MainWindow_Deactivated(object sender, EventArgs e)
        {
            if (SavedSelectedItem != null)
            {
                if (SavedSelectedItem.ShowBalloon)
                {
                    SavedSelectedItem.ShowBalloon = false;
                }
            }
        }

        private static void CloseBalloon()
        {
            if (SavedSelectedItem != null)
            {
                if (SavedSelectedItem.ShowBalloon)
                {
                    SavedSelectedItem.ShowBalloon = false;
                }
            }
        }

        static void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CloseBalloon();
        }

        static void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            CloseBalloon();
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal by target and
        /// method, and these handlers are static. Resetting bInit lets a later IsAttached change
        /// hook the main window again.
        /// </summary>
        static void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Application.Current.MainWindow.SizeChanged -= new SizeChangedEventHandler(MainWindow_SizeChanged);
            Application.Current.MainWindow.LocationChanged -= new EventHandler(MainWindow_LocationChanged);
            Application.Current.MainWindow.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(MainWindow_PreviewMouseLeftButtonDown);
            Application.Current.MainWindow.Deactivated -= new EventHandler(MainWindow_Deactivated);
            Application.Current.MainWindow.Closing -= new System.ComponentModel.CancelEventHandler(MainWindow_Closing);

            LastSelectedItem = null;
            SavedSelectedItem = null;
            bInit = false;
        }

        /// <summary>
        /// Example: box A is selected and the user clicks box B. A's balloon is hidden and its
        /// Unloaded handler is removed, then B becomes both Last and Saved. Clicking B again
        /// returns at once. Passing null clears LastSelectedItem only.
        /// </summary>
        public static void SetLastSelectedItem(LenTextBox ltb)
        {
            if (LastSelectedItem == ltb)
            {
                return;
            }

            if (LastSelectedItem != null)   // 정상적으로는 Null
            {
                if (LastSelectedItem.ShowBalloon)   // 정상적으로는 false
                    LastSelectedItem.ShowBalloon = false;
                LastSelectedItem.Unloaded -= new RoutedEventHandler(ltb_Unloaded);
            }

            LastSelectedItem = ltb;
            if (ltb != null)
            {
                // Removing before adding keeps exactly one handler, even if this box was hooked
                // earlier and never unhooked.
                ltb.Unloaded -= new RoutedEventHandler(ltb_Unloaded);
                ltb.Unloaded += new RoutedEventHandler(ltb_Unloaded);
                SavedSelectedItem = ltb;
            }
        }

        /// <summary>
        /// Clears whichever of the two references still points at the unloaded box, so later
        /// balloon closing never touches a removed control.
        /// </summary>
        private static void ltb_Unloaded(object sender, RoutedEventArgs e)
        {
            LenTextBox ltb = sender as LenTextBox;
            if (ltb != null)
            {
                ltb.Unloaded -= new RoutedEventHandler(ltb_Unloaded);
                if (LastSelectedItem == ltb) LastSelectedItem = null;
                if (SavedSelectedItem == ltb) SavedSelectedItem = null;
            }
        }

        private static void MainWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FrameworkElement fe = e.OriginalSource as FrameworkElement;
                if (fe != null)
                {
                    // A click anywhere inside an EditableTextBlock leaves the selection unchanged.
                    // So does a click outside every LenTextBox.
                    EditableTextBlock etb = VisualTreeSearch.FindParentControlOfType(fe, typeof(EditableTextBlock)) as EditableTextBlock;
                    if (etb == null)
                    {
                        LenTextBox currLtb = VisualTreeSearch.FindParentControlOfType(fe, typeof(LenTextBox)) as LenTextBox;
                        if (currLtb != null)
                        {
                            SetLastSelectedItem(currLtb);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion
}
