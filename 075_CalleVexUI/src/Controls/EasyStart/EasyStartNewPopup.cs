/*
 * Shows up to four devices as radio slots and, for the checked slot, a menu of transfer actions
 * whose rows and labels are set by the slot's position, not by the device. The constructor binds
 * each slot to a DeviceIconCtrl from the list, checks each slot that has a connection, then checks
 * the slot whose connection ID matches the selected connection. Each Checked event resets the menu
 * and applies the EasyStartVisibility case fixed for that slot. The action buttons do no transfer
 * work here: they raise a routed event on the checked slot's DeviceIconCtrl. The host SubFrame is
 * read from an attached property and closed by the close button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using CalleVex.UI.Common;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Controls.EasyStart
{
	/// <summary>
	/// EasyStartNewPopup.xaml에 대한 상호 작용 논리
	/// </summary>
    public partial class EasyStartNewPopup : UserControl
    {
        /// <summary>
        /// Each value names one menu layout for SetEasyStartVisibilityCase. The slot handlers use
        /// CaseA for the first slot, CaseB for the second, CaseC for the third and CaseE for the
        /// fourth.
        /// </summary>
        public enum EasyStartVisibility
        {
            CaseA,
            CaseB,
            CaseC,
            CaseD,
            CaseE,
            CaseE1,
            CaseF_Camera,
            CaseF_Camcorder
        }

        /// <summary>
        /// Hold the constructor arguments as given; the slots themselves take their data from each
        /// radio button's DataContext.
        /// </summary>
        List<DeviceIconCtrl> DeviceIconCtrlListProperty { get; set; }
        IDeviceConnection SelectedDeviceConnectionProperty { get; set; }

        /// <summary>
        /// Handlers are attached before SetVisibilityList so that the checks it makes already run
        /// the Checked handlers and build the menu. SetCheckedDevice runs after it so that the
        /// match for the selected connection is checked last and decides the final menu.
        /// </summary>
        public EasyStartNewPopup(List<DeviceIconCtrl> DeviceIconCtrlList, IDeviceConnection SelectedDeviceConnection)
		{
			this.InitializeComponent();
            this.ui_btnClose.Click += new RoutedEventHandler(ui_btnClose_Click);

            this.ui_rdbFirstDevice.Checked += new RoutedEventHandler(ui_rdbFirstDevice_Checked);
            this.ui_rdbSecondDevice.Checked += new RoutedEventHandler(ui_rdbSecondDevice_Checked);
            this.ui_rdbThirdDevice.Checked += new RoutedEventHandler(ui_rdbThirdDevice_Checked);
            this.ui_rdbFourthDevice.Checked += new RoutedEventHandler(ui_rdbFourthDevice_Checked);

            this.ui_rdbFirstDevice.Unchecked += new RoutedEventHandler(ui_rdbFirstDevice_Unchecked);
            this.ui_rdbSecondDevice.Unchecked += new RoutedEventHandler(ui_rdbSecondDevice_Unchecked);
            this.ui_rdbThirdDevice.Unchecked += new RoutedEventHandler(ui_rdbThirdDevice_Unchecked);
            this.ui_rdbFourthDevice.Unchecked += new RoutedEventHandler(ui_rdbFourthDevice_Unchecked);

            this.ui_btnContentsToPC.Click += new RoutedEventHandler(ui_btnContentsToPC_Click);
            this.ui_btnPhoneBookToPC.Click += new RoutedEventHandler(ui_btnPhoneBookToPC_Click);
            this.ui_btnContentToPhone.Click += new RoutedEventHandler(ui_btnContentToPhone_Click);
            this.ui_btnOutlookSync.Click += new RoutedEventHandler(ui_btnOutlookSync_Click);

            DeviceIconCtrlListProperty = DeviceIconCtrlList;
            SelectedDeviceConnectionProperty = SelectedDeviceConnection;
            SetVisibilityList(DeviceIconCtrlList);
            SetCheckedDevice(SelectedDeviceConnection);

		}

        /// <summary>
        /// Raises the Outlook schedule sync event on the checked slot's DeviceIconCtrl, where
        /// handlers up its tree can act on it; with no slot checked the click does nothing.
        /// </summary>
        void ui_btnOutlookSync_Click(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIconCtrl = GetCheckedDevice();
            if (deviceIconCtrl != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceIconCtrl.DeviceEsayStartScheduleOutlookSyncEvent);
                deviceIconCtrl.RaiseEvent(newEventArgs);
            }
        }

        /// <summary>
        /// Same pattern as the Outlook button, raising the content sync event for sending PC
        /// content to the device.
        /// </summary>
        void ui_btnContentToPhone_Click(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIconCtrl = GetCheckedDevice();
            if (deviceIconCtrl != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceIconCtrl.DeviceEasyStartContentSyncEvent);
                deviceIconCtrl.RaiseEvent(newEventArgs);
            }
        }

        /// <summary>
        /// Same pattern, raising the event that saves the device's phone book to the PC.
        /// </summary>
        void ui_btnPhoneBookToPC_Click(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIconCtrl = GetCheckedDevice();
            if (deviceIconCtrl != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceIconCtrl.DeviceEsayStartPhoneBookSaveToPCEvent);
                deviceIconCtrl.RaiseEvent(newEventArgs);
            }
        }

        /// <summary>
        /// Same pattern, raising the event that saves the device's contents to the PC.
        /// </summary>
        void ui_btnContentsToPC_Click(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl deviceIconCtrl = GetCheckedDevice();
            if (deviceIconCtrl != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(DeviceIconCtrl.DeviceEasyStartContentSaveToPCEvent);
                deviceIconCtrl.RaiseEvent(newEventArgs);
            }
        }

        /// <summary>
        /// Tests the slots in order from first to fourth and returns the DataContext of the first
        /// checked one. Returns null when no slot is checked, or when the checked slot's
        /// DataContext is not a DeviceIconCtrl, for example a hidden slot that was never bound.
        /// </summary>
        public DeviceIconCtrl GetCheckedDevice()
        {
            if (this.ui_rdbFirstDevice.IsChecked == true)
            {
                return this.ui_rdbFirstDevice.DataContext as DeviceIconCtrl;
            }
            else if (this.ui_rdbSecondDevice.IsChecked == true)
            {
                return this.ui_rdbSecondDevice.DataContext as DeviceIconCtrl;
            }
            else if (this.ui_rdbThirdDevice.IsChecked == true)
            {
                return this.ui_rdbThirdDevice.DataContext as DeviceIconCtrl;
            }
            else if (this.ui_rdbFourthDevice.IsChecked == true)
            {
                return this.ui_rdbFourthDevice.DataContext as DeviceIconCtrl;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The cases only switch elements to Visible and some overwrite a label, so this collapses
        /// all six menu elements and restores both default labels. Without it, rows and texts from
        /// the previously checked slot would stay on screen.
        /// </summary>
        public void ResetEasyStartMenu()
        {
            this.ui_dpnContentsToPC.Visibility = Visibility.Collapsed;
            this.ui_dpnPhoneBookToPC.Visibility = Visibility.Collapsed;
            this.ui_rtcBarTop.Visibility = Visibility.Collapsed;
            this.ui_dpnContentToPhone.Visibility = Visibility.Collapsed;
            this.ui_rtcBarBottom.Visibility = Visibility.Collapsed;
            this.ui_dpnOutlookSync.Visibility = Visibility.Collapsed;

            this.ui_tbkContentsToPC.Text = "휴대폰의 사진/동영상/음악을 PC에 저장하기";
            this.ui_tbkContentToPhone.Text = "PC의 사진/동영상/음악을 휴대폰으로 전송하기";
        }


        /// <summary>
        /// Only makes elements visible and sets texts; it never hides anything, so
        /// ResetEasyStartMenu must run first. A value with no case leaves the menu as the reset
        /// left it.
        /// </summary>
        private void SetEasyStartVisibilityCase(EasyStartVisibility easystartVisibility)
        {
            switch (easystartVisibility)
            {
                case EasyStartVisibility.CaseA:
                    this.ui_dpnContentsToPC.Visibility = Visibility.Visible;
                    this.ui_dpnPhoneBookToPC.Visibility = Visibility.Visible;
                    this.ui_rtcBarTop.Visibility = Visibility.Visible;
                    this.ui_dpnContentToPhone.Visibility = Visibility.Visible;
                    this.ui_rtcBarBottom.Visibility = Visibility.Visible;
                    this.ui_dpnOutlookSync.Visibility = Visibility.Visible;
                    break;

                case EasyStartVisibility.CaseB:
                    this.ui_dpnContentsToPC.Visibility = Visibility.Visible;
                    // Replaces the default contents-to-PC label with a shorter one; the reset
                    // restores the default before the next case is applied.
                    this.ui_tbkContentsToPC.Text = "휴대폰의 사진/동영상을 PC에 저장하기";
                    this.ui_dpnPhoneBookToPC.Visibility = Visibility.Visible;
                    this.ui_rtcBarTop.Visibility = Visibility.Visible;
                    this.ui_dpnContentToPhone.Visibility = Visibility.Visible;
                    this.ui_rtcBarBottom.Visibility = Visibility.Visible;
                    this.ui_dpnOutlookSync.Visibility = Visibility.Visible;
                    break;

                // Shows only the contents-to-PC row, the top bar and the content-to-phone row,
                // keeping the phone book and Outlook rows collapsed.
                case EasyStartVisibility.CaseC:
                    this.ui_dpnContentsToPC.Visibility = Visibility.Visible;
                    this.ui_tbkContentsToPC.Text = "휴대폰의 사진/동영상을 PC에 저장하기";
                    this.ui_rtcBarTop.Visibility = Visibility.Visible;
                    this.ui_dpnContentToPhone.Visibility = Visibility.Visible;
                    break;

                // Sets the same elements and text as CaseC.
                case EasyStartVisibility.CaseD:
                    this.ui_dpnContentsToPC.Visibility = Visibility.Visible;
                    this.ui_tbkContentsToPC.Text = "휴대폰의 사진/동영상을 PC에 저장하기";
                    this.ui_rtcBarTop.Visibility = Visibility.Visible;
                    this.ui_dpnContentToPhone.Visibility = Visibility.Visible;
                    break;

                // Shows only the content-to-phone row, with the label changed so the target is an
                // MP3 player instead of a phone.
                case EasyStartVisibility.CaseE:
                    this.ui_dpnContentToPhone.Visibility = Visibility.Visible;
                    this.ui_tbkContentToPhone.Text = "PC의 사진/동영상/음악을 MP3P로 전송하기";
                    break;

                // The CaseE layout plus the bottom bar and the Outlook sync row.
                case EasyStartVisibility.CaseE1:
                    this.ui_dpnContentToPhone.Visibility = Visibility.Visible;
                    this.ui_tbkContentToPhone.Text = "PC의 사진/동영상/음악을 MP3P로 전송하기";
                    this.ui_rtcBarBottom.Visibility = Visibility.Visible;
                    this.ui_dpnOutlookSync.Visibility = Visibility.Visible;
                    break;

                // The two F cases show only the contents-to-PC row; they differ only in the label
                // text.
                case EasyStartVisibility.CaseF_Camera:
                    this.ui_dpnContentsToPC.Visibility = Visibility.Visible;
                    this.ui_tbkContentsToPC.Text = "카메라의 사진/동영상을 PC에 저장하기";
                    break;

                case EasyStartVisibility.CaseF_Camcorder:
                    this.ui_dpnContentsToPC.Visibility = Visibility.Visible;
                    this.ui_tbkContentsToPC.Text = "캠코더의 사진/동영상을 PC에 저장하기";
                    break;
            }
        }

        /// <summary>
        /// Every slot's Checked handler follows this pattern: reset the menu, then apply that
        /// slot's case only if the slot is bound to a DeviceIconCtrl. An unbound slot leaves the
        /// whole menu collapsed.
        /// </summary>
        void ui_rdbFourthDevice_Checked(object sender, RoutedEventArgs e)
        {
            this.ResetEasyStartMenu();

            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbFourthDevice.DataContext as DeviceIconCtrl;

            if (uiDeviceIconCtrl != null)
            {
                this.SetEasyStartVisibilityCase(EasyStartVisibility.CaseE);
            }
        }
        void ui_rdbFourthDevice_Unchecked(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbFourthDevice.DataContext as DeviceIconCtrl;
        }
        /// <summary>
        /// Third slot: reset, then CaseC when bound.
        /// </summary>
        void ui_rdbThirdDevice_Checked(object sender, RoutedEventArgs e)
        {
            this.ResetEasyStartMenu();

            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbThirdDevice.DataContext as DeviceIconCtrl;

            if (uiDeviceIconCtrl != null)
            {
                this.SetEasyStartVisibilityCase(EasyStartVisibility.CaseC);
            }
        }

        void ui_rdbThirdDevice_Unchecked(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbThirdDevice.DataContext as DeviceIconCtrl;
        }

        /// <summary>
        /// Second slot: reset, then CaseB when bound.
        /// </summary>
        void ui_rdbSecondDevice_Checked(object sender, RoutedEventArgs e)
        {
            this.ResetEasyStartMenu();

            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbSecondDevice.DataContext as DeviceIconCtrl;

            if (uiDeviceIconCtrl != null)
            {
                this.SetEasyStartVisibilityCase(EasyStartVisibility.CaseB);
            }
        }

        void ui_rdbSecondDevice_Unchecked(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbSecondDevice.DataContext as DeviceIconCtrl;
        }

        /// <summary>
        /// First slot: reset, then CaseA when bound.
        /// </summary>
        void ui_rdbFirstDevice_Checked(object sender, RoutedEventArgs e)
        {
            this.ResetEasyStartMenu();

            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbFirstDevice.DataContext as DeviceIconCtrl;

            if (uiDeviceIconCtrl != null)
            {
                this.SetEasyStartVisibilityCase(EasyStartVisibility.CaseA);
            }
        }

        void ui_rdbFirstDevice_Unchecked(object sender, RoutedEventArgs e)
        {
            DeviceIconCtrl uiDeviceIconCtrl = this.ui_rdbFirstDevice.DataContext as DeviceIconCtrl;
            
        }

        /// <summary>
        /// Checks every slot whose device ID equals the selected connection's ID. If nothing
        /// matches, the check left by SetVisibilityList stays. SelectedDeviceConnection must not be
        /// null when any bound slot has a connection, because its ID is read right after the null
        /// checks on the slot and its connection.
        /// </summary>
        public void SetCheckedDevice(IDeviceConnection SelectedDeviceConnection)
        {
            DeviceIconCtrl firstDeviceIconCtrl = this.ui_rdbFirstDevice.DataContext as DeviceIconCtrl;
            if (firstDeviceIconCtrl != null && firstDeviceIconCtrl.DeviceConnection != null && firstDeviceIconCtrl.DeviceConnection.DeviceConnectionID == SelectedDeviceConnection.DeviceConnectionID)
            {
                this.ui_rdbFirstDevice.IsChecked = true;
            }

            DeviceIconCtrl secondDeviceIconCtrl = this.ui_rdbSecondDevice.DataContext as DeviceIconCtrl;
            if (secondDeviceIconCtrl != null && secondDeviceIconCtrl.DeviceConnection != null && secondDeviceIconCtrl.DeviceConnection.DeviceConnectionID == SelectedDeviceConnection.DeviceConnectionID)
            {
                this.ui_rdbSecondDevice.IsChecked = true;
            }

            DeviceIconCtrl thirdDeviceIconCtrl = this.ui_rdbThirdDevice.DataContext as DeviceIconCtrl;
            if (thirdDeviceIconCtrl != null && thirdDeviceIconCtrl.DeviceConnection != null && thirdDeviceIconCtrl.DeviceConnection.DeviceConnectionID == SelectedDeviceConnection.DeviceConnectionID)
            {
                this.ui_rdbThirdDevice.IsChecked = true;
            }

            DeviceIconCtrl fourthDeviceIconCtrl = this.ui_rdbFourthDevice.DataContext as DeviceIconCtrl;
            if (fourthDeviceIconCtrl != null && fourthDeviceIconCtrl.DeviceConnection != null && fourthDeviceIconCtrl.DeviceConnection.DeviceConnectionID == SelectedDeviceConnection.DeviceConnectionID)
            {
                this.ui_rdbFourthDevice.IsChecked = true;
            }
        }

        /// <summary>
        /// Binds list entries 0 to 3 to the four slots in order; entries past the fourth get no
        /// slot. A null list leaves all slots collapsed and nothing checked. Each slot whose entry
        /// has a connection is checked in turn, so the Checked handlers run in slot order. Example:
        /// with three entries that all have connections, the first, second and third slots are
        /// checked one after another, and the menu ends in CaseC unless SetCheckedDevice checks
        /// another slot afterwards.
        /// </summary>
        public void SetVisibilityList(List<DeviceIconCtrl> DeviceIconCtrlList)
        {
            // Hides every slot first so that slots beyond the list length stay hidden when the
            // method runs again with a shorter list.
            this.ui_rdbFirstDevice.Visibility = Visibility.Collapsed;
            this.ui_rdbSecondDevice.Visibility = Visibility.Collapsed;
            this.ui_rdbThirdDevice.Visibility = Visibility.Collapsed;
            this.ui_rdbFourthDevice.Visibility = Visibility.Collapsed;

            if (DeviceIconCtrlList != null)
            {
                // An empty list asks the host frame to close; the method still continues, but with
                // a count of zero no slot is shown.
                if (DeviceIconCtrlList.Count == 0)
                    this.ui_btnClose_Click(null, null);

                if (DeviceIconCtrlList.Count > 0)
                {
                    this.ui_rdbFirstDevice.Visibility = Visibility.Visible;
                    // The DataContext is set before IsChecked so that the Checked handler and
                    // GetCheckedDevice can find this DeviceIconCtrl.
                    this.ui_rdbFirstDevice.DataContext = DeviceIconCtrlList[0];
                    Uri iconUri = null;
                    // An entry without a connection still gets a visible slot, but no name, number
                    // or icon, and the slot is not checked here.
                    if (DeviceIconCtrlList[0].DeviceConnection != null)
                    {
                        this.ui_tbkFirstDeviceModelName.Text = DeviceIconCtrlList[0].DeviceConnection.ModelName;
                        this.ui_tbkFirstDevicePhoneNumber.Text = DeviceIconCtrlList[0].DeviceConnection.PhoneNumber;
                        // The icon is looked up from the device type and the parent's model name;
                        // the image keeps its previous source when no URI comes back.
                        iconUri = DeviceIconManager.GetDeviceIcon(DeviceIconCtrlList[0].DeviceConnection.TypeOfDevice, DeviceIconCtrlList[0].DeviceConnection.Parent.ModelName);
                        if (iconUri != null)
                            this.ui_imgFirstDeviceIcon.Source = new BitmapImage(iconUri);

                        /// 첫번째 라디오 버튼을 체크한다.
                        this.ui_rdbFirstDevice.IsChecked = true;
                    }
                }

                if (DeviceIconCtrlList.Count > 1)
                {
                    this.ui_rdbSecondDevice.Visibility = Visibility.Visible;
                    this.ui_rdbSecondDevice.DataContext = DeviceIconCtrlList[1];
                    Uri iconUri = null;
                    if (DeviceIconCtrlList[1].DeviceConnection != null)
                    {
                        this.ui_tbkSecondDeviceModelName.Text = DeviceIconCtrlList[1].DeviceConnection.ModelName;
                        this.ui_tbkSecondDevicePhoneNumber.Text = DeviceIconCtrlList[1].DeviceConnection.PhoneNumber;
                        iconUri = DeviceIconManager.GetDeviceIcon(DeviceIconCtrlList[1].DeviceConnection.TypeOfDevice, DeviceIconCtrlList[1].DeviceConnection.Parent.ModelName);
                        if (iconUri != null)
                            this.ui_imgSecondDeviceIcon.Source = new BitmapImage(iconUri);

                        // Checked after the text and icon are set, so the menu for this slot is
                        // built once its display data is in place.
                        this.ui_rdbSecondDevice.IsChecked = true;
                    }
                }

                if (DeviceIconCtrlList.Count > 2)
                {
                    this.ui_rdbThirdDevice.Visibility = Visibility.Visible;
                    this.ui_rdbThirdDevice.DataContext = DeviceIconCtrlList[2];
                    Uri iconUri = null;
                    if (DeviceIconCtrlList[2].DeviceConnection != null)
                    {
                        this.ui_tbkThirdDeviceModelName.Text = DeviceIconCtrlList[2].DeviceConnection.ModelName;
                        this.ui_tbkThirdDevicePhoneNumber.Text = DeviceIconCtrlList[2].DeviceConnection.PhoneNumber;
                        iconUri = DeviceIconManager.GetDeviceIcon(DeviceIconCtrlList[2].DeviceConnection.TypeOfDevice, DeviceIconCtrlList[2].DeviceConnection.Parent.ModelName);
                        if (iconUri != null)
                            this.ui_imgThirdDeviceIcon.Source = new BitmapImage(iconUri);

                        this.ui_rdbThirdDevice.IsChecked = true;
                    }
                }


                if (DeviceIconCtrlList.Count > 3)
                {
                    this.ui_rdbFourthDevice.Visibility = Visibility.Visible;
                    this.ui_rdbFourthDevice.DataContext = DeviceIconCtrlList[3];
                    Uri iconUri = null;
                    if (DeviceIconCtrlList[3].DeviceConnection != null)
                    {
                        this.ui_tbkFourthDeviceModelName.Text = DeviceIconCtrlList[3].DeviceConnection.ModelName;
                        this.ui_tbkFourthDevicePhoneNumber.Text = DeviceIconCtrlList[3].DeviceConnection.PhoneNumber;
                        iconUri = DeviceIconManager.GetDeviceIcon(DeviceIconCtrlList[3].DeviceConnection.TypeOfDevice, DeviceIconCtrlList[3].DeviceConnection.Parent.ModelName);
                        if (iconUri != null)
                            this.ui_imgFourthDeviceIcon.Source = new BitmapImage(iconUri);

                        this.ui_rdbFourthDevice.IsChecked = true;
                    }
                }
                    
            }
        }

        /// <summary>
        /// Closes the host SubFrame when one is attached; SetVisibilityList also calls this with
        /// null arguments for an empty list, and without a frame the call does nothing.
        /// </summary>
        void ui_btnClose_Click(object sender, RoutedEventArgs e)
        {
            SubFrame subFrame= (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
                subFrame.Close();
             
        }
	}
}
