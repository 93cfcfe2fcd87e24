/*
 * A small popup for editing one custom type name. PopUp hosts the control in a MessageBoxFrame
 * through PopupSubFrame. After that call returns, it copies the name back through the ref argument
 * and returns whether OK was pressed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;


namespace CalleVex.Widget.PhoneBook.Popups
{
    public partial class CustomTypeEditPopup : UserControl
    {
        public string CustomTypeName
        {
            get { return _customTypeName; }
            set { _customTypeName = value; }
        }
        private string _customTypeName = "";
        /// <summary>
        /// Becomes true only when OK is clicked; Cancel sets it back to false.
        /// </summary>
        private bool IsCustomTypeNameChanged = false;
        
        public CustomTypeEditPopup()
        {
            this.InitializeComponent();
        }

        public CustomTypeEditPopup(string customTypeName)
        {
            _customTypeName = customTypeName;

            this.InitializeComponent();
            // Only this constructor hooks Loaded, so the parameterless constructor gets no
            // automatic focus or selection.
            this.Loaded += new RoutedEventHandler(CustomTypeEditPopup_Loaded);
        }

        private void CustomTypeEditPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // ContextIdle priority delays focusing until after loading has finished. Then all of
            // the text is selected, so typing replaces it.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                            new Action(() =>
                            {                             
                                lttbCustomTypeName.Focus();
                                lttbCustomTypeName.Select(0, lttbCustomTypeName.Text.Length);
                            }));
        }

        //Popup Result
        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            IsCustomTypeNameChanged = true;
            this.ClosePopupWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsCustomTypeNameChanged = false;
            this.ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {           
            // Walks up the visual tree to the hosting SubFrame. Close fails with a null reference
            // if the control is not inside one.
            SubFrame messageBoxFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;          
            messageBoxFrame.Close();
        }

        public static bool PopUp(object owner, ref string customTypeName)
        { 
            CustomTypeEditPopup contentcontrol = new CustomTypeEditPopup(customTypeName);

            CalleVex.UI.Controls.MessageBoxFrame messageBoxFrame = new CalleVex.UI.Controls.MessageBoxFrame(contentcontrol, "");

            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(owner, messageBoxFrame, true);

            // The name is copied back whether OK or Cancel was pressed, and only the return value
            // tells the two apart.
            customTypeName = contentcontrol.CustomTypeName;

            return contentcontrol.IsCustomTypeNameChanged;
        }
    }
}
