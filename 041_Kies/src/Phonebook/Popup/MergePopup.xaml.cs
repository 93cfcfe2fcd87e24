/*
 * Provides a confirmation popup whose OK and Cancel buttons record the choice in DialogResult and
 * then raise Closed through Close. Two handlers adjust controls defined in its markup. One stops
 * the mouse wheel from changing a closed combo box's selection. The other shifts a dropdown popup
 * so that it is centred under its toggle button while its horizontal offset is still zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Kies.UI.Dialogs;
using System.Windows.Controls.Primitives;

namespace Phonebook.Popup
{
    public partial class MergePopup : UserControl, IPopupFrame
    {
        public MergePopup()
        {
            InitializeComponent();
        }

        public event Close Closed;
        public event SetTitle TitleChange;

        #region Method
        private void OnGroupComboboxPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cmbComboBox = sender as ComboBox;
            if (cmbComboBox != null && cmbComboBox.IsDropDownOpen == false)
            {
                // Marking the wheel event handled while the list is closed stops the ComboBox from
                // stepping through items, and with the dropdown open the wheel scrolls the list as
                // usual.
                e.Handled = true;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void PopupOpened(object sender, EventArgs e)
        {
            System.Windows.Controls.Primitives.Popup popUp = sender as System.Windows.Controls.Primitives.Popup;
            if (popUp != null)
            {
                // The popup is adjusted only while HorizontalOffset is zero, so once shifted it is
                // not moved again on later openings, and a computed shift of zero leaves it
                // eligible next time.
                if (popUp.HorizontalOffset == 0 && popUp.Child != null)
                {
                    Grid parentGrid = popUp.Child as Grid;
                    if (parentGrid != null)
                    {
                        double nPlacementBtnWidth = 0;
                        ToggleButton placementBtn = popUp.PlacementTarget as ToggleButton;
                        if (placementBtn != null)
                        {
                            nPlacementBtnWidth = placementBtn.ActualWidth;
                        }
                        // Half the grid width minus half the button width, truncated to int. For
                        // example, a 200-wide grid over a 40-wide button gives 100 - 20 = 80, and
                        // the offset becomes -80. Without a ToggleButton target the button width
                        // stays 0.
                        int nOffset = (int)(parentGrid.ActualWidth / 2d - nPlacementBtnWidth/2);                        
                        popUp.HorizontalOffset -= nOffset;
                    }
                }
            }
        }
        #endregion

        #region IPopupFrame Members
        public System.Windows.Window Owner
        {
            get;
            set;
        }

        public void Close()
        {
            if (null != Closed)
                Closed();
        }

        public void SetTitle(string title)
        {
            if (null != TitleChange)
                TitleChange(title);
        } 
        #endregion

        private bool _dialogResult;
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }
    }
}
