/*
 * Presents a two-level picker of transition effects: the upper list shows each distinct transition
 * name from a fixed table of IDs, and choosing a name fills the lower list with an empty entry
 * followed by every table entry that shares that name. TransitionData builds that table on each
 * Load call, creating one KategoriData per ID from the same image path. Selecting a lower-list
 * entry records its index in SelectKategori, highlights it and forwards its ID, GIF path and
 * timing values to main.TransSet.ShowWindow. SetProcess and GetCurrentKategoriData act on the
 * entry at SelectKategori, so they need a selection first, and Main must be set before any handler
 * that uses main runs.
 */
#region

using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

#endregion

namespace CalleVex.Widget.VideoEditor.Pannels
{
    public partial class TransitionCtrl : UserControl
    {
        /// <summary>
        /// Set true on a left press over the drag area and false on release; together with
        /// CanvasPoint it is public so it can be read outside this class.
        /// </summary>
        public bool bLbuttonDown;
        public Point CanvasPoint = new Point ();
        /// <summary>
        /// Starts at 1, takes an applied entry's nID, and is set to -1 on cancel; ReturnID exposes
        /// it.
        /// </summary>
        private int nID = 1;
        private MovieBase main;

        /// <summary>
        /// Index into KategoriList.Items of the highlighted entry, or -1 when none; reset to -1
        /// whenever the upper list changes, because ChangeThumb rebuilds the lower list.
        /// </summary>
        private int SelectKategori = -1;
        /// <summary>
        /// ID to preselect when ChangeThumb rebuilds the lower list, set by SetSelectTrans; -1
        /// means select position 0, the empty entry.
        /// </summary>
        private int m_nAcceptID = -1;
        private string ImagePath;
        private BitmapSource m_strBMPPath;
        private TransitionData Transition;

        public TransitionCtrl ()
        {
            this.InitializeComponent ();
        }

        public MovieBase Main { get { return main; } set { main = value; } }

        /// <summary>
        /// Adds one row per distinct name, since CheckItem skips names already listed, so several
        /// IDs sharing a name yield a single row. The path is kept so ChangeThumb and ClearSelect
        /// can create more entries from it.
        /// </summary>
        public void Load (string path)
        {
            ImagePath = path;
            Transition = new TransitionData (path);

            int count = Transition.Count;
            for (int i = 0; i < count; i++)
            {
                string sRealTransitionName = Transition.GetTransitionName (i);
                if (CheckItem (sRealTransitionName))
                {
                    TextBlock txtblock = new TextBlock ();
                    txtblock.TextTrimming = TextTrimming.CharacterEllipsis;
                    txtblock.Text = sRealTransitionName;
                    // Width is the first column of the grandparent Grid minus 20, so this requires
                    // TransitionList's parent and grandparent both to be Grids.
                    txtblock.Width = ((TransitionList.Parent as Grid).Parent as Grid).ColumnDefinitions[0].Width.Value - 20;
                    txtblock.ToolTip = sRealTransitionName;
                    TransitionList.Items.Add (txtblock);
                }
            }
        }

        /// <summary>
        /// Returns false as soon as a TextBlock row already shows output. Rows that are not
        /// TextBlocks compare as the empty string.
        /// </summary>
        public bool CheckItem (string output)
        {
            bool ret = true;
            int count = TransitionList.Items.Count;
            for (int i = 0; i < count; i++)
            {
                string str = string.Empty;
                if (TransitionList.Items[i] is TextBlock)
                {
                    str = (TransitionList.Items[i] as TextBlock).Text;
                }
                if (str.Equals (output))
                {
                    return false;
                }
            }
            return ret;
        }

        public int ReturnID
        {
            get { return nID; }
        }

