/*
 * Shows data-store tables in a WPF control with three tab controls, one for each Debug_TableState.
 * The constructor registers OnTableLoaded as PimsEnvironment's table-loaded callback and maps each
 * state to a TabInfo, which holds its tab control and a cache of tabs by table name. Each load is
 * queued onto the UI dispatcher. There a ListView is built from the rows, and the table's tab is
 * created or reused, relabelled with the row count and selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

namespace Evvinor.Test.Pims
{
    public partial class PimsDebugView : UserControl
    {
        /// <summary>
        /// Holds an entry for the three states set in the constructor. A lookup of any other state
        /// throws inside the dispatched try block and is discarded.
        /// </summary>
        Dictionary<Debug_TableState, TabInfo> tabInfos = new Dictionary<Debug_TableState, TabInfo>();

        public PimsDebugView()
        {
            InitializeComponent();

            // Assigning the callback replaces any handler set before it, so the most recently
            // built view receives the loads.
            PimsEnvironment._onDataStoreTableLoaded = OnTableLoaded;
            tabInfos[Debug_TableState.DS_LOAD_STATE] = new TabInfo(tabControl1);
            tabInfos[Debug_TableState.DS_READ_STATE] = new TabInfo(tabControl2);
            tabInfos[Debug_TableState.DS_CHANGE_STATE] = new TabInfo(tabControl3);
        }

        internal class TabInfo
        {
            public TabControl tabControl = null;
            public Dictionary<string, TabItem> tableDic = new Dictionary<string, TabItem>();

            public TabInfo(TabControl __tabControl)
            {
                tabControl = __tabControl;
            }
        }

        void OnTableLoaded(string tableName, List<IDataItem> list, Debug_TableState tableState)
        {
            // A null list returns before anything is dispatched. An empty list still goes on and
            // shows "No item".
            if (list == null)
            {
                System.Diagnostics.Trace.WriteLine("PimsDebugView.OnTableLoaded : list is null");
                return;
            }

            // Tab controls may only be changed on the UI thread, so the work is queued there and
            // the caller does not wait for it.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    TabControl t = tabInfos[tableState].tabControl;
                    Dictionary<string, TabItem> d = tabInfos[tableState].tableDic;

                    if (tableState == Debug_TableState.DS_LOAD_STATE)
                        t = this.tabControl1;
                    else if (tableState == Debug_TableState.DS_READ_STATE)
                        t = this.tabControl2;
                    else if (tableState == Debug_TableState.DS_CHANGE_STATE)
                        t = this.tabControl3;
                    
                    ListView c_list = CreateListViewForRawTable(list);

                    TabItem t_item = null;
                    // A table loaded again under the same name keeps its tab and gets new content,
                    // rather than a duplicate tab.
                    if (d.ContainsKey(tableName))
                        t_item = d[tableName];
                    else
                    {
                        t_item = new TabItem();
                        t.Items.Add(t_item);
                        d[tableName] = t_item;
                    }

                    // For example, table "Contacts" with 12 rows gets the header "Contacts(12)".
                    t_item.Header = string.Format("{0}({1})", tableName, list.Count);
                    t_item.Content = c_list;
                    t.SelectedItem = t_item;
                }
                catch
                {
                }

            }));
        }
        /// <summary>
        /// Columns come from the first row's properties and are bound by position. If that row has
        /// Name then Phone, the columns bind PropertyList[0].Value and PropertyList[1].Value, so
        /// every row needs the same property order.
        /// </summary>
        private static ListView CreateListViewForRawTable(List<IDataItem> list)
        {
            ListView v = null;

            if (list == null || list.Count == 0)
            {
                v = new ListView();
                string str = "No item";
                if (list == null)
                    str = "No item";

                v.Items.Add(str);

                return v;
            }

            GridView g = new GridView();
            int i = 0;
            foreach (IProperty p in list[0])
            {
                GridViewColumn c = new GridViewColumn();
                c.Header = p.Name;
                c.DisplayMemberBinding = new Binding(string.Format("PropertyList[{0}].Value", i++));

                g.Columns.Add(c);
            }

            v = new ListView();
            v.View = g;
            foreach (var d in list)
                v.Items.Add(d);

            return v;
        }
    }
}
