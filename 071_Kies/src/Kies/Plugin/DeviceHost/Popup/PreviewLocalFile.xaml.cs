/*
 * Code-behind for the preview popup, acting as an IPopupFrame: the OK button sets DialogResult and
 * raises Closed for the host to handle. PopupOpened positions a small popup attached to an
 * editable text block. It shows the top or bottom arrow image depending on where the mouse sits
 * relative to the popup's grid. It then centres the grid horizontally over the text block, or
 * hides the content when the text is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// View로직
    /// </summary>
    public partial class PreviewLocalFile : UserControl, IPopupFrame
    {
        public PreviewLocalFile()
        {
            InitializeComponent();
        }

        #region PopupEvnet
        /// <summary>
        /// DialogResult is set before Close, so Closed handlers already read true.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        private void PopupOpened(object sender, EventArgs e)
        {
            System.Windows.Controls.Primitives.Popup popup = sender as System.Windows.Controls.Primitives.Popup;
            if (popup != null)
            {
                // The offset is reset to 0 on each opening so the later centring subtraction
                // starts from zero instead of adding to the previous shift.
                popup.HorizontalOffset = 0;

                if (popup != null)
                {
                    popup.HorizontalOffset = 0;

                    Grid grid = popup.Child as Grid;
                    if (grid != null)
                    {
                        Image img_topArrow;
                        Image img_bottomArrow;

                        try
                        {
                            img_topArrow = grid.FindName("img_TopArrow") as Image;
                            img_bottomArrow = grid.FindName("img_BottomArrow") as Image;

                            // Both points are in screen coordinates, so the mouse position and the
                            // grid's top-left corner are compared in the same space.
                            Point ctrlPoint = this.PointToScreen(Mouse.GetPosition(this));
                            Point parentPoint = grid.PointToScreen(new Point(0, 0));
                            double distance = ctrlPoint.Y - parentPoint.Y;

                            // Example: mouse at screen Y 110 and grid top at 100 gives a distance
                            // of 10, below 20, so the top arrow shows with offset -6; at mouse Y
                            // 150 the distance is 50, so the bottom arrow shows with offset 3.
                            if (ctrlPoint.Y <= parentPoint.Y || distance < 20)
                            {
                                if (img_topArrow != null)
                                    img_topArrow.Visibility = System.Windows.Visibility.Visible;
                                if (img_bottomArrow != null)
                                    img_bottomArrow.Visibility = System.Windows.Visibility.Hidden;

                                popup.VerticalOffset = -6;
                            }
                            else
                            {
                                if (img_topArrow != null)
                                    img_topArrow.Visibility = System.Windows.Visibility.Hidden;
                                if (img_bottomArrow != null)
                                    img_bottomArrow.Visibility = System.Windows.Visibility.Visible;

                                popup.VerticalOffset = 3;
                            }
                        }
                        catch
                        {
                            // If finding the images or converting the points throws, the exception
                            // is swallowed: only the offset of 3 is applied and arrow visibility
                            // is left as it was.
                            popup.VerticalOffset = 3;
                        }

                        double width = 0;

                        Evvinor.UI.Controls.EditableTextBlock textBlock = popup.PlacementTarget as Evvinor.UI.Controls.EditableTextBlock;

                        // An empty target text hides the popup content and returns before
                        // centring.
                        if (string.IsNullOrEmpty(textBlock.Text))
                        {
                            popup.Child.Visibility = Visibility.Hidden;
                            return;
                        }

                        if (popup.Child.Visibility == Visibility.Collapsed)
                            popup.Child.Visibility = Visibility.Visible;

                        if (textBlock != null)
                            width = textBlock.ActualWidth;


                        // Shifts the popup left by half the width difference so grid and text
                        // share a centre; e.g. a grid 200 wide over text 80 wide gives 60, moving
                        // HorizontalOffset from 0 to -60. The int cast drops any fraction.
                        int newOffset = (int)(grid.ActualWidth / 2 - width / 2);

                        popup.HorizontalOffset -= newOffset;
                    }
                }
            }
        }
        #endregion

        #region IPopupFrame Members

        public event Close Closed;

        /// <summary>
        /// Raises Closed with no arguments; nothing happens if no handler is attached.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        /// <summary>
        /// False by default; btnOK_Click sets it to true.
        /// </summary>
        public bool DialogResult  
        {
            get;
            set;
        }

        public event SetTitle TitleChange;

        /// <summary>
        /// Forwards the title to TitleChange subscribers, if any.
        /// </summary>
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion
    }
}