        #region StackPanel Events
        /// <summary>
        /// Stores the press point relative to this control's Canvas position, in main's
        /// coordinates; e.g. a press at (300, 120) with Left 250 and Top 100 stores (50, 20).
        /// </summary>
        private void StackPanel_PreviewMouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point tmp = e.GetPosition (main);
                CanvasPoint.X = tmp.X - Canvas.GetLeft (this);
                CanvasPoint.Y = tmp.Y - Canvas.GetTop (this);
                bLbuttonDown = true;
            }
        }

        private void StackPanel_PreviewMouseLeftButtonUp (object sender, MouseButtonEventArgs e)
        {
            bLbuttonDown = false;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Routes to the cancel logic, so this button also sets nID to -1 and closes the panel.
        /// </summary>
        private void Button_Click (object sender, RoutedEventArgs e)
        {
            Button_Click_Cancel (sender, e);
        }

        #endregion

        #region Buttons Implements
        /// <summary>
        /// Copies the highlighted entry's ID and bitmap into nID and m_strBMPPath and shows the ID
        /// with the entry's Output; without a selection nothing happens.
        /// </summary>
        private void Button_Click_Apply (object sender, RoutedEventArgs e)
        {
            if (SelectKategori >= 0) // 적용 버튼의 출력 정의
            {
                KategoriData data = KategoriList.Items[SelectKategori] as KategoriData;
                nID = data.nID;
                m_strBMPPath = data.BmpPath;
                MessageBox.Show (nID.ToString () + " " + data.Output);
            }
        }

        /// <summary>
        /// Clears the chosen ID to -1, then asks main to close the transition panel and show the
        /// file bin, in that order.
        /// </summary>
        private void Button_Click_Cancel (object sender, RoutedEventArgs e)
        {
            nID = -1;
            main.Close_Trans ();
            main.ShowFileBin ();
        }
        #endregion

        /// <summary>
        /// Rebuilds the lower list for upper-list row index. Position 0 always holds the empty
        /// entry made by SetEmpty, and the following positions hold a fresh KategoriData for each
        /// table ID whose name equals that row's text.
        /// </summary>
        private void ChangeThumb (int index)
        {

            int count = KategoriList.Items.Count;
            if (count > 0)
            {
                // Removing at position 0 count times empties the list, because each removal shifts
                // the remaining items down.
                for (int i = 0; i < count; i++)
                {
                    KategoriList.Items.RemoveAt (0);
                }
            }

            KategoriData nodata = new KategoriData (ImagePath);

            nodata.SetEmpty (index);

            KategoriList.Items.Add (nodata);

            string sRealTransitionName = string.Empty;
            // A row that is not a TextBlock leaves the name empty, so only table entries with an
            // empty name would match it.
            if (TransitionList.Items[index] is TextBlock)
            {
                sRealTransitionName = (TransitionList.Items[index] as TextBlock).Text;
            }
            count = Transition.Count;
            for (int i = 0; i < count; i++)
            {
                string sTransitionName = Transition.GetTransitionName (i);
                if (sRealTransitionName.Equals (sTransitionName))
                {
                    KategoriData data = new KategoriData (ImagePath);
                    data.nID = Transition.GetID (i);
                    data.BmpPath = Transition.GetBmpPath (i);
                    KategoriList.Items.Add (data);
                }
            }

            // Because the list was just emptied, setting SelectedIndex here raises
            // KategoriList_SelectionChanged, which sets SelectKategori and updates the settings
            // panel. If the entry at position 1 has nID 203 and m_nAcceptID is 203, SelectedIndex
            // becomes 1. If no entry matches, no selection is made.
            if (m_nAcceptID > -1)
            {
                int nIndex = 0;
                foreach (KategoriData item in KategoriList.Items)
                {
                    if (item.nID == m_nAcceptID)
                    {
                        KategoriList.SelectedIndex = nIndex;
                        break;
                    }
                    nIndex++;
                }
            }
            else
            {
                KategoriList.SelectedIndex = 0;
            }
        }


        #region ListEvents
        /// <summary>
        /// Deselection is ignored. Otherwise the previous lower-list entry is un-highlighted, with
        /// a count check because the index may exceed the current list, and then the lower list is
        /// rebuilt for the new row.
        /// </summary>
        private void TransitionList_SelectionChanged (object sender, SelectionChangedEventArgs e)
        {
            ListBox list = sender as ListBox;
            if (list.SelectedIndex < 0)
            {
                return;
            }

            if (SelectKategori >= 0)
            {
                int nCount = KategoriList.Items.Count;
                if (nCount > SelectKategori)
                {
                    KategoriData data = KategoriList.Items[SelectKategori] as KategoriData;
                    data.IsImageSelected = false;
                }
            }
            SelectKategori = -1;
            this.ChangeThumb (list.SelectedIndex);
        }

        /// <summary>
        /// Acts only when an item was added to the selection. It takes the last added item, stores
        /// the list's SelectedIndex and passes the item's values to ShowWindow with bApply false,
        /// so the settings panel keeps its own control values and only refreshes the image and
        /// preview.
        /// </summary>
        private void KategoriList_SelectionChanged (object sender, SelectionChangedEventArgs e)
        {
            ListBox sender2 = sender as ListBox;
            int nCount = e.AddedItems.Count;
            if (nCount == 0)
            {
                return;
            }
            if (SelectKategori >= 0)
            {
                KategoriData data2 = sender2.Items[SelectKategori] as KategoriData;
                data2.IsImageSelected = false;
            }
            KategoriData copiedData = e.AddedItems[nCount - 1] as KategoriData;
            SelectKategori = sender2.SelectedIndex;
            copiedData.IsImageSelected = true;
            main.TransSet.ShowWindow (copiedData.nID, copiedData.GifPath, copiedData.nAlignment, copiedData.ntime, copiedData.bShow, false);
        }

        /// <summary>
        /// Handles a click on an entry's image by hit-testing the mouse position to find the owning
        /// item. SelectKategori is then taken from that item's position in Items rather than from
        /// SelectedIndex.
        /// </summary>
        private void animg_MouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            if (SelectKategori >= 0)
            {
                KategoriData data = KategoriList.Items[SelectKategori] as KategoriData;
                data.IsImageSelected = false;
            }
            Point pos = Mouse.GetPosition (KategoriList);
            KategoriData topData = (KategoriData) GetObjectDataFromPoint (KategoriList, pos);
            topData.IsImageSelected = true;
            SelectKategori = KategoriList.Items.IndexOf (topData);

            main.TransSet.ShowWindow (topData.nID, topData.GifPath, topData.nAlignment, topData.ntime, topData.bShow, false);
        }

        /// <summary>
        /// Animation plays only while the pointer is over a thumbnail and stops when it leaves.
        /// </summary>
        private void thumbimage_MouseEnter (object sender, MouseEventArgs e)
        {
            AnimatedImage ai = (AnimatedImage) sender;
            ai.StartAnimate ();
        }

        private void thumbimage_MouseLeave (object sender, MouseEventArgs e)
        {
            AnimatedImage ai = (AnimatedImage) sender;
            ai.StopAnimate ();
        }

        /// <summary>
        /// Walks up the visual tree from the hit element until the ItemContainerGenerator
        /// recognises a container, then returns that container's item. Reaching the ListBox itself,
        /// or hitting nothing, returns null.
        /// </summary>
        public object GetObjectDataFromPoint (ListBox source, Point point)
        {
            UIElement element = source.InputHitTest (point) as UIElement;

            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer (element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent (element) as UIElement;
                    }

                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }
        #endregion

        private void borderTransition_SizeChanged (object sender, SizeChangedEventArgs e)
        {

        }

        #region ScrollEvents
        private void KategoriList_Scroll (object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Writes the settings panel values onto the highlighted entry, so a later
        /// GetCurrentKategoriData returns them; without a selection nothing is stored.
        /// </summary>
        public void SetProcess (int Alignment, int time, bool bShow, bool bApply)
        {
            if (KategoriList.Items.Count > 0 && SelectKategori >= 0)
            {
                KategoriData data = KategoriList.Items[SelectKategori] as KategoriData;
                data.nAlignment = Alignment;
                data.ntime = time;
                data.bShow = bShow;
            }
        }

        /// <summary>
        /// Returns the highlighted list entry, or null when the list is empty or nothing is
        /// selected.
        /// </summary>
        public KategoriData GetCurrentKategoriData ()
        {
            KategoriData copiedData = null;
            if (KategoriList.Items.Count > 0 && SelectKategori >= 0)
            {
                copiedData = KategoriList.Items[SelectKategori] as KategoriData;
            }
            return copiedData;
        }

        /// <summary>
        /// Stores nID for ChangeThumb's preselection. A class index of 0 or more selects that upper
        /// row and rebuilds the lower list; a negative index reloads both lists and clears the
        /// settings image. Changing TransitionList.SelectedIndex also raises
        /// TransitionList_SelectionChanged, which calls ChangeThumb as well.
        /// </summary>
        public void SetSelectTrans (int nClass, int nID)
        {
            m_nAcceptID = nID;
            if (nClass > -1)
            {
                TransitionList.SelectedIndex = nClass;
                ChangeThumb (nClass);
            }
            else
            {
                ClearSelect ();
            }
        }

        /// <summary>
        /// Reloading from the stored path leaves both lists without a selection; main.TransSet is
        /// then told to clear its image.
        /// </summary>
        private void ClearSelect ()
        {
            TransitionList.Items.Clear ();
            KategoriList.Items.Clear ();
            Load (ImagePath);
            Main.TransSet.Clear ();

        }
    }

    /// <summary>
    /// Fixed table of transition entries, each a KategoriData created from one shared path. Names,
    /// GIF paths and bitmaps come from KategoriData itself.
    /// </summary>
    public class TransitionData
    {
        private string Path;
        private ArrayList KategoriList = new ArrayList ();
        public TransitionData (string path)
        {
            Path = path;
            Load ();
        }

        /// <summary>
        /// Adds IDs 200 through 229 in order, so Count is 30 and index i holds ID 200 + i.
        /// </summary>
        private void Load ()
        {
            AddList (200);
            AddList (201);
            AddList (202);
            AddList (203);
            AddList (204);
            AddList (205);
            AddList (206);
            AddList (207);
            AddList (208);
            AddList (209);
            AddList (210);
            AddList (211);
            AddList (212);
            AddList (213);
            AddList (214);
            AddList (215);
            AddList (216);
            AddList (217);
            AddList (218);
            AddList (219);
            AddList (220);
            AddList (221);
            AddList (222);
            AddList (223);
            AddList (224);
            AddList (225);
            AddList (226);
            AddList (227);
            AddList (228);
            AddList (229);
        }

        public int Count
        {
            get { return KategoriList.Count; }
        }

        public void AddList (int nID)
        {
            KategoriData data = new KategoriData (Path);
            data.nID = nID;
            KategoriList.Add (data);
        }

        /// <summary>
        /// Like the getters below, this returns the entry's field for an index below Count. Past
        /// the end, GetID returns 1 and the other getters return null.
        /// </summary>
        public int GetID (int index)
        {
            if (index < KategoriList.Count)
            {
                KategoriData data = KategoriList[index] as KategoriData;
                return data.nID;
            }
            else
            {
                return 1;
            }
        }

        public string GetPath (int index)
        {
            if (index < KategoriList.Count)
            {
                KategoriData data = KategoriList[index] as KategoriData;
                return data.Path;
            }
            else
            {
                return null;
            }
        }

        public string GetGifPath (int index)
        {
            if (index < KategoriList.Count)
            {
                KategoriData data = KategoriList[index] as KategoriData;
                return data.GifPath;
            }
            else
            {
                return null;
            }
        }

        public BitmapSource GetBmpPath (int index)
        {
            if (index < KategoriList.Count)
            {
                KategoriData data = KategoriList[index] as KategoriData;
                return data.BmpPath;
            }
            else
            {
                return null;
            }
        }

        public string GetTransitionName (int index)
        {
            if (index < KategoriList.Count)
            {
                KategoriData data = KategoriList[index] as KategoriData;
                return data.Trans;
            }
            else
            {
                return null;
            }
        }
    }
}
