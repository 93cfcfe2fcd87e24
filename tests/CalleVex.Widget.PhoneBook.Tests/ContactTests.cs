using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Widget.PhoneBook.Tests
{
    // Contact data as the phone book widget handles it. Its own row and list view models hold WPF
    // types (Mono cannot load them), so these go through the data code they call: the name a row
    // shows under the language the widget's start picks, and the order the list sorts contacts in.
    public class ContactTests
    {
        private static PhonebookItem Contact(string first, string last)
        {
            PhonebookItem item = new PhonebookItem();
            item.FirstName = first;
            item.LastName = last;
            return item;
        }

        [Fact]
        public void RowNameFollowsTheWidgetLanguage()
        {
            PhonebookItem item = Contact("Minsu", "Kim");

            // PhoneBookMainViewModel sets Korean for ko-KR and English for en-US.
            PhonebookItem.CurrentLanguage = ProgramLanguage.Korean;
            Assert.Equal("KimMinsu", PhonebookEditPopupHelper.ComposeDisplayNameFromName(item));

            PhonebookItem.CurrentLanguage = ProgramLanguage.English;
            Assert.Equal("Minsu Kim", PhonebookEditPopupHelper.ComposeDisplayNameFromName(item));
        }

        [Fact]
        public void ListSortsContactsByFirstName()
        {
            PhonebookItems contacts = new PhonebookItems();
            contacts.Add(Contact("Carl", ""));
            contacts.Add(Contact("anna", ""));
            contacts.Add(Contact("Bert", ""));

            // PhonebookListViewModel sorts the repository this way before it builds its rows.
            contacts.Sort(true);

            Assert.Equal(new[] { "anna", "Bert", "Carl" }, new[] { contacts[0].FirstName, contacts[1].FirstName, contacts[2].FirstName });
        }
    }
}
