/*
 * Declares an empty user control that only loads its XAML, and a view model whose constructor does
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;


namespace DeviceHost.Popup
{
    public partial class MessageExportHTMLPopup : UserControl
    {
        public MessageExportHTMLPopup()
        {
            InitializeComponent();
        }
    }

    class MessageExportHTMLPopupVM
    {
        public MessageExportHTMLPopupVM() 
        {
            // default constructor
        }





    }

}
