/*
 * Dialog that splits column keys (title, track, artist, duration) between a shown list box and a
 * hidden list box, and lets the user reorder them. ShowColumn and HideColumn hold '@'-separated
 * keys; on load, InitUICaption maps each key to its localized caption. The add and remove buttons
 * move selected captions between the lists, and the move buttons shift the selected item by one
 * slot. OK rebuilds both strings through ChangeName, records the result on SubFrameInstance and
 * closes the enclosing SubFrame. The caller must set ShowColumn, HideColumn and SubFrameInstance
 * before the dialog loads.
 */
using System;
using CalleVex.Common.Util;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Controls;

using CalleVex.UI.Common;
using CalleVex.UI;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.CDRip
{
    public partial class ListViewHeaderSetUp : System.Windows.Controls.UserControl
    {
        public RippingConfiguration Config { get; set; } // config file
        public SubFrame SubFrameInstance { get; set; }
        public CDRipMainWindow _MainWindow { get; set; }
        public string ShowColumn { get; set; }
        public string HideColumn { get; set; }
        public ListViewHeaderSetUp(RippingConfiguration config)
        {
            this.InitializeComponent();
            this.Config = config;
            // Only this constructor binds Config as the DataContext; the parameterless one leaves
            // it unset.
            this.DataContext = Config;  // Bind config file
        }
        public ListViewHeaderSetUp() { this.InitializeComponent(); }

        /// <summary>
        /// ShowColumn and HideColumn must be non-null here, since both are read with Equals and
        /// Split.
        /// </summary>
        private void InitUICaption()
        {
            this.ui_btnCancle.Content = Res.CMN_Cancel;
            this.ui_btnOK.Content = Res.CMN_Ok;
            this.ui_btnShowItem.Content = "add"; // unlocalizable item.
            this.ui_btnHideItem.Content = "remove"; // unlocalizable item.

            //Label show is track, artist, title, duration
            String[] arrayShowColumn;
            if (!this.ShowColumn.Equals(""))
            {
                // For example, "@track@title" splits into "track" and "title", giving the Track
                // and Title captions; RemoveEmptyEntries drops the empty piece before the leading
                // '@'.
                arrayShowColumn = this.ShowColumn.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries); // parsing
                string strTmp = string.Empty;
                // strTmp carries over between iterations, so an unrecognized key adds the previous
                // caption again, or an empty string if it comes first.
                foreach (string strColumn in arrayShowColumn)
                {
                    if (strColumn.Equals("title"))
                    {
                        strTmp = Res.CMN_Title;
                    }
                    else if (strColumn.Equals("track"))
                    {
                        strTmp = Res.CMN_Track;
                    }
                    else if (strColumn.Equals("artist"))
                    {
                        strTmp = Res.CTM_MusicArtist;
                    }
                    else if (strColumn.Equals("duration"))
                    {
                        strTmp = Res.CMN_Duration;
                    }
                    this.ui_lbxShowItem.Items.Add(strTmp);
                }
            }

            // hide Label show is track, artist, title, duration
            arrayShowColumn = this.HideColumn.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries); // parsing
            // HideColumn is split above, before this emptiness check.
            if (!this.HideColumn.Equals(""))
            {
                string strTmp = string.Empty;
                foreach (string strColumn in arrayShowColumn)
                {
                    if (strColumn.Equals("title"))
                    {
                        strTmp = Res.CMN_Title;
                    }
                    else if (strColumn.Equals("track"))
                    {
                        strTmp = Res.CMN_Track;
                    }
                    else if (strColumn.Equals("artist"))
                    {
                        strTmp = Res.CTM_MusicArtist;
                    }
                    else if (strColumn.Equals("duration"))
                    {
                        strTmp = Res.CMN_Duration;
                    }
                    this.ui_lbxHideItem.Items.Add(strTmp);
                }
            }
        }

        /// <summary>
        /// Show,Hidebox change
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Receiver"></param>
        public void listview_Change(ListBox Sender, ListBox Receiver)
        {
            // Selected items are added to Receiver in selection order. They are removed from
            // Sender only after the loop, using a separate list of names rather than the
            // SelectedItems being enumerated.
            string itemName = "";
            int i;
            foreach (String item in Sender.SelectedItems)
            {
                itemName += "@" + item;
                Receiver.Items.Add(item);
            }
            // Selecting Title and Track gives "@Title@Track", which splits into "", "Title" and
            // "Track"; removing "" matches nothing.
            string[] itemArray = itemName.Split(new char[] { '@' });
            for (i = 0; i < itemArray.Length; ++i)
                Sender.Items.Remove(itemArray[i]);
        }
        /// <summary>
        /// button Add,Delete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ui_btnShowHide_Click(object sender, RoutedEventArgs e)
        {
            Button t_btn = sender as Button;
            // Branches on the button text set in InitUICaption: "add" moves items from hidden to
            // shown, and anything else moves them from shown to hidden.
            if (t_btn.Content.Equals("add"))
                listview_Change(this.ui_lbxHideItem, this.ui_lbxShowItem);
            else
                listview_Change(this.ui_lbxShowItem, this.ui_lbxHideItem);
        }
        public void CloseWindow()
        {
            // Takes the nearest SubFrame ancestor in the visual tree, so the control must be
            // hosted inside one.
            SubFrame sf = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            sf.Close();
        }
        public void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both strings are rebuilt from the current list order. For example, Track then Title
            // gives "@track@title", the format InitUICaption parses.
            this.ShowColumn = "";
            this.HideColumn = "";
            foreach (String item in this.ui_lbxShowItem.Items)
                this.ShowColumn += "@" + ChangeName(item);
            foreach (String item in this.ui_lbxHideItem.Items)
                this.HideColumn += "@" + ChangeName(item);

            // SubFrameInstance must be a MessageBoxFrame. The result is set before the frame
            // closes.
            MessageBoxFrame mf = this.SubFrameInstance as MessageBoxFrame;
            mf.ReturnMessageBoxResult = MessageBoxResult.OK;
            CloseWindow();
        }

        /// <summary>
        /// Reverses the mapping in InitUICaption. An unmatched caption returns "", which leaves an
        /// "@@" gap that RemoveEmptyEntries skips on the next parse.
        /// </summary>
        private String ChangeName(String header)
        {
            if (header.Equals(Res.CMN_Track))
            {
                return "track";
            }
            else if (header.Equals(Res.CMN_Title))
            {
                return "title";
            }
            else if (header.Equals(Res.CTM_MusicArtist))
            {
                return "artist";
            }
            else if (header.Equals(Res.CMN_Duration))
            {
                return "duration";
            }
            return "";
        }
        public void ui_btnCancle_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxFrame mf = this.SubFrameInstance as MessageBoxFrame;
            mf.ReturnMessageBoxResult = MessageBoxResult.Cancel;
            CloseWindow();
        }

        private void ui_SetUpLoad(object sender, RoutedEventArgs e)
        {
            // Captions fill in when the control loads, so both column strings must be set by then.
            InitUICaption();
        }

        public void ui_btnHeaderMoveUp(object sender, RoutedEventArgs e)
        {
            ListBox targetParam = null;

            // The shown list takes precedence. ui_listBoxSelectionChange normally leaves only one
            // list with a selection.
            if (this.ui_lbxShowItem.SelectedIndex > -1)
                targetParam = this.ui_lbxShowItem;
            else if (this.ui_lbxHideItem.SelectedIndex > -1)
                targetParam = this.ui_lbxHideItem;
            else
                return;


            int targetIndex = targetParam.SelectedIndex;
            if (targetIndex == 0)
                return;

            string szTarget = targetParam.Items[targetIndex] as string;
            // The item is removed and reinserted one slot earlier, so index 2 moves to 1.
            targetParam.Items.RemoveAt(targetIndex);
            targetParam.Items.Insert(targetIndex - 1, szTarget);
        }

        public void ui_listBoxSelectionChange(Object sneder, RoutedEventArgs e)
        {
            // Clears the other list's selection so that the move buttons act on the list the user
            // last picked from.
            if (e.OriginalSource == this.ui_lbxShowItem && this.ui_lbxShowItem.SelectedIndex > -1)
                this.ui_lbxHideItem.UnselectAll();
            else if (e.OriginalSource == this.ui_lbxHideItem && this.ui_lbxHideItem.SelectedIndex > -1)
                this.ui_lbxShowItem.UnselectAll();
        }

        //BUTTON event
        public void ui_btnHeaderMoveDown(object sender, RoutedEventArgs e)
        {
            ListBox targetParam = null;

            if (this.ui_lbxShowItem.SelectedIndex > -1)
                targetParam = this.ui_lbxShowItem;
            else if (this.ui_lbxHideItem.SelectedIndex > -1)
                targetParam = this.ui_lbxHideItem;
            else
                return;

            int targetIndex = targetParam.SelectedIndex;
            if (targetIndex == targetParam.Items.Count - 1)
                return;

            string szTarget = targetParam.Items[targetIndex] as string;
            targetParam.Items.RemoveAt(targetIndex);
            // For example, index 1 in a four-item list moves to 2.
            targetParam.Items.Insert(targetIndex + 1, szTarget);
        }
    }
}
