/*
 * Provides a popup form for entering a new group name, hosted through IPopupFrame. Close raises
 * Closed, SetTitle raises TitleChange, and DialogResult holds whether the user confirmed. Key and
 * mouse handlers are attached on Loaded and detached on Unloaded, so they are active only while
 * the control is loaded. Enter with a non-empty name, or the OK button, sets DialogResult true
 * before closing, and Cancel sets it false. Hovering the image button shows a grid of image
 * actions, and the background image decides whether the add-picture or the edit controls appear.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Kies.UI.Dialogs;
using Kies.UI;
using Kies.MVVM;
using Kies.UI.Controls;

namespace Phonebook.Popup
{
    public partial class AddGroup : UserControl, IPopupFrame
    {
        #region Event
        public event Close Closed;
        public event SetTitle TitleChange;
        #endregion Event

        #region Method
        public System.Windows.Window Owner
        {
            get;
            set;
        }

        public void Close()
        {
            // Closed is null when no host has subscribed, and then Close does nothing.
            if (null != Closed)
                Closed();
        }

        public void SetTitle(string title)
        {
            if (null != TitleChange)
                TitleChange(title);
        }
        #endregion Method

        #region Properties
        private bool _dialogResult;
        /// <summary>
        /// Set before each Close call, so a Closed subscriber can read the user's choice.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return this._dialogResult;
            }
            set
            {
                this._dialogResult = value;
            }
        }
        #endregion Properties

        public AddGroup()
        {
            InitializeComponent();
            // Subscribing in Loaded pairs each attach with the detach in Unloaded, and a control
            // that is loaded again gets its handlers back.
            Loaded += OnAddGroupLoaded;
            Unloaded += OnAddGroupUnloaded;
        }

        private void OnAddGroupLoaded(object sender, RoutedEventArgs e)
        {
            TxtbNewGroupName.Focus();
            TxtbNewGroupName.KeyDown += OnTxtbNewGroupNameKeyDown;
            btn_ImageAddButton.MouseEnter += OnButtonMouseEnter;
            btn_ModifyImage.Click += OnBtnModifyOrDeleteImageClick;
            btn_DeleteImage.Click += OnBtnModifyOrDeleteImageClick;
            ui_GridDeleteModifyImageButtons.MouseLeave += OnEditOrDeleteButtonMouseLeave;
            // Selecting all of a prefilled name lets typing replace it, and an empty box skips the
            // Select call.
            if (TxtbNewGroupName.Text.Length > 0)
            {
                TxtbNewGroupName.Select(0, TxtbNewGroupName.Text.Length);
            }
        }
        

        private void OnAddGroupUnloaded(object sender, RoutedEventArgs e)
        {
            TxtbNewGroupName.KeyDown -= OnTxtbNewGroupNameKeyDown;
            btn_ImageAddButton.MouseEnter -= OnButtonMouseEnter;
            btn_ModifyImage.Click -= OnBtnModifyOrDeleteImageClick;
            btn_DeleteImage.Click -= OnBtnModifyOrDeleteImageClick;
            ui_GridDeleteModifyImageButtons.MouseLeave -= OnEditOrDeleteButtonMouseLeave;
        }

        private void OnBtnModifyOrDeleteImageClick(object sender, RoutedEventArgs e)
        {
            // Either image action hides the grid of image buttons once clicked.
            ui_GridDeleteModifyImageButtons.Visibility = Visibility.Collapsed;
        }

        private void OnTxtbNewGroupNameKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter closes only when the name is non-empty, otherwise the key is ignored
                    // and the popup stays open.
                    if (!String.IsNullOrEmpty(TxtbNewGroupName.Text))
                    {
                        DialogResult = true;
                        Close();
                    }
                    break;
                default:
                    break;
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

		private void OnButtonMouseEnter(object sender, MouseEventArgs e)
		{
			Button btnButton = sender as Button;		
			if(btnButton != null && btnButton.Background != null)
			{
				ImageBrush brushBG = btnButton.Background as ImageBrush;
				if(brushBG != null && ui_GridDeleteModifyImageButtons != null)
				{
					// Defaults to false, so a brush with no ImageSource counts as having a photo
					// and shows the edit panel.
					bool bNoPhoto = false;
                    if(brushBG.ImageSource != null)
                    {
                        String imageSource = brushBG.ImageSource.ToString();
                        // The match ignores case, so a source ending in Contact_CardView_Image.png
                        // lowercases, matches and switches to the add-picture button.
                        if(imageSource != null && imageSource.ToLower().Contains("contact_cardview_image.png"))
                        {
                            bNoPhoto = true;
                        }
                    }

                    ui_GridDeleteModifyImageButtons.Visibility = Visibility.Visible;
                    if (bNoPhoto)
                    {
                        // Visibility changes only when ui_btnAddProfilePicture exists, and the
                        // edit panel is always set opposite to that button.
                        if (ui_btnAddProfilePicture != null)
                        {
                            if (ui_panEditProfilePicture != null)
                            {
                                ui_panEditProfilePicture.Visibility = Visibility.Collapsed;
                            }
                            ui_btnAddProfilePicture.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (ui_btnAddProfilePicture != null)
                        {
                            if (ui_panEditProfilePicture != null)
                            {
                                ui_panEditProfilePicture.Visibility = Visibility.Visible;
                            }
                            ui_btnAddProfilePicture.Visibility = Visibility.Collapsed;
                        }
                    }
                    
				}
			}
		}

        private void OnEditOrDeleteButtonMouseLeave(object sender, MouseEventArgs e)
        {
            // The grid collapses only when the pointer has left it, both image buttons and the
            // add-picture button, so moving between those controls keeps it open.
            if (ui_GridDeleteModifyImageButtons != null && btn_ModifyImage != null && btn_DeleteImage != null && ui_btnAddProfilePicture != null)
            {
                if (ui_GridDeleteModifyImageButtons.IsMouseOver == true || btn_ModifyImage.IsMouseOver == true
                    || btn_DeleteImage.IsMouseOver == true)
                {
                    return;
                }
                if (ui_btnAddProfilePicture.IsMouseOver == true)
                {
                    return;
                }
                ui_GridDeleteModifyImageButtons.Visibility = Visibility.Collapsed;
            }
        }
    }
}
