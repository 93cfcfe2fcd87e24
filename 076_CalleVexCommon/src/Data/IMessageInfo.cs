/*
 * Read model of one message as a list shows it: identity and device, folder and attribute, sender
 * and receivers with their phone book matches, content, and view flags such as IsChecked and
 * IsSelected. It extends INotifyPropertyChanged so bound views can refresh when members change.
 * Most members are read-only; the settable ones are the selection flags, the numbered folder,
 * phone book matches, device connection and send support.
 */
using System.Collections.Generic;
using System.ComponentModel;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Data
{
    public interface IMessageInfo : INotifyPropertyChanged
    {
        bool IsChecked { get; set; }

        int ID { get; }
        string MessageType { get; }
        int DeviceID { get; }
        string DeviceName { get; }
        int SUID { get; }
        SMSMode Mode { get; }    // Home(Personal), Business

        FolderType Folder { get; }
        /// <summary>
        /// MyFolder is a plain settable int, unlike the FolderType value of Folder.
        /// </summary>
        int MyFolder { get; set; }

        AttributeType Attribute { get; }

        System.DateTime CreateDate { get; }

        string Sender { get; }            // 발신자 Address
        List<string> Receivers { get; }

        string Send_State { get; }
        string MyFolder_Path { get; }

        MessageItem Content { get; }

        /// <summary>
        /// Each Dummy member is typed as IMessageInfo itself rather than as a display value.
        /// </summary>
        IMessageInfo DummyThumnailData { get; }
        IMessageInfo DummyIsSelect { get; }
        IMessageInfo DummyMessageTypeIcon { get; }
        IMessageInfo DummyAttachedFileIcon { get; }
        IMessageInfo DummyContact { get; }

        PhonebookItem SenderPhoneBook { get; set; }
        List<PhonebookItem> ReceiverPhonebooks { get; set; }

        // Device 나 WebStorage 인지 체크
        IDeviceConnection DeviceConnection { get; set; }
        bool IsDevice { get; set; }

        // helper Member
        bool IsSelected { get; set; }
        bool IsSupportSend { get; set; }
        string DisplayName { get; }
        string DisplayContact { get; }
    }
}
