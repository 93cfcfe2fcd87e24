/*
 * Contract for a popup frame: setting its title and closing it, each paired with an event, plus a
 * dialog result flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    public interface IPopupFrame
    {
        void SetTitle(string title);
        event SetTitle TitleChange;
       
        void Close();
        event Close Closed;

        bool DialogResult{get;set;}
    }
}
