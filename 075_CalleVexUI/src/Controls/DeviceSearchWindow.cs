/*
 * Builds a right-aligned row of three buttons. Two of them open the settings page or the
 * smartphone page in a popup frame, and each page gets this control as _MainWindow. The third
 * closes the SubFrame that hosts this control. When the control unloads, it clears the parent
 * list's IsConnectGuidePopup flag.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// The guide for finding a device that is not connected by cable: it keeps the way of search
    /// (USB or Bluetooth) and the kind of smartphone that its setting and smartphone pages set,
    /// and opens those pages.
    /// </summary>
    public class DeviceSearchWindow : UserControl
    {
        /// <summary>
        /// Public fields that the pages opened below write to. These defaults stay in force until
        /// one of those pages changes them.
        /// </summary>
        public SearchType _searchMode = SearchType.BLUETOOTH;
        public SmartphoneType _smartPhoneType = SmartphoneType.SYMBIAN;

        private readonly DeviceListStackPanel _Parent;

        public DeviceSearchWindow(DeviceListStackPanel stackPanel)
        {
            _Parent = stackPanel;

            Button settingButton = new Button { Content = CalleVex.Common.Resources.Res.CMN_Setting, Margin = new Thickness(5) };
            settingButton.Click += delegate
            {
                // A new page is made on every click, so it reads this control's current fields
                // afresh each time.
                DeviceSearchSettingWindow page = new DeviceSearchSettingWindow { _MainWindow = this };
                WidgetEventAgent.PopupSubFrame(this, new MessageBoxFrame(page, CalleVex.Common.Resources.Res.CMN_Setting), true);
            };
            Button smartphoneButton = new Button { Content = CalleVex.Common.Resources.Res.DSW_Connection_Bluetooth, Margin = new Thickness(5) };
            smartphoneButton.Click += delegate
            {
                DeviceSelectSmartPhone page = new DeviceSelectSmartPhone { _MainWindow = this };
                WidgetEventAgent.PopupSubFrame(this, new MessageBoxFrame(page, CalleVex.Common.Resources.Res.DSW_Connection_Bluetooth), true);
            };
            Button closeButton = new Button { Content = CalleVex.Common.Resources.Res.CMN_Close, Margin = new Thickness(5) };
            closeButton.Click += delegate
            {
                // Walks up the visual tree to find the hosting SubFrame. If the control is not
                // hosted in one, the click does nothing.
                SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
                if (subFrame != null)
                    subFrame.Close();
            };

            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            panel.Children.Add(settingButton);
            panel.Children.Add(smartphoneButton);
            panel.Children.Add(closeButton);
            Content = panel;

            // The flag is reset on Unloaded rather than in the close button's handler, so it is
            // also cleared when the frame goes away by some other route. A null parent is
            // tolerated.
            Unloaded += delegate
            {
                if (_Parent != null)
                    _Parent.IsConnectGuidePopup = false;
            };
        }
    }
}
