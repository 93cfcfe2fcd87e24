/*
 * Builds a context menu with one item per device name. When an item is clicked, its header text is
 * sent as the location of a context-relay event to the main stage through the widget event agent.
 * AddMenuItem creates the items and attaches the click handler, and ClearItem empties the menu.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using CalleVex.Media;
using CalleVex.UI.Events;

namespace CalleVex.Widget.VideoConverter
{
    public class CustomContextMenu : ContextMenu
    {
        /// <summary>
        /// Replaced on every AddMenuItem call, but items added by earlier calls stay in the menu
        /// until ClearItem runs.
        /// </summary>
        public MenuItem[] mi_ToDevice;
        
        /// <summary>
        /// DeviceNames needs at least nDeviceCnt entries. Extra names are ignored, and fewer throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void InitMenuItems(int nDeviceCnt, string[] DeviceNames)
        {
            mi_ToDevice = new MenuItem[nDeviceCnt];
            for (int i = 0; i < nDeviceCnt;i++ )
            {
                mi_ToDevice[i] = new MenuItem();
                mi_ToDevice[i].Header = DeviceNames[i];
            }
        }

        public void AddMenuItem(int nDeviceCnt, string[] DeviceNames)
        {
            InitMenuItems(nDeviceCnt, DeviceNames);
            for (int i = 0; i < nDeviceCnt; i++)
            {
                this.Items.Add(mi_ToDevice[i]);
                mi_ToDevice[i].Click += new RoutedEventHandler(CustomContextMenu_Click);
            }
        }
        
        /// <summary>
        /// Handle the click event for "To Device" menu item
        /// </summary>
        private void CustomContextMenu_Click(object sender, EventArgs e)
        {
            
            HeaderedItemsControl clickedItem = sender as HeaderedItemsControl;
            ContextRelayEventArgs contextArgs = new ContextRelayEventArgs();
            contextArgs.Destination = WidgetEventDestination.MainStage;
            contextArgs.EventName = WidgetEventName.ContextRelay;
            // The header was set from DeviceNames, so the receiver gets the device name itself as
            // the location.
            contextArgs.Location = clickedItem.Header as string;

            WidgetEventAgent.CallEvent(this, contextArgs);
        }

        public void ClearItem()
        {
            this.Items.Clear();
        }
    }
}
