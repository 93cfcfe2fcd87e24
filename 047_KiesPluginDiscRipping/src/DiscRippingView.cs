/*
 * Hosts the disc ripping track list and lets the user choose, order and size its columns, keeping
 * those choices in plugin settings. RipColumnHeader holds resource key names such as
 * "Res.MNU_Title" for the visible header columns, in display order. RipColumnHeaderSize holds
 * their widths. GetHeaders and GetResourceName convert between those key names and the localized
 * header text the columns carry. On load, InitRippingListView fills the shared static view from
 * the ui_lsvGridView resource, rebuilds it in the stored order and reapplies saved widths, or
 * resets to defaults through ui_InitializeColumn on the first run. Hidden header columns wait in
 * columnList, and the header context menu moves them in and out through AddListViewColumn and
 * RemoveListViewColumn.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Kies.Locale.Resources;

using Kies.Interface.Framework;
using Kies.UI.Controls;
using System.Collections;
using System.Collections.Generic;
using GongSolutions.Wpf.DragDrop;




namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// DiscRippingView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DiscRippingView : UserControl
    {
        /// <summary>
        /// One GridView shared by every instance of this view, not one per instance;
        /// InitRippingListView replaces it on each load and the Unloaded handler drops it.
        /// </summary>
        private static System.Windows.Controls.GridView _view;
        public static System.Windows.Controls.GridView view
        {
            get
            {
                // Lazily creates an empty GridView, so reading view after an unload but before the
                // next load yields an empty column set rather than null.
                if (_view == null)
                {
                    _view = new System.Windows.Controls.GridView();
                }
                return _view;
            }
            set { _view = value; }
        }

        private Kies.Interface.Framework.IPlugin DiscRippingPlugin { get; set; }

        /// <summary>
        /// Chains to the default constructor first, so the caller's handler is subscribed after
        /// DiscRippingView_Loaded and runs after the columns have been rebuilt.
        /// </summary>
        public DiscRippingView(System.Windows.RoutedEventHandler MainView_Loaded) : this()
		{
			this.Loaded += MainView_Loaded;
		}

        /// <summary>
        /// Pool of header columns that exist in the resource GridView but are not currently shown;
        /// columns leave it when added back and return when removed.
        /// </summary>
        private List<SortableGridViewColumn> columnList = new List<SortableGridViewColumn>();

        public DiscRippingView()
        {
            InitializeComponent();


            // Column setup waits for Loaded because InitRippingListView needs FindResource, which
            // resolves resources through the loaded element tree.
            this.Loaded += new System.Windows.RoutedEventHandler(DiscRippingView_Loaded);
            this.Unloaded += new RoutedEventHandler(DiscRippingView_UnLoaded);
        }


        void DiscRippingView_Loaded(object sender, RoutedEventArgs e)
        {
            InitRippingListView();

        }


        void DiscRippingView_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Drops the shared GridView so the next load starts from the resource again instead of
            // reusing a column set another instance rearranged.
            _view = null;

        }


        void TrackList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            MultiDragListView listView = sender as MultiDragListView;
            DiscRippingVM vm = this.DataContext as DiscRippingVM;
            if (listView != null && vm != null)
            {
                // Hands the ListView's live SelectedItems collection to the view model, then
                // recomputes the select-all flag by comparing counts; for example 12 of 12 tracks
                // selected sets true, and an empty list with nothing selected also counts as all
                // selected.
                vm.SelectedItems = listView.SelectedItems;
                if (vm.SelectedItems.Count == this.ui_listview.Items.Count)
                {
                    vm.IsAllSelected = true;
                }
                else
                {
                    vm.IsAllSelected = false;
                }
            }
        }

        void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                // IsChecked is a nullable bool, so an indeterminate checkbox (null) falls to
                // UnselectAll just like false.
                if (chk.IsChecked == true)
                    this.ui_listview.SelectAll();
                else
                    this.ui_listview.UnselectAll();
            }
        }



        /// <summary>
        /// MouseRightClick을 통한 header추가.
        /// </summary>        
        private void ListViewHeader_ContextMenu_Checked(object sender, RoutedEventArgs e)
        {
            MenuItem menuitem = sender as MenuItem;

            if (menuitem == null)
                return;

            // Menu item headers are the localized column texts, so columns are matched by
            // displayed text, not by resource key.
            string strheader = menuitem.Header.ToString();

            if (string.IsNullOrEmpty(strheader))
                return;

            AddListViewColumn(strheader);

        }



        /// <summary>
        /// MouseRightClick 을 통한 header 제거.
        /// </summary>        
        private void ListViewHeader_ContextMenu_Unchecked(object sender, RoutedEventArgs e)
        {
            //Header의 column이 하나일 경우 체크 표시 안함.
            MenuItem menuitem = sender as MenuItem;

            if (menuitem == null)
                return;

            GridView gridview = this.ui_listview.View as GridView;

            if (gridview == null)
                return;

            // The count includes headerless columns, so with two columns left the removal is
            // refused and the item is checked again, keeping at least one more column on screen.
            if (gridview.Columns.Count <= 2)
            {
                menuitem.IsChecked = true;
                return;
            }

            string strheader = menuitem.Header.ToString();

            if (string.IsNullOrEmpty(strheader))
                return;

            RemoveListViewColumn(strheader);
        }

        /// <summary>
        /// Add Headers
        /// </summary>
        /// <param name="headerName"></param>
        private void AddListViewColumn(string headerName)
        {
            GridView gridview = this.ui_listview.View as GridView;
            if (gridview == null)
                return;

            // 이미 추가된 것 확인            
            bool bexist = false;
            // Each column is cast to SortableGridViewColumn by the foreach, so any other column
            // type in the GridView throws InvalidCastException here.
            foreach (SortableGridViewColumn col in gridview.Columns)
            {
                if (col.Header != null && headerName.Equals(col.Header.ToString()))
                {
                    bexist = true;
                    break;
                }
            }

            if (bexist)
                return;

            // 다른 extension field header 검증
            SortableGridViewColumn resvHeader = null;
            foreach (SortableGridViewColumn col in this.columnList)
            {
                if (headerName.Equals(col.Header.ToString()))
                {
                    resvHeader = col;
                    break;
                }
            }

            // A header found neither in the grid nor in the pool is ignored, so the menu and
            // settings stay unchanged.
            if (resvHeader != null)
            {
                // Keeps the width the column had before it was hidden when WPF still reports a
                // usable ActualWidth; otherwise the column comes back 100 units wide.
                if (!Double.IsNaN(resvHeader.ActualWidth) && resvHeader.ActualWidth > 0)
                    resvHeader.Width = resvHeader.ActualWidth;
                else
                    resvHeader.Width = 100;

                //일반 header
                if (currentHederindex < 0)
                {
                    gridview.Columns.Add(resvHeader);
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add(GetResourceName(resvHeader.HeaderInfo));
                }

                else
                {
                    try
                    {
                        // currentHederindex is the grid position of the right-clicked column, set
                        // when the menu opened. Clicks on the first three positions insert at grid
                        // index 3 and key index 1. A click on position 5 inserts at grid index 5,
                        // pushing the clicked column right, and stores the key at index 4.
                        if (currentHederindex < 3)
                        {
                            gridview.Columns.Insert(3, resvHeader);
                            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Insert(1, GetResourceName(resvHeader.HeaderInfo));
                        }
                        else
                        {
                            gridview.Columns.Insert(currentHederindex, resvHeader);
                            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Insert(currentHederindex - 1, GetResourceName(resvHeader.HeaderInfo));
                        }
                    }
                    catch
                    {
                        // If either Insert throws, for example because the index is past the end
                        // of its list, the column and its key are appended at the end instead.
                        gridview.Columns.Add(resvHeader);
                        Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add(GetResourceName(resvHeader.HeaderInfo));
                    }

                }


                // Once the column is shown it leaves the pool, so a later Remove can add it back
                // without a duplicate.
                this.columnList.Remove(resvHeader);

            }
        }


        private void RemoveListViewColumn(string headerName)
        {
            GridView gridview = this.ui_listview.View as GridView;
            SortableGridViewColumn col = null;
            foreach (SortableGridViewColumn _col in gridview.Columns)
            {
                if (_col.Header != null && headerName.Equals(_col.Header.ToString()))
                {
                    col = _col;
                    break;
                }
            }

            if (col != null)
            {
                gridview.Columns.Remove(col);
                // The saved key is derived from HeaderInfo through GetResourceName, so only
                // columns whose HeaderInfo matches one of the known localized texts have a key
                // that can be removed from settings.
                Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Remove(GetResourceName(col.HeaderInfo));


                // Contains guards against putting the same column object into the pool twice.
                if (!this.columnList.Contains(col))
                {
                    this.columnList.Add(col);
                }
            }
        }


        /// <summary>
        /// True 의 HEader만 ArrayList 로 반환
        /// </summary>
        /// <returns></returns>
        private ArrayList GetHeaders()
        {
            // Translates each stored key name into its current localized header text, keeping the
            // stored order; unrecognised names are skipped, so the result can be shorter than the
            // settings list.
            ArrayList arReturn = new ArrayList();

            // RipColumnHeader is an untyped ArrayList, so each entry is compared through ToString.
            foreach (object o in Kies.Plugin.Properties.Settings.Default.RipColumnHeader)
            {
                if (o.ToString() == "Res.MNU_DiscListHeaderTrack")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_DiscListHeaderTrack);
                else if (o.ToString() == "Res.MNU_Title")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_Title);
                else if (o.ToString() == "Res.MNU_DIscListHeaderPlaytime")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_DIscListHeaderPlaytime);
                else if (o.ToString() == "Res.MNU_Artist")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_Artist);
                else if (o.ToString() == "Res.MNU_Genre")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_Genre);
                else if (o.ToString() == "Res.MNU_Album")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_Album);
                else if (o.ToString() == "Res.MNU_AlbumArtist")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_AlbumArtist);
                else if (o.ToString() == "Res.MNU_DiscInfoDiscNum")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_DiscInfoDiscNum);
                else if (o.ToString() == "Res.MNU_DiscOptBitrate")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_DiscOptBitrate);
                else if (o.ToString() == "Res.MNU_Year")
                    arReturn.Add(Kies.Locale.Resources.Res.MNU_Year);
            }

            return arReturn;
        }


        /// <summary>
        /// Reverse of GetHeaders: maps localized header text back to its key name for saving, and
        /// returns an empty string when the text matches none of the ten known headers.
        /// </summary>
        public string GetResourceName(string strHeaderInfo)
        {
            if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_DiscListHeaderTrack)
            {
                return "Res.MNU_DiscListHeaderTrack";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_Title)
            {
                return "Res.MNU_Title";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_DIscListHeaderPlaytime)
            {
                return "Res.MNU_DIscListHeaderPlaytime";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_Artist)
            {
                return "Res.MNU_Artist";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_Genre)
            {
                return "Res.MNU_Genre";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_Album)
            {
                return "Res.MNU_Album";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_AlbumArtist)
            {
                return "Res.MNU_AlbumArtist";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_DiscInfoDiscNum)
            {
                return "Res.MNU_DiscInfoDiscNum";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_DiscOptBitrate)
            {
                return "Res.MNU_DiscOptBitrate";
            }
            else if (strHeaderInfo == Kies.Locale.Resources.Res.MNU_Year)
            {
                return "Res.MNU_Year";
            }


            return "";
        }


        /// <summary>
        /// Rip Page ListView 초기화.     
        /// </summary>
        private void InitRippingListView()
        {

            //xaml static resource 를 call 하여 xaml 에서 정의된 header 속성 가져옴.
            view = this.FindResource("ui_lsvGridView") as GridView;


            // The first load sets RipColumnNew and resets everything through ui_InitializeColumn;
            // later loads rebuild from the saved header list and widths. Either way the view has
            // just been replaced by the ui_lsvGridView resource.
            if (!Kies.Plugin.Properties.Settings.Default.RipColumnNew)
            {
                Kies.Plugin.Properties.Settings.Default.RipColumnNew = true;
                ui_InitializeColumn(new object(), new RoutedEventArgs());

            }
            else
            {

                //현재 program에서 현재 column header list를 읽어옴
                if (Kies.Plugin.Properties.Settings.Default.RipColumnHeader == null)
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader = new ArrayList();

                // An empty saved list falls back to the same five default columns that
                // ui_InitializeColumn writes.
                if (Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Count <= 0)
                {
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader = new ArrayList();
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_DiscListHeaderTrack");

                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_Title");
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_DIscListHeaderPlaytime");
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_Artist");
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_Genre");
                }

                if (Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize == null)
                    Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize = new ArrayList();

                //초기화시 변경했던 order  적용
                ArrayList columnlist = GetHeaders();

                //스크롤에 따른 column Width error issue 대응하면서 순환되는 column url 삽입하여 처리.
                Dictionary<int, object> dicTm = new Dictionary<int, object>();
                // Each column gets a target slot in dicTm. cnt counts headerless columns already
                // passed, so header columns are placed after them in saved order. For example,
                // with a headerless checkbox column first and a saved order of Track then Title,
                // the checkbox maps to 0, Track to 1 and Title to 2.
                int cnt = 0;
                foreach (SortableGridViewColumn cols in DiscRippingView.view.Columns)
                {
                    bool isexist = false;


                    if (cols.Header == null)
                    {
                        int idx = DiscRippingView.view.Columns.IndexOf(cols);
                        dicTm.Add(idx, cols);
                        cnt++;
                    }
                    else
                    {
                        string headerstr = cols.Header.ToString();
                        foreach (object header in columnlist)
                        {
                            if (headerstr.Equals(header.ToString()))
                            {
                                // Uses the header text's position in the localized list, so the
                                // column's saved order, not its resource position, decides its
                                // slot.
                                int idx = columnlist.IndexOf(headerstr);
                                dicTm.Add(idx + cnt, cols);
                                isexist = true;
                                break;
                            }
                        }

                        if (!isexist)
                        {
                            // Header columns absent from the saved list are hidden by moving them
                            // to the pool.
                            this.columnList.Add(cols);
                        }
                    }
                }



                //기존 column들을 제거후 순서대로 insert Selected 체크에 사용되는 index를 따라가기 위해
                foreach (SortableGridViewColumn remCol in this.columnList)
                {
                    // Hidden columns are taken out of the view before it is cleared; they stay
                    // only in columnList.
                    DiscRippingView.view.Columns.Remove(remCol);
                }

                // Rebuilds the view by adding slots 0 through dicTm.Count - 1 in order; a slot
                // missing from that range is skipped rather than failing.
                int tmt = dicTm.Count;

                //header 재설정 
                DiscRippingView.view.Columns.Clear();
                for (int i = 0; i < tmt; i++)
                {
                    if (dicTm.ContainsKey(i))
                    {
                        DiscRippingView.view.Columns.Add(dicTm[i] as SortableGridViewColumn);
                    }
                }

                // With no saved widths, the current widths of the header columns are recorded in
                // display order so the next load can restore them.
                if (Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize.Count == 0)
                {
                    foreach (object CView in DiscRippingView.view.Columns)
                    {
                        if ((CView as SortableGridViewColumn).Header != null)
                        {
                            Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize.Add((CView as SortableGridViewColumn).Width);
                        }
                    }
                }
                else
                {
                    // Saved widths are indexed only over header columns, so each column's grid
                    // index minus cnt (the headerless columns before it) selects its width. For
                    // example, the column at grid index 2 after one headerless column reads width
                    // 1. When that index falls outside the list, the column keeps its resource
                    // width and cnt grows.
                    cnt = 0;
                    foreach (SortableGridViewColumn cols in DiscRippingView.view.Columns)
                    {
                        //ADD, 제거할경우 Checked 된 column size 값이 List에서 delete 되므로 추가.                                            
                        if (cols.Header == null)
                            cnt++;
                        else
                        {

                            int idx = DiscRippingView.view.Columns.IndexOf(cols);
                            //ref size가 추가만 불가능함 
                            if (Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize.Count <= idx - cnt)
                            {
                                cnt++;
                            }
                            else
                            {
                                if ((idx - cnt) < 0)
                                    cnt++;
                                else
                                    cols.Width = (double)Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize[idx - cnt];
                            }
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Rip Page List view Header width auto size  적용
        /// </summary>       
        private void ui_autorow(object sender, RoutedEventArgs e)
        {
            // Restores fixed default widths per header text on the current ListView's grid.
            // Unknown headers are left unchanged, and any exception during the pass is reported
            // with a message box.
            GridView gridview = this.ui_listview.View as GridView;


            try
            {
                foreach (GridViewColumn c in gridview.Columns)
                {
                    if (c.Header == null)
                    {
                        // Headerless columns draw their caption through HeaderTemplate, so the
                        // template is instantiated to read the text in its second child.
                        DataTemplate dtHeader = c.HeaderTemplate;

                        if (dtHeader != null)
                        {
                            DockPanel dp = dtHeader.LoadContent() as DockPanel;

                            if (dp != null && dp.Children.Count > 1)
                            {
                                TextBlock tb = dp.Children[1] as TextBlock;

                                if (tb != null && tb.Text.Equals(Kies.Locale.Resources.Res.MNU_FileName))
                                {
                                    // The file name column keeps its current rendered width by
                                    // copying ActualWidth into Width.
                                    c.Width = c.ActualWidth;
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(c.Header.ToString()))
                    {

                        //header column 별 size 지정

                        if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_DiscInfoTrackNum)
                        {
                            // Track number and track columns share the 73-unit width; each value
                            // below applies only to the header text it matches.
                            c.Width = 73;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_DiscListHeaderTrack)
                        {
                            c.Width = 73;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_MusicTitle)
                        {
                            c.Width = 428;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_DIscListHeaderPlaytime)
                        {
                            c.Width = 135;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_Artist)
                        {
                            c.Width = 150;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_Genre)
                        {
                            c.Width = 159;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_Album)
                        {
                            c.Width = 175;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_AlbumArtist)
                        {
                            c.Width = 120;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_DiscInfoDiscNum)
                        {
                            c.Width = 100;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_DiscOptBitrate)
                        {
                            c.Width = 80;
                        }
                        else if (c.Header.ToString() == Kies.Locale.Resources.Res.MNU_Year)
                        {
                            c.Width = 90;
                        }
                    }

                }
            }
            catch
            {
                MessageBox.Show("err");
            }
        }



        /// <summary>
        /// Header Initialize
        /// </summary>      
        private void ui_InitializeColumn(object sender, RoutedEventArgs e)
        {
            // Applies default widths first, then empties the saved widths so the next load records
            // the widths of the reset column set.
            ui_autorow(new object(), new System.Windows.RoutedEventArgs());


            //현재 Header width 정보 clear
            if (Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize == null)
                Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize = new ArrayList();
            else
                Kies.Plugin.Properties.Settings.Default.RipColumnHeaderSize.Clear();

            //Add 만 가능함          
            if (Kies.Plugin.Properties.Settings.Default.RipColumnHeader == null)
                Kies.Plugin.Properties.Settings.Default.RipColumnHeader = new ArrayList();
            else
                Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Clear();

            //clear 하고 기본 header 추가   

            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_DiscListHeaderTrack");

            // The five keys written here (track, title, playtime, artist and genre) are the
            // default visible columns, in the order they are shown.
            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_Title");
            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_DIscListHeaderPlaytime");
            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_Artist");
            Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add("Res.MNU_Genre");

            //초기 setting

            //기본 Header 보여줌

            ArrayList columnlist = GetHeaders();

            //컬럼 순서를 변경해야하기때문에 삭제처리후 원하는 순서대로 다시 add 하는 방식으로 진행시
            //스크롤후 columnWdith error issue 발생 이후 삽입되는 column들의 columnweight를 잡지 못함
            //기존 column을 삭제후 순서대로 삽입하고 기 header를 다시 collectionview에 rebind 하는 방식으로 구현
            //Binding 방식보다 recursive 하게 갔다가 오게 함.

            Dictionary<int, object> dicTm = new Dictionary<int, object>();
            int cnt = 0;
            // Header columns outside the five defaults go to the pool, which is the set hidden
            // after a reset.
            foreach (SortableGridViewColumn cols in DiscRippingView.view.Columns)
            {
                bool isexist = false;


                if (cols.Header != null)
                {
                    string headerstr = cols.Header.ToString();
                    foreach (object header in columnlist)
                    {
                        if (headerstr.Equals(header.ToString()))
                        {
                            isexist = true;
                            break;
                        }
                    }

                    if (!isexist)
                    {
                        this.columnList.Add(cols);
                    }
                }
            }



            //기존 column들을 제거후 순서대로 insert
            foreach (SortableGridViewColumn remCol in this.columnList)
            {
                // Pooled columns are taken out of the shared view before it is reordered.
                DiscRippingView.view.Columns.Remove(remCol);
                string colnm = remCol.Header.ToString();

                foreach (string str in columnlist)
                {
                    if (colnm.Equals(str))
                    {
                        DiscRippingView.view.Columns.Add(remCol);
                    }
                }

            }




            //Column 초기화 시 cnt 필요
            foreach (SortableGridViewColumn cols in DiscRippingView.view.Columns)
            {
                // Slots follow the same scheme as in InitRippingListView: headerless columns keep
                // their own index, and header columns go to their default-order position plus the
                // headerless columns counted so far.
                if (cols.Header == null)
                {
                    int idx = DiscRippingView.view.Columns.IndexOf(cols);
                    dicTm.Add(idx, cols);
                    cnt++;
                }
                else
                {
                    //기본 size 값을 담기위한 선행작업이므로 header width 는 담지않음.
                    int idx = columnlist.IndexOf(cols.HeaderInfo);
                    dicTm.Add(idx + cnt, cols);
                }
            }

            // The number of slots is taken before Clear, since Clear sets the count to zero.
            int tmt = DiscRippingView.view.Columns.Count;

            //header 재설정 
            DiscRippingView.view.Columns.Clear();
            for (int i = 0; i < tmt; i++)
            {
                if (dicTm.ContainsKey(i))
                {
                    DiscRippingView.view.Columns.Add(dicTm[i] as SortableGridViewColumn);
                }
            }

            if (Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Count == 0)
            {
                foreach (object CView in DiscRippingView.view.Columns)
                {
                    if ((CView as SortableGridViewColumn).Header != null)
                    {
                        Kies.Plugin.Properties.Settings.Default.RipColumnHeader.Add((CView as SortableGridViewColumn).Width);
                    }
                }


            }
        }




        /// <summary>
        /// Rip Page Context Menu Open시 Header-DataList초기화 후 Open 
        /// </summary>   
        int currentHederindex = 0;
        /// <summary>
        /// Records, in currentHederindex, the grid position of the column whose header was
        /// right-clicked; AddListViewColumn uses it as the insertion point. It then checks every
        /// menu item whose text matches a visible column.
        /// </summary>
        private void ListViewHeader_ContextMenu_Opened(object sender, RoutedEventArgs e)
        {

            GridView gridview = this.ui_listview.View as GridView;
            ContextMenu menu = sender as ContextMenu;

            if (gridview == null || menu == null)
                return;

            GridViewColumnHeader columnheader = menu.PlacementTarget as GridViewColumnHeader;

            //간혈적으로 header가 없고 Context menu만 올라오는 경우 발생
            currentHederindex = 0;
            // When the menu was not opened over a real column header the position stays 0, which
            // AddListViewColumn treats like a click on the first columns.
            foreach (SortableGridViewColumn col in gridview.Columns)
            {
                if (columnheader == null || columnheader.Column == null)
                {
                    currentHederindex = 0;
                    break;
                }

                if (col.Header == null || columnheader.Column.Header == null)
                {
                    // Headerless columns cannot match by text but still count, so the result is a
                    // true grid index; if nothing matches it ends equal to the column count.
                    currentHederindex++;
                }
                else
                {
                    if (columnheader.Column.Header.ToString() == col.Header.ToString())
                        break;
                    currentHederindex++;
                }
            }


            bool bexist = false;


            // Checked state is recomputed from the grid on every open, so it matches the columns
            // actually shown even after a reset.
            for (int i = 0; i < menu.Items.Count; i++)
            {
                MenuItem menuitem = menu.Items[i] as MenuItem;

                if (menuitem != null)
                {
                    bexist = false;

                    foreach (SortableGridViewColumn col in gridview.Columns)
                    {
                        if (col.Header != null && !string.IsNullOrEmpty(col.Header.ToString()) &&
                            menuitem.Header.ToString().Equals(col.Header.ToString()))
                        {
                            bexist = true;
                            break;
                        }
                    }

                    menuitem.IsChecked = bexist;
                }
            }
        }






        /// <summary>
        /// Return, which the preview handler lets through, reaches the view model's play-on-return
        /// command here.
        /// </summary>
        private void ui_listview_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DiscRippingVM vm = this.DataContext as DiscRippingVM;
            if (vm != null)
            {
                vm.KeyReturnCommand.Execute(e);
            }
        }

        /// <summary>
        ///  UP Down Key 적용
        /// </summary>     
        private void ui_listview_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return and Space return without being handled, so they reach the normal key
            // handling; Up and Down are never touched, so ListView navigation keeps working.
            System.Windows.Input.KeyEventArgs args = e;


            if (args != null)
            {
                if (args.Key == System.Windows.Input.Key.Return)
                {
                    return;
                }

                if (args.Key == System.Windows.Input.Key.Space)
                {
                    return;
                }

                // Left and Right are marked handled, so the ListView never receives horizontal
                // arrow keys.
                if (args.Key == System.Windows.Input.Key.Right)
                {
                    args.Handled = true;
                }

                if (args.Key == System.Windows.Input.Key.Left)
                {
                    args.Handled = true;
                }
            }
        }
    }

    /// <summary>
    /// Process-wide holder for the letter of the drive to rip from; any code can read or replace
    /// it, and it stays null until assigned.
    /// </summary>
    public static class RippingDrive
    {
        public static string RippingDriveLetter { get; set; }
    }
}
