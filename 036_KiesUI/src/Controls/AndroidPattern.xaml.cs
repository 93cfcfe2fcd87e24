/*
 * Drives the look of one dot of a drawn pattern. Each dot carries a numeric Value and switches
 * overlaid images between idle, selected, error and arrow states. The public instance methods move
 * a dot between these states. The static SetDirectionVisible rotates and shows the arrow on the
 * previously checked dot, using the Value of the dot just reached. Mouse handling selects the dot
 * on a direct left click. Entering it with the left button held selects it only while
 * IsValidDrawing is true, so a drag can mark a run of dots.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Kies.UI.Controls
{
    public partial class AndroidPattern : UserControl
    {
        public AndroidPattern()
        {
            // Loads the XAML that defines the ui_ images and the arrow rotation used by every
            // method below, so it has to run before any state method is called.
            InitializeComponent();
        }


        #region IsValidDrawing
        /// <summary>
        /// Defaults to false, so until a caller sets it, dragging onto the dot with the button held
        /// does nothing; a direct click still selects it.
        /// </summary>
        public static readonly DependencyProperty IsValidDrawingProperty = DependencyProperty.Register("IsValidDrawing", typeof(bool), typeof(AndroidPattern), new PropertyMetadata(false));

        public bool IsValidDrawing
        {
            get { return (bool)GetValue(IsValidDrawingProperty); }
            set { SetValue(IsValidDrawingProperty, value); }
        }
        #endregion

        #region Value
        /// <summary>
        /// Registered with null metadata, so the default is the int default 0, which matches no
        /// case in SetDirectionVisible: the angle stays unchanged while the arrow is still shown.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(AndroidPattern), null);

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion

        /// <summary>
        /// Shows the selection image and bright circle and hides the dim circle. It does not
        /// collapse ui_imgError or either arrow image, so a dot that was switched to the error look
        /// needs SetSelectedReset first, or error and selection images show together.
        /// </summary>
        public void SelectVisible()
        {
            ui_imgSelect.Visibility = Visibility.Visible;
            ui_imgCircle.Visibility = Visibility.Visible;
            ui_imgCircleDim.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Turns a selected dot into the error look: selection hidden, error shown, bright circle
        /// swapped for the dim one.
        /// </summary>
        public void SelectInvalidVisible()
        {
            ui_imgSelect.Visibility = Visibility.Collapsed;
            ui_imgError.Visibility = Visibility.Visible;

            // Only a dot whose normal arrow is currently visible gets the error arrow instead; a
            // dot whose arrow was never shown ends with no arrow at all.
            if (ui_imgDirection.Visibility == Visibility.Visible)
            {
                ui_imgDirection.Visibility = Visibility.Collapsed;
                ui_imgErrorDirection.Visibility = Visibility.Visible;
            }

            ui_imgCircle.Visibility = Visibility.Collapsed;
            ui_imgCircleDim.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Puts the dot back to its idle look, with every overlay collapsed and only the dim circle
        /// visible; of the methods here, only this one hides ui_imgError and ui_imgErrorDirection.
        /// </summary>
        public void SetSelectedReset()
        {
            ui_imgSelect.Visibility = Visibility.Collapsed;
            ui_imgError.Visibility = Visibility.Collapsed;
            ui_imgDirection.Visibility = Visibility.Collapsed;
            ui_imgErrorDirection.Visibility = Visibility.Collapsed;
            ui_imgCircle.Visibility = Visibility.Collapsed;
            ui_imgCircleDim.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets the arrow angle on the previous dot, LastCheckedAPC, by looking up the pair
        /// (CurrentValue, LastCheckedAPC.Value) in a fixed table, then shows that dot's arrow. For
        /// example, reaching 2 from 1 gives 90 degrees, reaching 1 from 2 gives 270, and reaching 5
        /// from 9 gives 315. Pairs the table does not list, such as equal values or values outside
        /// 1 to 9, leave the previous Angle in place.
        /// </summary>
        public static void SetDirectionVisible(int CurrentValue, AndroidPattern LastCheckedAPC)
        {
            // Without a previous dot there is nothing to point from, so no arrow is rotated or
            // shown.
            if (LastCheckedAPC == null)
                return;

            if (CurrentValue == 1)
            {
                if (LastCheckedAPC.Value == 2 || LastCheckedAPC.Value == 3)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 270;
                }
                else if (LastCheckedAPC.Value == 4 || LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 0;
                }
                else if (LastCheckedAPC.Value == 5 || LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 315;
                }
                else if (LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 300;
                }
                else if (LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 330;
                }
            }
            else if (CurrentValue == 2)
            {
                if (LastCheckedAPC.Value == 1)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 90;
                }
                else if (LastCheckedAPC.Value == 3)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 270;
                }
                else if (LastCheckedAPC.Value == 4)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 45;
                }
                else if (LastCheckedAPC.Value == 5 || LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 0;
                }
                else if (LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 315;
                }
                else if (LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 30;
                }
                else if (LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 330;
                }
            }
            else if (CurrentValue == 3)
            {
                if (LastCheckedAPC.Value == 1 || LastCheckedAPC.Value == 2)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 90;
                }
                else if (LastCheckedAPC.Value == 4)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 60;
                }
                else if (LastCheckedAPC.Value == 5 || LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 45;
                }
                else if (LastCheckedAPC.Value == 6 || LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 0;
                }
                else if (LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 30;
                }
            }
            else if (CurrentValue == 4)
            {
                if (LastCheckedAPC.Value == 1)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 180;
                }
                else if (LastCheckedAPC.Value == 2)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 225;
                }
                else if (LastCheckedAPC.Value == 3)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 240;
                }
                else if (LastCheckedAPC.Value == 5 || LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 270;
                }
                else if (LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 0;
                }
                else if (LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 315;
                }
                else if (LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 300;
                }
            }
            else if (CurrentValue == 5)
            {
                if (LastCheckedAPC.Value == 1)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 135;
                }
                else if (LastCheckedAPC.Value == 2)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 180;
                }
                else if (LastCheckedAPC.Value == 3)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 225;
                }
                else if (LastCheckedAPC.Value == 4)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 90;
                }
                else if (LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 270;
                }
                else if (LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 45;
                }
                else if (LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 0;
                }
                else if (LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 315;
                }
            }
            else if (CurrentValue == 6)
            {
                if (LastCheckedAPC.Value == 1)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 120;
                }
                else if (LastCheckedAPC.Value == 2)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 135;
                }
                else if (LastCheckedAPC.Value == 3)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 180;
                }
                else if (LastCheckedAPC.Value == 4 || LastCheckedAPC.Value == 5)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 90;
                }
                else if (LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 60;
                }
                else if (LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 45;
                }
                else if (LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 0;
                }
            }
            else if (CurrentValue == 7)
            {
                if (LastCheckedAPC.Value == 1 || LastCheckedAPC.Value == 4)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 180;
                }
                else if (LastCheckedAPC.Value == 2)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 210;
                }
                else if (LastCheckedAPC.Value == 3 || LastCheckedAPC.Value == 5)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 225;
                }
                else if (LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 240;
                }
                else if (LastCheckedAPC.Value == 8 || LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 270;
                }
            }
            else if (CurrentValue == 8)
            {
                if (LastCheckedAPC.Value == 1)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 150;
                }
                else if (LastCheckedAPC.Value == 2 || LastCheckedAPC.Value == 5)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 180;
                }
                else if (LastCheckedAPC.Value == 3)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 210;
                }
                else if (LastCheckedAPC.Value == 4)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 135;
                }
                else if (LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 225;
                }
                else if (LastCheckedAPC.Value == 7)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 90;
                }
                else if (LastCheckedAPC.Value == 9)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 270;
                }
            }
            else if (CurrentValue == 9)
            {
                if (LastCheckedAPC.Value == 1 || LastCheckedAPC.Value == 5)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 135;
                }
                else if (LastCheckedAPC.Value == 2)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 150;
                }
                else if (LastCheckedAPC.Value == 3 || LastCheckedAPC.Value == 6)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 180;
                }
                else if (LastCheckedAPC.Value == 4)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 120;
                }
                else if (LastCheckedAPC.Value == 5)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 135;
                }
                else if (LastCheckedAPC.Value == 7 || LastCheckedAPC.Value == 8)
                {
                    LastCheckedAPC.ui_rtfArrow.Angle = 90;
                }
            }

            // Runs for every non-null LastCheckedAPC, even when no table branch matched, so the
            // arrow appears at whatever angle it last had.
            LastCheckedAPC.ui_imgDirection.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// A left click selects this dot without checking IsValidDrawing, after the base handling
        /// has run.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Only proceeds when the event's Source is an AndroidPattern; any other source leaves
            // the dot unchanged.
            var apc = e.Source as AndroidPattern;

            if (apc != null)
            {
                SelectVisible();
            }
        }

        /// <summary>
        /// Entering the dot selects it only during a drag, meaning the left button is down, and
        /// only when IsValidDrawing has been set to true.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            var apc = e.Source as AndroidPattern;

            if (apc != null && e.LeftButton == MouseButtonState.Pressed)
            {
                if (this.IsValidDrawing)
                {
                    SelectVisible();
                }
            }
        }
    }
}
