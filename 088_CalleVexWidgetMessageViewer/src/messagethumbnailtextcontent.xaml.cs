/*
 * Shows a message's text together with a contact header. ContactExpanderData turns a sender, or a
 * list of receivers, plus their phonebook entries into a header name and number and a list of the
 * other contacts. MessageThumbnailTextContent builds one whenever its DataContext is an
 * IMessageInfo, using the sender for INBOX and the receivers for other folders, and puts it on the
 * ui_expContectFiled expander. On Unloaded the control detaches its handlers and disposes that
 * data. On Loaded it reattaches the handlers and rebuilds the data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Common.Util;
using CalleVex.UI.Common;

namespace CalleVex.Widget.MessageViewer
{
    //ContectField Expander DataContext
    class ContactExpanderData : IDisposable
    {
        /// <summary>
        /// Single-contact form used for inbox senders; ListData stays empty. The name is FirstName
        /// and LastName joined with no separator, then DisplayName, then Res.MMW_NoName. A null or
        /// empty number becomes Res.MMW_NoNumber.
        /// </summary>
        public ContactExpanderData(string strNum, PhonebookItem phone)
        {
            ListData = new ObservableCollection<ExpanderListData>();
            if (phone == null)
            {
                HeaderName = Res.MMW_NoName;
            }
            else
            {
                string name = phone.FirstName + phone.LastName;
                if (String.IsNullOrEmpty(name))
                {
                    HeaderName = phone.DisplayName;
                }
                else
                {
                    HeaderName = name;
                }
            }
            if (String.IsNullOrEmpty(HeaderName))
                HeaderName = Res.MMW_NoName;

            if (String.IsNullOrEmpty(strNum))
            {
                HeaderNum = Res.MMW_NoNumber;
            }
            else
            {
                HeaderNum = strNum;
            }
        }

        /// <summary>
        /// Every number first becomes an entry with the no-name placeholder. When the phonebook
        /// list has the same length, names are matched by position. Otherwise each number is
        /// compared with every phonebook item, and a later match overwrites an earlier one. An
        /// empty number list leaves HeaderName and HeaderNum null, and a null number list throws.
        /// </summary>
        public ContactExpanderData(List<string> strNum, List<PhonebookItem> phone)
        {
            ListData = new ObservableCollection<ExpanderListData>();
            if (strNum.Count > 0)
            {
                foreach (string strTmp in strNum)
                {
                    if (String.IsNullOrEmpty(strTmp))
                        ListData.Add(new ExpanderListData(Res.MMW_NoName, Res.MMW_NoNumber));
                    else
                        ListData.Add(new ExpanderListData(Res.MMW_NoName, strTmp));
                }

                // Equal counts are taken to mean phone[i] belongs to strNum[i]; the numbers
                // themselves are not compared in this branch.
                if (phone != null && phone.Count == strNum.Count)
                {
                    for (int i = 0; i < strNum.Count; i++)
                    {
                        string name = phone[i].FirstName + phone[i].LastName;
                        if (String.IsNullOrEmpty(name))
                        {
                            ListData[i].Name = phone[i].DisplayName;
                        }
                        else
                        {
                            ListData[i].Name = name;
                        }
                        if (String.IsNullOrEmpty(ListData[i].Num))
                        {
                            ListData[i].Num = Res.MMW_NoNumber;
                        }
                        if (String.IsNullOrEmpty(ListData[i].Name))
                        {
                            ListData[i].Name = Res.MMW_NoName;
                        }
                    }
                }
                else if (phone != null)
                {
                    for (int i = 0; i < strNum.Count; i++)
                    {
                        foreach (PhonebookItem phoneTmp in phone)
                        {
                            // Only the first TelNum of each phonebook item is compared, as an
                            // exact string, so every item needs at least one TelNum entry.
                            if (phoneTmp.TelNum[0].TelNum == strNum[i])
                            {
                                string name = phoneTmp.FirstName + phoneTmp.LastName;
                                if (String.IsNullOrEmpty(name))
                                {
                                    ListData[i].Name = phoneTmp.DisplayName;
                                }
                                else
                                {
                                    ListData[i].Name = name;
                                }
                                if (String.IsNullOrEmpty(ListData[i].Num))
                                {
                                    ListData[i].Num = Res.MMW_NoNumber;
                                }
                                if (String.IsNullOrEmpty(ListData[i].Name))
                                {
                                    ListData[i].Name = Res.MMW_NoName;
                                }
                            }

                        }
                    }
                }

                // The first entry moves into the header and leaves the list. For example, numbers
                // "111", "222" and "333" give header "111" and a list of "222" and "333".
                if (ListData.Count > 0)
                {
                    HeaderName = ListData[0].Name;
                    HeaderNum = ListData[0].Num;
                    ListData.RemoveAt(0);
                }
            }
        }

        public string HeaderName { get; set; }
        public string HeaderNum { get; set; }

        public ObservableCollection<ExpanderListData> ListData { get; set; }

        #region IDisposable Members

        /// <summary>
        /// Afterwards ListData is null, so code that reads it after Dispose must allow for null.
        /// </summary>
        public void Dispose()
        {
            if (ListData != null)
            {
                ListData.Clear();
                ListData = null;
            }
            HeaderName = string.Empty;
            HeaderNum = string.Empty;
        }

        #endregion

        public class ExpanderListData : IDisposable
        {
            public ExpanderListData(string name, string num)
            {
                this.Name = name;
                this.Num = num;
            }

            public string Name { get; set; }
            public string Num { get; set; }

            #region IDisposable Members

            public void Dispose()
            {
                Name = string.Empty;
                Num = string.Empty;
            }

            #endregion
        }
    }

    /// <summary>
    /// MessageThumbnailTextContent.xaml 的交互逻辑
    /// </summary>
    public partial class MessageThumbnailTextContent : UserControl
    {

        public int DeviceID { get; set; }


        public bool IsDevice { get; set; }

        /// <summary>
        /// Handlers are attached here and again on every Loaded, because Unloaded removes them.
        /// </summary>
        public MessageThumbnailTextContent()
        {
            InitializeComponent();

            ui_srvMessageContent.ContextMenu = null;

            this.DataContextChanged += new DependencyPropertyChangedEventHandler(MessageThumbnailTextContent_DataContextChanged);
            this.Unloaded += new RoutedEventHandler(MessageThumbnailTextContent_Unloaded);
            this.Loaded += new RoutedEventHandler(MessageThumbnailTextContent_Loaded);
        }

        /// <summary>
        /// Removing before adding leaves exactly one subscription each, even when Loaded fires
        /// again without an Unloaded in between. The direct call rebuilds the contact data after
        /// Unloaded has cleared it; the handler reads this.DataContext and ignores the empty event
        /// args.
        /// </summary>
        private void MessageThumbnailTextContent_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContextChanged -= new DependencyPropertyChangedEventHandler(MessageThumbnailTextContent_DataContextChanged);
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(MessageThumbnailTextContent_DataContextChanged);
            this.Unloaded -= new RoutedEventHandler(MessageThumbnailTextContent_Unloaded);
            this.Unloaded += new RoutedEventHandler(MessageThumbnailTextContent_Unloaded);

            if (ui_expContectFiled.DataContext == null)
                MessageThumbnailTextContent_DataContextChanged(this, new DependencyPropertyChangedEventArgs());
        }

        /// <summary>
        /// Detaches both handlers and disposes the contact data; they are attached and rebuilt
        /// again when the control is loaded.
        /// </summary>
        private void MessageThumbnailTextContent_Unloaded(object sender, RoutedEventArgs e)
        {
            this.DataContextChanged -= new DependencyPropertyChangedEventHandler(MessageThumbnailTextContent_DataContextChanged);
            this.Unloaded -= new RoutedEventHandler(MessageThumbnailTextContent_Unloaded);

            if (ui_expContectFiled.DataContext != null && ui_expContectFiled.DataContext is ContactExpanderData)
            {
                (ui_expContectFiled.DataContext as ContactExpanderData).Dispose();
                ui_expContectFiled.DataContext = null;
            }
        }

        /// <summary>
        /// Any DataContext that is not an IMessageInfo leaves the expander's current data in place.
        /// </summary>
        void MessageThumbnailTextContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is IMessageInfo == false)
                return;

            ContactExpanderData ContactData = null;
            if ((this.DataContext as IMessageInfo).Folder == FolderType.INBOX)
            {
                ContactData = new ContactExpanderData((this.DataContext as IMessageInfo).Sender, (this.DataContext as IMessageInfo).SenderPhoneBook);
            }
            else
            {
                ContactData = new ContactExpanderData((this.DataContext as IMessageInfo).Receivers, (this.DataContext as IMessageInfo).ReceiverPhonebooks);
            }

            ui_expContectFiled.DataContext = ContactData;

            //Only one Contact Item, IsEnabled = false, can't show list box;
            // The toggle button is found in the template at run time; if the template has not
            // been applied yet it is null and nothing changes.
            ToggleButton tb = VisualTreeSearch.GetDescendantByType(ui_expContectFiled, typeof(ToggleButton)) as ToggleButton;
            if (tb != null) tb.IsEnabled = ContactData.ListData != null && ContactData.ListData.Count > 0;
        }

        /// <summary>
        /// Checks the sender first. A number equal to the sender is "saved" only when the sender's
        /// phonebook entry's first TelNum matches it, and the receivers are then not checked.
        /// Otherwise the number must be in Receivers and match the first TelNum of some receiver
        /// phonebook entry. A missing DataContext gives false.
        /// </summary>
        private bool IsSavedNumber(string number)
        {
            IMessageInfo MessageInfo = this.DataContext as IMessageInfo;
            if (MessageInfo != null)
            {
                if (MessageInfo.Sender == number)
                {
                    if (MessageInfo.SenderPhoneBook == null) return false;

                    if (MessageInfo.SenderPhoneBook.TelNum[0].TelNum == number)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (MessageInfo.Receivers.Contains(number))
                    {
                        if (MessageInfo.ReceiverPhonebooks != null)
                        {
                            foreach (PhonebookItem receiverItem in MessageInfo.ReceiverPhonebooks)
                            {
                                if (receiverItem.TelNum[0].TelNum == number)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }

        private void CtmCut_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CtmCopy_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CtmPaste_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Selects the first item each time the binding updates this combo box's target.
        /// </summary>
        private void CbbContectFiled_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            ui_cbbContectFiled.SelectedIndex = 0;
        }

        private void ui_btnContect_Click(object sender, RoutedEventArgs e)
        {
        }


    }
}
