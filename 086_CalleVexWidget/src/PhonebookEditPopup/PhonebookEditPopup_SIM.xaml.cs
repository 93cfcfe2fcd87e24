/*
 * Dialog content for adding or editing a SIM phone book entry with a display name, a reading name,
 * up to three numbers and one email. PhonebookEditPopupWindow creates it, wraps it in a
 * MessageBoxFrame titled Add or Edit, and pops it up. The constructor first applies the device
 * profile's field limits and then fills the boxes from the entry. OK validates the boxes, writes
 * them into Item, a clone of the entry, and closes the frame, while Cancel sets Item to null. The
 * number boxes filter typed characters against the profile's dial characters.
 */
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.PhonebookEditPopup
{
    /// <summary>
    /// Interaction logic for PhonebookEditPopup_SIM.xaml
    /// </summary>
    public partial class PhonebookEditPopup_SIM : UserControl
    {
        /// <summary>
        /// Set to true at the start of every OK click, including clicks that then stop at a
        /// validation alert.
        /// </summary>
        public bool isValidate { get; set; }
         /// <summary>
         /// Null after Cancel; otherwise the clone being edited, or a new item created on OK when
         /// adding.
         /// </summary>
         public PhonebookItem Item { get; set; }

         /// <summary>
         /// Counts passed in by the caller and compared with the profile's field counts: a box
         /// stays open only while the field count minus the matching value is above zero.
         /// </summary>
         int Tel2Count = -1;
         int Tel3Count = -1;
         int EmailCount = -1;
         /// <summary>
         /// Characters accepted in numbers besides digits; SetProfileSpec fills this from DIAL_CHAR
         /// or from the default set.
         /// </summary>
         string _dialChar = string.Empty;

         public PhonebookEditPopup_SIM(IDeviceProfile profile, PhonebookItem pbitem, int tel2Count, int tel3Count, int emailCount)
         {
             this.InitializeComponent();

             if (pbitem != null)
             {
                 // Edits go to a clone of the entry; with a null entry, Item stays null until OK
                 // creates one.
                 Item = pbitem.Clone() as PhonebookItem;
             }
             Tel2Count = tel2Count;
             Tel3Count = tel3Count;
             EmailCount = emailCount;

             // The profile is applied first because SetComponent tests the IsEnabled flags and
             // uses the _dialChar that SetProfileSpec sets.
             SetProfileSpec(profile);
             SetComponent(pbitem);
         }

         /// <summary>
         /// Only enabled name and first-number boxes are filled. The second number, third number
         /// and email are enabled or shown whenever the entry already has a value, even if the
         /// profile closed them, so existing data stays editable. Expects TelNum to have at least
         /// three slots and Email at least one.
         /// </summary>
         private void SetComponent(PhonebookItem pbitem)
         {
             if (pbitem != null)
             {
                 if (this.ui_tbxDisplayName.IsEnabled)
                 {
                     this.ui_tbxDisplayName.Text = pbitem.DisplayName;
                 }

                 if (this.ui_tbxReadingName.IsEnabled)
                 {
                     this.ui_tbxReadingName.Text = pbitem.ReadingFirstName;
                 }

                 if (this.ui_tbxTel_a.IsEnabled)
                 {
                     this.ui_tbxTel_a.Text = pbitem.TelNum[0].TelNum;
                     this.ui_tbxTel_a.RegExpression = "[0-9" + this._dialChar + "]";
                 }

                 if (pbitem.TelNum[1].TelNum != null && pbitem.TelNum[1].TelNum.Length > 0)
                 {
                     this.ui_tbxTel_b.IsEnabled = true;
                     this.ui_tbxTel_b.Text = pbitem.TelNum[1].TelNum;
                     this.ui_tbxTel_b.RegExpression = "[0-9" + this._dialChar + "]";
                 }

                 if (pbitem.TelNum[2].TelNum != null && pbitem.TelNum[2].TelNum.Length > 0)
                 {
                     this.ui_stpTelC.Visibility = Visibility.Visible;
                     this.ui_tbxTel_c.Text = pbitem.TelNum[2].TelNum;
                     this.ui_tbxTel_c.RegExpression = "[0-9" + this._dialChar + "]";
                 }

                 if (pbitem.Email[0].Value != null && pbitem.Email[0].Value.Length > 0)
                 {
                     this.ui_tbxEmail.IsEnabled = true;
                     this.ui_tbxEmail.Text = pbitem.Email[0].Value;
                 }

             }
         }

         private void SetProfileSpec(IDeviceProfile profile)
         {
             // With no profile every box keeps its XAML state and _dialChar stays empty.
             if (profile == null)
                 return;

             DataFieldInfo fi = null;

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.DISPLAY_NAME);
             if (fi != null)
             {
                 this.ui_tbxDisplayName.MaxBytes = fi.maxLength;
             }
             else
             {
                 this.ui_tbxDisplayName.IsEnabled = false;
             }

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.READING_NAME);
             if (fi != null)
             {
                 this.ui_tbxReadingName.MaxBytes = fi.maxLength;
             }
             else
             {
                 this.ui_tbxReadingName.IsEnabled = false;
             }

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.TEL);
             if (fi != null)
             {
                 this.ui_tbxTel_a.MaxBytes = fi.maxLength;
             }
             else
             {
                 this.ui_tbxTel_a.IsEnabled = false;
             }

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.TEL2);
             if (fi != null && fi.count > 0)
             {
                 // Both extra number boxes take the first number's byte limit. With a TEL2 count
                 // of 2 and tel2Count 2 the difference is 0, so the second box is disabled.
                 if (fi.count - this.Tel2Count > 0)
                 {
                     DataFieldInfo infotel1 = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.TEL);
                     this.ui_tbxTel_b.MaxBytes = infotel1.maxLength;
                 }
                 else
                 {
                     this.ui_tbxTel_b.IsEnabled = false;
                 }
             }
             else
             {
                 this.ui_tbxTel_b.IsEnabled = false;
             }

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.TEL3);
             if (fi != null && fi.count > 0)
             {
                 if (fi.count - this.Tel3Count > 0)
                 {
                     DataFieldInfo infotel1 = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.TEL);
                     this.ui_tbxTel_c.MaxBytes = infotel1.maxLength;
                     this.ui_stpTelC.Visibility = Visibility.Visible;
                 }
                 else
                 {
                     // When a third number is not available, its panel and the vertical scroll bar
                     // are hidden.
                     this.ui_stpTelC.Visibility = Visibility.Hidden;
                     this.ui_scrBase.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                 }
             }
             else
             {
                 this.ui_stpTelC.Visibility = Visibility.Hidden;
                 this.ui_scrBase.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
             }

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.EMAIL);
             // Email needs an EMAIL length above zero and room left in the EMAIL1 count; the byte
             // limit comes from EMAIL and the room from EMAIL1.
             if (fi != null && fi.maxLength > 0)
             {
                 this.ui_tbxEmail.MaxBytes = fi.maxLength;


                 fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.EMAIL1);
                 if (fi != null)
                 {
                     if (fi.count - this.EmailCount <= 0)
                     {
                         this.ui_tbxEmail.IsEnabled = false;
                     }
                 }
                 else
                 {
                     this.ui_tbxEmail.IsEnabled = false;
                 }
             }
             else
             {
                 this.ui_tbxEmail.IsEnabled = false;
             }

             fi = profile.GetFieldInfo((int)DataFieldInfo.ITEM_FIELD.DIAL_CHAR);
             // A set supplied by the profile replaces the default dial characters.
             if (fi != null && fi.value != null)
             {
                 _dialChar = fi.value;
             }
             else
             {
                 _dialChar = PhonebookItem.DefaultValidTelChars;
             }

         }


         /// <summary>
         /// Each failed check shows an alert and returns with the popup still open. Values are
         /// written into Item as each check passes, so fields written before a later failure
         /// already hold the new values in Item.
         /// </summary>
         public void ui_btnOK_Click(object sender, RoutedEventArgs e)
         {
             this.isValidate = true;
             if (Item == null)
             {
                 Item = new PhonebookItem();
             }

             // Only this check trims the display name; the untrimmed text is what gets stored.
             if (this.ui_tbxDisplayName.Text.Trim().Length == 0)
             {
                 WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.PHB_AlertName, "", MessageBoxOption.Yes);
                 return;
             }
             Item.DisplayName = this.ui_tbxDisplayName.Text;
             Item.ReadingFirstName = this.ui_tbxReadingName.Text;
             // The reading name box feeds both the reading first name and the nickname.
             Item.NickName = this.ui_tbxReadingName.Text;

             if (this.ui_tbxTel_a.Text == "")
             {
                 WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.PHB_AlertITelephone, "", MessageBoxOption.Yes);
                 return;
             }

             // Filled boxes are written to consecutive slots from 0, so a blank second box lets
             // the third number move into slot 1. Slots after the last filled one are cleared.
             int nTelNum = -1;

             if (this.ui_tbxTel_a.Text != null && this.ui_tbxTel_a.Text.Length > 0)
             {
                 nTelNum += 1;
                 Item.TelNum[nTelNum].TelNum = this.ui_tbxTel_a.Text;
                 Item.TelNum[nTelNum].TelType = TelNumbers.TEL_TYPE.VOICE;
                 // The first number also becomes the entry's key number.
                 Item.KeyNumber = this.ui_tbxTel_a.Text;
             }

             if (this.ui_tbxTel_b.Text != null && this.ui_tbxTel_b.Text.Length > 0)
             {
                 nTelNum += 1;
                 Item.TelNum[nTelNum].TelNum = this.ui_tbxTel_b.Text;
                 Item.TelNum[nTelNum].TelType = TelNumbers.TEL_TYPE.VOICE;
             }

             if (this.ui_tbxTel_c.Text != null && this.ui_tbxTel_c.Text.Length > 0)
             {
                 nTelNum += 1;
                 Item.TelNum[nTelNum].TelNum = this.ui_tbxTel_c.Text;
                 Item.TelNum[nTelNum].TelType = TelNumbers.TEL_TYPE.VOICE;
             }

             // Clears only up to slot 2; slots beyond the three boxes are not touched.
             for (int i = nTelNum + 1; i < 3; i++)
             {
                 Item.TelNum[i].TelNum = string.Empty;
             }

             // Email is checked only after the numbers are written; CheckEmailFormat decides
             // whether an empty box is accepted.
             if (!PhonebookItem.CheckEmailFormat(this.ui_tbxEmail.Text))
             {
                 WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Alert, Res.PHB_CheckWrongEmailFormat, "", MessageBoxOption.Yes);
                 return;
             }
             Item.Email[0].Value = this.ui_tbxEmail.Text;
             Item.Email[0].Type = NormalData.TYPE.INTERNET;
             ClosePopupWindow();
         }

        public void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Item = null;
            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            // Closes the SubFrame found by walking up the visual tree from this control.
            SubFrame parent = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            parent.Close();
        }

        public static Pb_PopupItem PhonebookEditPopupWindow(
            object owner, string popuptitle, IDeviceProfile profile, PhonebookItem item,
            ref MessageBoxFrame popup, Dictionary<string, DevPropertyWrapper> SIMProperties, int tel2Count, int tel3Count, int emailCount)
        {
            // A null item means adding, which selects the Add title.
            PhonebookEditPopup_SIM SIMPopupUI = new PhonebookEditPopup_SIM(profile, item, tel2Count, tel3Count, emailCount);
            string pupupTitle = "";
            if (item == null)
            {
                pupupTitle = Res.PHB_DetailPopupTitleAdd;
            }
            else
            {
                pupupTitle = Res.PHB_DetailPopupTitleEdit;
            }
            MessageBoxFrame popupFrame = new MessageBoxFrame(SIMPopupUI, pupupTitle);
            // The frame is handed back through popup so the caller can reach it.
            popup = popupFrame;
            WidgetEventAgent.PopupSubFrame(owner, popupFrame, true);
            // Returns the popup's Item as read once PopupSubFrame returns.
            return new Pb_PopupItem { pItem = SIMPopupUI.Item };
        }

        /// <summary>
        /// Rebuilds the text, keeping a '+' only as the first character and keeping only characters
        /// that CheckValidTelChars accepts for _dialChar, with lowercase p, w and t upper-cased.
        /// Each rejected character other than a later '+' shows an error tooltip. If digits and 'p'
        /// pass the check, "+12+3p" becomes "+123P", and the second '+' is dropped without a
        /// tooltip.
        /// </summary>
        private void ui_tbxTelNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox tbx = e.Source as LenTextBox;
            if (tbx == null)
            {
                return;
            }
            var text = (e.Source as LenTextBox).Text;

            string toset = "";
            if (text.Length > 0)
            {
                int cnt = 0;
                foreach (char c in text)
                {
                    if ((cnt == 0) || (c != '+'))
                    {
                        if (PhonebookItem.CheckValidTelChars(_dialChar, false, Key.A, c))
                        {
                            char cset;
                            if (c == 'p')
                            {
                                cset = 'P';
                            }
                            else if (c == 'w')
                            {
                                cset ='W';
                            }
                            else if (c == 't')
                            {
                                cset = 'T';
                            }
                            else
                            {
                                cset = c;
                            }
                            toset += cset;
                        }
                        else
                        {
                            string msg_str = string.Format(Res.PHB_PEP_FILTERERROR_MSG, c);
                            var temp = (sender as LenTextBox);
                            temp.ErrorToolTipDispatcherTimer(msg_str);
                            temp.ToolTip = null;
                        }
                    }
                    cnt++;
                }
            }

            TextBox textBox = e.Source as TextBox;
            if (textBox == null) { return; }

            // Rewriting only when the text differs stops the TextChanged raised by the rewrite
            // from repeating once the filter leaves the text as it is.
            if (textBox.Text != toset)
            {
                int pos = textBox.SelectionStart;
                int len = textBox.SelectionLength;

                // The clear and append are grouped into one change block, and then the old
                // selection start and length are put back.
                using (textBox.DeclareChangeBlock())
                {
                   textBox.Clear();

                    textBox.AppendText(toset);
                }
                textBox.SelectionStart = pos;
                textBox.SelectionLength = len;
            }
        }

        /// <summary>
        /// Only checks that the source is a LenTextBox; no filtering is done for this box.
        /// </summary>
        private void ui_tbxPostNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox tbx = e.Source as LenTextBox;
            if (tbx == null)
            {
                return;
            }
        }

        /// <summary>
        /// Applies the same filtering and rewrite as ui_tbxTelNumber_TextChanged.
        /// </summary>
        private void ui_tbxGovermentNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            LenTextBox tbx = e.Source as LenTextBox;
            if (tbx == null)
            {
                return;
            }
            var text = (e.Source as LenTextBox).Text;

            string toset = "";
            if (text.Length > 0)
            {
                int cnt = 0;
                foreach (char c in text)
                {
                    if ((cnt == 0) || (c != '+'))
                    {
                        if (PhonebookItem.CheckValidTelChars(_dialChar,false,Key.A, c))
                        {
                            char cset;
                            if (c == 'p')
                            {
                                cset = 'P';
                            }
                            else if (c == 'w')
                            {
                                cset = 'W';
                            }
                            else if (c == 't')
                            {
                                cset = 'T';
                            }
                            else
                            {
                                cset = c;
                            }
                            toset += cset;
                        }
                        else
                        {
                            string msg_str = string.Format(Res.PHB_PEP_FILTERERROR_MSG, c);
                            var temp = (sender as LenTextBox);
                            temp.ErrorToolTipDispatcherTimer(msg_str);
                            temp.ToolTip = null;
                        }
                    }
                    cnt++;
                }
            }

            TextBox textBox = e.Source as TextBox;
            if (textBox == null) { return; }

            if (textBox.Text != toset)
            {
                int pos = textBox.SelectionStart;
                int len = textBox.SelectionLength;

                using (textBox.DeclareChangeBlock())
                {
                    textBox.Clear();

                    textBox.AppendText(toset);
                }
                textBox.SelectionStart = pos;
                textBox.SelectionLength = len;
            }
        }
    }
}
