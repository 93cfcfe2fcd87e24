/*
 * Event argument classes for the phonebook widget, all derived from WidgetEventArgs through
 * PhonebookEvent, which adds the PeventName field that every subclass inherits. Each subclass only
 * adds settable payload properties, such as an item or group with its display name, a tab name, a
 * list view style, or a member count with flags, and its constructor does nothing beyond the base
 * call.
 */
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.UI.Events;
using CalleVex.Widget.PhoneBook.ViewModel;

namespace CalleVex.Widget.PhoneBook
{
    public class PhonebookEvent : WidgetEventArgs
    {
        /// <summary>
        /// Set by the sender on every subclass, since none of the constructors assigns it.
        /// </summary>
        public PhonebookEventName PeventName { get; set; }

        public PhonebookEvent() : base()
        {
        }
    }

    public class SetItemEvent : PhonebookEvent
    {
        public string DisplayName { get; set; }

        public PhonebookItemViewModel Item { get; set; }

        public SetItemEvent() : base()
        {
        }
    }
    public class SetGroupEvent : PhonebookEvent
    {
        public string DisplayName { get; set; }

        public PhoneBookGroupItem Group { get; set; }

        public SetGroupEvent() : base()
        {
        }
    }
    public class ColEvent : PhonebookEvent
    {
        public string TabName { get; set; }
        public string DisplayName { get; set; }

        public ColEvent() : base()
        {
        }
    }
    public class ChangeViewEvent : PhonebookEvent
    {
        public WidgetListViewStyle style { get; set; }
        public bool IsDevice { get; set; }
        public ChangeViewEvent() : base()
        {
        }
    }
    public class ChangeMemberCountEvent : PhonebookEvent
    {
        public bool EnableAddition { get; set; }
        public bool IsDevice { get; set; }
        public int MemberCount { get; set; }

        public ChangeMemberCountEvent() : base()
        {
        }
    }
    public class ChangeTabEvent : PhonebookEvent
    {
        public bool EnableAddition { get; set; }

        public ChangeTabEvent() : base()
        {

        }
    }
}
