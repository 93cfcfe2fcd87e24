/*
 * Shows a device's messages in two interchangeable list views: a detail list (ui_dtgMessage) and a
 * thumbnail list (ui_dtgMessageThumbnail). Both read from the default collection view of the view
 * model's MessageList, which DefaultList returns. The folder radio buttons, the my-folder combo
 * box and the search box only update the filter fields (_folderFilter, _myFolderFilter,
 * _myFolderFilterPath, _searchkey); refreshing DefaultList then makes the collection view run
 * DataFilterFunction again. Header clicks replace the view's sort descriptions and swap arrow
 * templates on both lists. Selection handlers copy each list's selection into the items' IsChecked
 * flags and the count labels. The constructor attaches list handlers, Unloaded detaches them, and
 * Loaded attaches them again when dragDelegate is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.MessageViewer
{
	/// <summary>
	/// MessageWorkspaceView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MessageWorkspaceView : UserControl
	{
		/// <summary>
		/// Holds the drag handler while it is attached to both lists. Unloaded sets it back to
		/// null, and Loaded treats null as "handlers are detached".
		/// </summary>
		DragDeltaEventHandler dragDelegate = null;
		/// <summary>
		/// One storyboard is shared by every content text block. MouseEnter clears and refills its
		/// children, so only one block scrolls at a time.
		/// </summary>
		Storyboard _contentStoryBoard = new Storyboard();
		/// <summary>
		/// Reused animation that moves the hovered text block's first text effect along X.
		/// MouseEnter sets its target, From, To and Duration again on each hover.
		/// </summary>
		readonly DoubleAnimation _titleAnimation = new DoubleAnimation();

		bool _isLoded = false;
		/// <summary>
		/// Folder shown while _myFolderFilter is false. DataFilterFunction compares each item's
		/// Folder against it.
		/// </summary>
		FolderType _folderFilter = FolderType.Inbox;
		bool _myFolderFilter = false;
		/// <summary>
		/// My-folder path to match while _myFolderFilter is true. The Res.CMN_ShowAll value means
		/// any item that has a non-empty MyFolder_Path.
		/// </summary>
		string _myFolderFilterPath = 	Res.CMN_ShowAll;
		/// <summary>
		/// Search text applied on top of the folder filter. Empty means no search restriction.
		/// </summary>
		string _searchkey = "";
		/// <summary>
		/// Set when a sort changes while the thumbnail list is collapsed. OnChangeView then
		/// refreshes that list's items the next time it is shown.
		/// </summary>
		bool IsThumnailViewReload;
		/// <summary>
		/// 메세지 작업공간 뷰에 대한 생성자를 초기화 합니다.
		/// </summary>
		public MessageWorkspaceView()
		{
			InitializeComponent();
			// Loaded attaches the list handlers again after an Unloaded, so moving the control out
			// of the tree and back keeps the handlers working.
			Loaded += MessageWorkspaceView_Loaded;
            Unloaded += MessageWorkspaceView_Unloaded;
			AttachListHandlers();
		}

		/// <summary>
		/// Attaches the handlers that Unloaded removes; Loaded calls it again after an unload.
		/// </summary>
		private void AttachListHandlers()
		{
			DataContextChanged += MessageWorkspaceView_DataContextChanged;

            // 리스트뷰 선택변경시 체크상태와 선택된 아이템을 동기화한다
            ui_dtgMessage.SelectionChanged += ui_dtgMessage_SelectionChanged;
            ui_dtgMessageThumbnail.SelectionChanged += ui_dtgMessageThumbnail_SelectionChanged;
        
            // 리스트뷰 커스터마이징
			dragDelegate = new DragDeltaEventHandler(Thumb_DragDelta);
			// Passing true for handledEventsToo lets the handler receive DragDelta from the header
			// thumbs even after another element has marked the event handled.
			ui_dtgMessage.AddHandler(Thumb.DragDeltaEvent, dragDelegate, true);
            ui_dtgMessageThumbnail.AddHandler(Thumb.DragDeltaEvent, dragDelegate, true);
		}

        /// <summary>
        /// 메세지 작업공간 뷰에 대한 Unloaded 이벤트 핸들러를 실행합니다.
        /// </summary>
        /// <param name="sender">이벤트를 발생 시킨 개체입니다.</param>
        /// <param name="e">이벤트 데이터를 포함하고 있습니다.</param>
        private void MessageWorkspaceView_Unloaded(object sender, RoutedEventArgs e)
        {
            DataContextChanged -= MessageWorkspaceView_DataContextChanged;
     
            //-- 리스트뷰 선택변경시 체크상태와 선택된 아이템을 동기화한다
            ui_dtgMessage.SelectionChanged -= ui_dtgMessage_SelectionChanged;
            ui_dtgMessageThumbnail.SelectionChanged -= ui_dtgMessageThumbnail_SelectionChanged;

            // The Loaded handler attaches these handlers again when the control is loaded once more.

            //-- 리스트뷰 커스터마이징
            ui_dtgMessage.RemoveHandler(Thumb.DragDeltaEvent, dragDelegate);
            ui_dtgMessageThumbnail.RemoveHandler(Thumb.DragDeltaEvent, dragDelegate);
            // Clearing the delegate is the signal MessageWorkspaceView_Loaded checks to decide
            // whether AttachListHandlers must run again.
            dragDelegate = null;
        }

        /// <summary>
        /// 메세지 작업공간 뷰에 대한 Thumb_DragDelta 이벤트 핸들러를 실행합니다.
        /// </summary>
        /// <param name="sender">이벤트를 발생 시킨 개체입니다.</param>
        /// <param name="e">이벤트 데이터를 포함하고 있습니다.</param>
        void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // On every header resize drag, this method forces each column to its allowed width and
            // then refits the remaining space. Only drags whose source is a Thumb inside a
            // GridViewColumnHeader template are handled; other drags return here or at the next
            // check.
            if (!(e.OriginalSource is Thumb))
            {
                return;
            }

            Thumb lColumnHeaderThumb = e.OriginalSource as Thumb;
            if (!(lColumnHeaderThumb.TemplatedParent is GridViewColumnHeader))
            {
                return;
            }

            GridViewColumnHeader lColumnHeader = (GridViewColumnHeader)lColumnHeaderThumb.TemplatedParent;

            // The check-box and icon columns of the detail list and the thumbnail list's check-box
            // column are set back to 30 on each drag, so dragging cannot resize them.
            if (lColumnHeader.Column.Equals(ui_lsvCheckBoxHeader) ||
                lColumnHeader.Column.Equals(ui_lsvMessageIconHeader) || lColumnHeader.Column.Equals(ui_lsvCheckBoxHeader1))
            {
                double lMinWidth = 30;
                if (lColumnHeader.Column.ActualWidth >= lMinWidth ||
                    lColumnHeader.Column.ActualWidth < lMinWidth)
                {
                    lColumnHeader.Column.Width = lMinWidth;
                }
            }
            else if (lColumnHeader.Column.Equals(ui_lsvAttatchFileHeader))
            {
                // When the DataContext is the workspace view model and it reports no MMS support,
                // the attachment column is collapsed to width 0. Otherwise it is held at 32.
                if (this.DataContext is ViewModel.MessageViewerWorkspaceViewModel && !(this.DataContext as ViewModel.MessageViewerWorkspaceViewModel).IsSupportMMS)
                {
                    lColumnHeader.Column.Width = 0;
                }
                else
                {
                    double lMinWidth = 32;
                    if (lColumnHeader.Column.ActualWidth >= lMinWidth ||
                        lColumnHeader.Column.ActualWidth < lMinWidth)
                    {
                        lColumnHeader.Column.Width = lMinWidth;
                    }
                }
            }
            else if (lColumnHeader.Column.Equals(ui_lsvMessageIconHeader1) ||
                     lColumnHeader.Column.Equals(ui_lsvAttatchFileHeader1))
            {
                // The thumbnail list's icon and attachment columns are held at width 0, so they
                // stay hidden.
                double lMinWidth = 0;
                if (lColumnHeader.Column.ActualWidth >= lMinWidth ||
                    lColumnHeader.Column.ActualWidth < lMinWidth)
                {
                    lColumnHeader.Column.Width = lMinWidth;
                }
            }
            else
            {
                // Any other column is capped: if it reaches 250 or more it is set back to 250, and
                // narrower widths are left as dragged.
                double lMinWidth = 250;
                if (lColumnHeader.Column.ActualWidth >= lMinWidth)
                {
                    lColumnHeader.Column.Width = lMinWidth;
                }
            }

        

            // The thumbnail list's last four columns share its width equally after a 30-unit
            // margin. Example: ActualWidth 430 gives (430 - 30) / 4 = 100 for each. Lists with
            // fewer than four columns are left alone.
            if (sender == ui_dtgMessageThumbnail)
            {

                ListView lListView = sender as ListView;
                if (lListView == null)
                {
                    return;
                }
                GridView lListViewGridView = lListView.View as GridView;
                if (lListViewGridView == null || lListViewGridView.Columns == null || lListViewGridView.Columns.Count < 4)
                {
                    return;
                }

                lListViewGridView.Columns[lListViewGridView.Columns.Count - 1].Width = (lListView.ActualWidth - 30) / 4;
                lListViewGridView.Columns[lListViewGridView.Columns.Count - 2].Width = (lListView.ActualWidth - 30) / 4;
                lListViewGridView.Columns[lListViewGridView.Columns.Count - 3].Width = (lListView.ActualWidth - 30) / 4;
                lListViewGridView.Columns[lListViewGridView.Columns.Count - 4].Width = (lListView.ActualWidth - 30) / 4;
            }

            if (sender == ui_dtgMessage)
            {
                ListView lListView = sender as ListView;
                if (lListView == null)
                {
                    return;
                }

                GridView lListViewGridView = lListView.View as GridView;
                if (lListViewGridView == null || lListViewGridView.Columns == null)
                {
                    return;
                }

                // The detail list gives any unused width to its last column, less 10. Example:
                // ActualWidth 800 and columns summing to 700 leave 100, so the last column grows
                // by 90. If the columns already fill or overflow the list, nothing changes.
                double lSumWidth = 0;
                foreach (GridViewColumn lColumn in lListViewGridView.Columns)
                {
                    lSumWidth = lSumWidth + lColumn.ActualWidth;
                }

                double lMaxWidth = lListView.ActualWidth - lSumWidth;
                if (lMaxWidth > 0)
                {
                    lListViewGridView.Columns[lListViewGridView.Columns.Count - 1].Width = lListViewGridView.Columns[lListViewGridView.Columns.Count - 1].ActualWidth + lMaxWidth - 10;
                }
            }
        }

        /// <summary>
        /// 메시지 섬네일 리스트 뷰의 선택 체크상태를 데이터와 동기화합니다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ui_dtgMessageThumbnail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the thumbnail selection into IsChecked. No selection unchecks every item.
            // One selection checks only SelectedItem. Several selections first uncheck all items
            // and then check each selected one, so items that were deselected lose their check
            // mark.
            if (ui_dtgMessageThumbnail.SelectedItems.Count == 0)
            {
                foreach (IMessageInfo lMessageItem in ui_dtgMessageThumbnail.Items)
                {
                    lMessageItem.IsChecked = false;
                }
            }
            else if(ui_dtgMessageThumbnail.SelectedItems.Count == 1)
            {
                foreach (IMessageInfo lMessageItem in ui_dtgMessageThumbnail.Items)
                {
                    if (ui_dtgMessageThumbnail.SelectedItem != lMessageItem)
                    {
                        lMessageItem.IsChecked = false;
                    }
                    else
                    {
                        lMessageItem.IsChecked = true;
                    }
                }
            }
            else if(ui_dtgMessageThumbnail.SelectedItems.Count > 1)
            {
                foreach (IMessageInfo lMessageItem in ui_dtgMessageThumbnail.Items)
                {
                    lMessageItem.IsChecked = false;
                }
                foreach (IMessageInfo lMessageItem in ui_dtgMessageThumbnail.SelectedItems)
                {
                    lMessageItem.IsChecked = true;
                }
            }


            // Recounts the checked items after the sync; this count drives the selected-count
            // label and the header check boxes.
            int lCount = 0;
            foreach (IMessageInfo lMessageItem in ui_dtgMessageThumbnail.Items)
            {
                if (lMessageItem.IsChecked)
                {
                    lCount++;
                }
            }

            // The labels append the number to a resource prefix. Each label is hidden, not
            // collapsed, when its number is 0, so the layout does not shift.
            ui_tbxSelectedCount.Content = Res.MMW_SelectedMessageCount + lCount;
            if (lCount == 0)
            {
                ui_tbxSelectedCount.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_tbxSelectedCount.Visibility = Visibility.Visible;
            }

            ui_tbxTotalCount.Content = Res.MMW_TotalMessageCount + ui_dtgMessageThumbnail.Items.Count;
            if (ui_dtgMessageThumbnail.Items.Count == 0)
            {
                ui_tbxTotalCount.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_tbxTotalCount.Visibility = Visibility.Visible;
            }

            // The header check boxes are looked up by name in the visual tree, so they are only
            // updated once both templates have been generated; if either is missing, neither is
            // updated.
            CheckBox lHeader = VisualTreeSearch.GetDescendantByName(this, "ui_cbxMessagethumbnailHeader") as CheckBox;
            CheckBox lHeaderDetail = VisualTreeSearch.GetDescendantByName(this, "ui_cbxMessageHeader") as CheckBox;
            if (lHeader != null && lHeaderDetail != null)
            {
                if (lCount == ui_dtgMessageThumbnail.Items.Count)
                {
                    lHeader.IsChecked = true;
                    lHeaderDetail.IsChecked = true;
                }
                else
                {
                    lHeader.IsChecked = false;
                    lHeaderDetail.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// 메시지 리스트 뷰의 선택 체크상태를 데이터와 동기화합니다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ui_dtgMessage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same IsChecked synchronisation as the thumbnail handler, but driven by the detail
            // list's selection and items.
            if (ui_dtgMessage.SelectedItems.Count == 0)
            {
                foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
                {
                    lMessageItem.IsChecked = false;
                }
            }
            else if (ui_dtgMessage.SelectedItems.Count == 1)
            {
                foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
                {
                    if (ui_dtgMessage.SelectedItem != lMessageItem)
                    {
                        lMessageItem.IsChecked = false;
                    }
                    else
                    {
                        lMessageItem.IsChecked = true;
                    }
                }
            }
            else if (ui_dtgMessage.SelectedItems.Count > 1)
            {
                foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
                {
                    lMessageItem.IsChecked = false;
                }
                foreach (IMessageInfo lMessageItem in ui_dtgMessage.SelectedItems)
                {
                    lMessageItem.IsChecked = true;
                }
            }


            int lCount = 0;
            foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
            {
                if (lMessageItem.IsChecked)
                {
                    lCount++;
                }
            }
            ui_tbxSelectedCount.Content = Res.MMW_SelectedMessageCount + lCount;
            if (lCount == 0)
            {
                ui_tbxSelectedCount.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_tbxSelectedCount.Visibility = Visibility.Visible;
            }

            ui_tbxTotalCount.Content = Res.MMW_TotalMessageCount + ui_dtgMessage.Items.Count;
            if (ui_dtgMessage.Items.Count == 0)
            {
                ui_tbxTotalCount.Visibility = Visibility.Hidden;
            }
            else
            {
                ui_tbxTotalCount.Visibility = Visibility.Visible;
            }

            CheckBox lHeader = VisualTreeSearch.GetDescendantByName(this, "ui_cbxMessagethumbnailHeader") as CheckBox;
            CheckBox lHeaderDetail = VisualTreeSearch.GetDescendantByName(this, "ui_cbxMessageHeader") as CheckBox;
            if (lHeader != null && lHeaderDetail != null)
            {
                if (lCount == ui_dtgMessageThumbnail.Items.Count)
                {
                    lHeader.IsChecked = true;
                    lHeaderDetail.IsChecked = true;
                }
                else
                {
                    lHeader.IsChecked = false;
                    lHeaderDetail.IsChecked = false;
                }
            }
        }

		void MessageWorkspaceView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
            // Runs only for a MessageViewerWorkspaceViewModel. It resets the view to the inbox and
            // the thumbnail view type, installs the filter and default sort, and refreshes the
            // count labels.
            if (DataContext != null && DataContext is ViewModel.MessageViewerWorkspaceViewModel)
            {
                //-- 시작은 받은 메시지함으로
                ui_rdbFolderInBox.IsChecked = true;
                //-- View타입은 리스트형으로
                ui_rdbViewThumbnail.IsChecked = true;

                // The filter is installed only when the collection view has none, so a filter set
                // earlier by folder or search handlers is kept.
                if (DefaultList.Filter == null)
                {
                    _folderFilter = FolderType.Inbox;
                    DefaultList.Filter = DataFilterFunction;

                    DefaultList.Refresh();
                }
                // The default order is ascending CreateDate, replacing any sort left from earlier
                // header clicks.
                DefaultList.SortDescriptions.Clear();
                DefaultList.SortDescriptions.Add(new SortDescription("CreateDate",ListSortDirection.Ascending));
                
                // Every sortable header in the detail list goes back to the transparent template.
                // The check-box, icon and attachment columns keep their own headers.
                foreach (GridViewColumn item in (ui_dtgMessage.View as GridView).Columns)
                {
                    if (!item.Equals(ui_lsvCheckBoxHeader) && !item.Equals(ui_lsvMessageIconHeader) && !item.Equals(ui_lsvAttatchFileHeader))
                    {
                        item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateTransparent") as DataTemplate;
                    }
                }

                // Same reset for the thumbnail list. After this loop, column 6 of both lists gets
                // the down-arrow template. OnTableViewHeaderMouseUp maps index 6 to CreateDate and
                // uses the down arrow for ascending sorts, so the arrow matches the sort added
                // above. Both grids must have at least seven columns.
                foreach (GridViewColumn item in (ui_dtgMessageThumbnail.View as GridView).Columns)
                {
                    if (!item.Equals(ui_lsvCheckBoxHeader1) && !item.Equals(ui_lsvMessageIconHeader1) && !item.Equals(ui_lsvAttatchFileHeader1))
                    {
                        item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateTransparent") as DataTemplate;
                    }
                }
                //--역순으로 정렬시킨다
                (ui_dtgMessage.View as GridView).Columns[6].HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateArrowDown") as DataTemplate;
                //--역순으로 정렬시킨다
                (ui_dtgMessageThumbnail.View as GridView).Columns[6].HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateArrowDown") as DataTemplate;

                // Counts items that are already checked, so the selected-count label matches what
                // the new view model carries.
                int lCount = 0;
                foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
                {
                    if (lMessageItem.IsChecked)
                    {
                        lCount++;
                    }
                }

                //popup창에서 다시 이 페이지로 돌아왔을대 아이템의 선택을 설정해주기 위해서 초기화한다
                ui_dtgMessage.SelectedIndex = -1;
                
                // The total is the detail list's item count, which follows whatever filter is
                // currently applied.
                ui_tbxTotalCount.Content = Res.MMW_TotalMessageCount + ui_dtgMessage.Items.Count;
                ui_tbxSelectedCount.Content = Res.MMW_SelectedMessageCount + lCount;
                if (ui_dtgMessage.Items.Count == 0)
                {
                    ui_tbxTotalCount.Visibility = Visibility.Hidden;
                }
                else
                {
                    ui_tbxTotalCount.Visibility = Visibility.Visible;
                }
                if (lCount == 0)
                {
                    ui_tbxSelectedCount.Visibility = Visibility.Hidden;
                }
                else
                {
                    ui_tbxSelectedCount.Visibility = Visibility.Visible;
                }
            }
		}

		void MessageWorkspaceView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A "State" change resets to the inbox and thumbnail view, installs the filter if none
			// is set, clears the detail selection and refreshes the count labels. Unlike the
			// DataContext handler, it leaves the sort and header templates as they are.
			if (e.PropertyName == "State")
			{
                //-- 시작은 받은 메시지함으로
                ui_rdbFolderInBox.IsChecked = true;
                //-- View타입은 리스트형으로
                ui_rdbViewThumbnail.IsChecked = true;

				if (DefaultList.Filter == null)
				{
					_folderFilter = FolderType.Inbox;
					DefaultList.Filter = DataFilterFunction;

					DefaultList.Refresh();
				}

                int lCount = 0;
                foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
                {
                    if (lMessageItem.IsChecked)
                    {
                        lCount++;
                    }
                }

                //popup창에서 다시 이 페이지로 돌아왔을대 아이템의 선택을 설정해주기 위해서 초기화한다
                ui_dtgMessage.SelectedIndex = -1;

				ui_tbxTotalCount.Content = Res.MMW_TotalMessageCount + ui_dtgMessage.Items.Count;
				ui_tbxSelectedCount.Content = Res.MMW_SelectedMessageCount + lCount;
				if (ui_dtgMessage.Items.Count == 0)
				{
					ui_tbxTotalCount.Visibility = Visibility.Hidden;
				}
				else
				{
					ui_tbxTotalCount.Visibility = Visibility.Visible;
				}
                if (lCount == 0)
				{
					ui_tbxSelectedCount.Visibility = Visibility.Hidden;
				}
				else
				{
					ui_tbxSelectedCount.Visibility = Visibility.Visible;
				}
			}
		}

		void MessageWorkspaceView_Loaded(object sender, RoutedEventArgs e)
		{
            // A null delegate means Unloaded detached the handlers, so they are attached again. On
            // the first load the constructor has already attached them and this is skipped.
            if (dragDelegate == null)
                AttachListHandlers();
            if (!_isLoded)
		    {
                _isLoded = true;
		    }
		}

        /// <summary>
        /// Returns null unless DataContext is a MessageViewerWorkspaceViewModel, so the handlers
        /// that filter or sort through it rely on that view model being set.
        /// </summary>
        private System.ComponentModel.ICollectionView DefaultList
		{
			get
			{
                if (!(this.DataContext is ViewModel.MessageViewerWorkspaceViewModel))
				{
					return null;
				}
                return CollectionViewSource.GetDefaultView((this.DataContext as ViewModel.MessageViewerWorkspaceViewModel).MessageList);
			}
		}

		private void ui_tbkContent_MouseEnter(object sender, MouseEventArgs e)
		{
			// Removes the previous block's animation from the shared storyboard before it is
			// reused for this block.
			_contentStoryBoard.Children.Clear();

			TextBlock lTextBlock = sender as TextBlock;
			Grid lGrid = VisualTreeSearch.FindParentControlOfType(lTextBlock, typeof(Grid)) as Grid;

			if (lTextBlock == null)
			{
				return;
			}
			// Turns off ellipsis trimming so the whole text is rendered and can scroll into view;
			// MouseLeave restores the ellipsis.
			lTextBlock.TextTrimming = TextTrimming.None;
			_contentStoryBoard.RepeatBehavior = RepeatBehavior.Forever;
			_contentStoryBoard.AutoReverse = true;

			lTextBlock.TextEffects = new TextEffectCollection();
			TextEffect lEffect = new TextEffect();
			// PositionCount int.MaxValue makes the single effect cover every character, so moving
			// the transform moves the whole text.
			lEffect.PositionCount = int.MaxValue;
			lEffect.Transform = new TranslateTransform();
			lTextBlock.TextEffects.Add(lEffect);

			// The animation targets the block by Name, resolved in the Grid's name scope when the
			// storyboard begins. The block therefore needs a Name that the Grid can resolve.
			Storyboard.SetTargetName(_titleAnimation, lTextBlock.Name);
			PropertyPath lPropertyPath = new PropertyPath("TextEffects[0].Transform.X");
			Storyboard.SetTargetProperty(_titleAnimation, lPropertyPath);

			// Scrolls only when the measured text is wider than the block. Example: text 300 wide
			// in a 200-wide block gives To = -100 and a duration of 100 × 25 = 2500 ms.
			// AutoReverse and Forever make it slide back and forth until the mouse leaves.
			if (GetTextBlockLenght(lTextBlock) > lTextBlock.ActualWidth)
			{
				_titleAnimation.To = (lTextBlock.ActualWidth - GetTextBlockLenght(lTextBlock));
				_titleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds((GetTextBlockLenght(lTextBlock) - lTextBlock.ActualWidth) * 25));
				_titleAnimation.From = 0;
				_contentStoryBoard.Children.Add(_titleAnimation);
				// Begins on the parent Grid with isControllable true, which lets MouseLeave stop
				// it later by passing the same Grid.
				_contentStoryBoard.Begin(lGrid, true);
			}
		}

		private void ui_tbkContent_MouseLeave(object sender, MouseEventArgs e)
		{
			TextBlock lTextBlock = sender as TextBlock;
			if (lTextBlock == null)
			{
				return;
			}

			// The ellipsis is restored even when no parent Grid is found and the storyboard cannot
			// be stopped.
			lTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;

			Grid lGrid = VisualTreeSearch.FindParentControlOfType(lTextBlock, typeof(Grid)) as Grid;

			if (lGrid == null)
			{
				return;
			}
			_contentStoryBoard.Stop(lGrid);
		}


		/// <summary>
		/// Measures the block's text on a single line with its own font family, style, weight,
		/// stretch and size. The brush does not affect the width that is returned.
		/// </summary>
		private double GetTextBlockLenght(TextBlock tbl)
		{
			double fontsize = tbl.FontSize;
			FontFamily ff = tbl.FontFamily;
			FontStyle fs = tbl.FontStyle;
			FontWeight fw = tbl.FontWeight;
			FontStretch fst = tbl.FontStretch;

			Typeface tf = new Typeface(ff, fs, fw, fst);
			FormattedText ft = new FormattedText(tbl.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tf, fontsize, Brushes.Gray);

			return ft.Width;
		}

		/// <summary>
		/// RadioButton 중 하나가 체크되었을 때 호출됩니다
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnChangeView(object sender, RoutedEventArgs e)
		{
			if (!(sender is RadioButton))
			{
				return;
			}
			// The radio button Tag "List" shows the detail list and "Thumbnail" shows the
			// thumbnail list. Any other tag changes nothing.
			if (Equals((sender as RadioButton).Tag, "List"))
			{
				ui_dtgMessage.Visibility = Visibility.Visible;
				ui_dtgMessageThumbnail.Visibility = Visibility.Collapsed;
			}
			else if (Equals((sender as RadioButton).Tag, "Thumbnail"))
			{
				ui_dtgMessage.Visibility = Visibility.Collapsed;
				ui_dtgMessageThumbnail.Visibility = Visibility.Visible;
				// Refreshes the thumbnail items only when a sort was applied while this list was
				// hidden, then clears the flag.
				if (IsThumnailViewReload)
				{
					ui_dtgMessageThumbnail.Items.Refresh();
					IsThumnailViewReload = false;
				}
			}
		}
	
		#region Thumbnail View CommandAction
		/// <summary>
		/// 썸네일 뷰에서 메시지의 버튼 중 하나가 클릭 되었을 때 동작
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnThumbnailButtonClicked(Object sender, BottomBarButtonClick e)
		{
			MessageThumnailViewItem lMtvi = sender as MessageThumnailViewItem;
            if (lMtvi != null)
            {
                switch (e)
                {
                    case BottomBarButtonClick.DeleteBtn:
                        break;
                    case BottomBarButtonClick.SaveLockBtn:
                        break;
                    case BottomBarButtonClick.ForwordBtn:
                        break;
                }
            }
		}
	
		
		#endregion

		/// <summary>
		/// 왼쪽 폴더 버튼을 클릭 했을 경우
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RdbFolder_Checked(object sender, RoutedEventArgs e)
		{
			if (sender is RadioButton)
			{
				RadioButton lRadioButton = sender as RadioButton;
				if (lRadioButton != null)
				{
					// The Tag is cast to string, so each folder radio button needs a string or
					// null Tag. A tag that matches no case still reapplies the filter with the
					// previous folder settings.
					string content = (string)lRadioButton.Tag;

					// Clears the selection and scrolls both lists back to the top before the
					// folder changes, so no selection or offset from the old folder remains.
					ui_dtgMessage.UnselectAll();
					ScrollViewer lScroller = VisualTreeSearch.GetDescendantByType(ui_dtgMessage, typeof(ScrollViewer)) as ScrollViewer;
					if (lScroller != null)
					{
						lScroller.ScrollToVerticalOffset(0);
						lScroller.ScrollToHorizontalOffset(0);
					}

					ui_dtgMessageThumbnail.UnselectAll();
					ScrollViewer lScroller1 = VisualTreeSearch.GetDescendantByType(ui_dtgMessageThumbnail, typeof(ScrollViewer)) as ScrollViewer;
					if (lScroller1 != null)
					{
						lScroller1.ScrollToVerticalOffset(0);
						lScroller1.ScrollToHorizontalOffset(0);
					}
					switch (content)
					{
						case "FolderInbox" :
							_folderFilter = FolderType.Inbox;
							_myFolderFilter = false;
							break;
						case "FolderSent" :
							_folderFilter = FolderType.Sent;
							_myFolderFilter = false;
							break;
						case "FolderDraft" :
							_folderFilter = FolderType.Draft;
							_myFolderFilter = false;
							break;
						case "FolderReserved" :
							_folderFilter = FolderType.Reserved;
							_myFolderFilter = false;
							break;
						// Selects the first my-folder entry when none is selected. That selection
						// arrives with no removed items, so MyFolder_SelectionChanged leaves
						// _myFolderFilterPath as it was.
						case "MyFolder" :
							if (ui_cbxMyFolder.SelectedIndex == -1 && ui_cbxMyFolder.Items.Count > 0)
							{
								ui_cbxMyFolder.SelectedIndex = 0;
							}
							_myFolderFilter = true;
							break;
					}
                    // Setting the filter and calling Refresh makes the collection view evaluate
                    // DataFilterFunction again with the updated folder fields.
                    DefaultList.Filter = DataFilterFunction;
					DefaultList.Refresh();

				    // The selected-count label is shown whenever the filtered view has items, even
				    // though the selection was just cleared.
				    if (DefaultList.IsEmpty)
				    {
				        ui_tbxSelectedCount.Visibility = Visibility.Hidden;
				    }
				    else
				    {
                        ui_tbxSelectedCount.Visibility = Visibility.Visible;
				    }

				    // Recomputes the total from the detail list after the refresh, so it counts
				    // only messages in the chosen folder.
				    ui_tbxTotalCount.Content = Res.MMW_TotalMessageCount + ui_dtgMessage.Items.Count;
				}
			}
		}
		
		/// <summary>
		/// 선택한 폴더에 포함된 메시지만 모아 보여주는 필터 메서드를 실행합니다.
		/// </summary>
		/// <param name="obj">IMessageInfo 인터페이스 개체를 넘겨 받습니다.</param>
		/// <returns></returns>
		private bool DataFilterFunction(object obj)
		{
            // Keeps an item when it belongs to the current folder and, if a search key is set,
            // when the key occurs in it. Every comparison here is a case-insensitive substring
            // match.
            IMessageInfo item = obj as IMessageInfo;
			bool isFoundItem = true;

			// Outside my-folder mode, an item must match _folderFilter and have no MyFolder_Path.
			// Messages filed into a personal folder therefore do not appear in the standard
			// folders.
			if (!_myFolderFilter)
			{
                if (item.Folder == _folderFilter && String.IsNullOrEmpty(item.MyFolder_Path))
				{
					isFoundItem = true;
				}
				else
				{
					isFoundItem = false;
				}
			}
			else
			{
				// In my-folder mode with the "show all" entry, any item with a non-empty
				// MyFolder_Path passes; otherwise the path must equal _myFolderFilterPath exactly.
				if (_myFolderFilterPath == Res.CMN_ShowAll)
				{
                    if (!String.IsNullOrEmpty(item.MyFolder_Path))
					{
						isFoundItem = true;
					}
					else
					{
						isFoundItem = false;
					}
				}
				else
				{
                    if (item.MyFolder_Path == _myFolderFilterPath)
					{
						isFoundItem = true;
					}
					else
					{
						isFoundItem = false;
					}
				}
			}
			if (isFoundItem)
			{
				// Search fields are checked in this order: title, display name, each page's text,
				// and then the sender for inbox items or each receiver for other folders. The
				// first hit returns true, and no hit returns false.
				if (!String.IsNullOrEmpty(_searchkey))
				{
					if (item.Content.Title.ToLower().Contains(_searchkey.ToLower()))
					{
						return true;
					}
					if (item.DisplayName.ToLower().Contains(_searchkey.ToLower()))
					{
						return true;
					}

					isFoundItem = false;
					foreach (MessagePage lMessagePage in item.Content.PageList)
					{
						if (lMessagePage.TextContent.ToLower().Contains(_searchkey.ToLower()))
							return true;
						else
							isFoundItem = false;
					}

					// Inbox items are matched by who sent them; sent, draft and reserved items are
					// matched by their receivers.
					if (item.Folder == FolderType.Inbox)
					{
						if (item.Sender.ToLower().Contains(_searchkey.ToLower()))
							return true;
						else
							isFoundItem = false;
					}
					else
					{
						foreach (string lNumber in item.Receivers)
						{
							if (lNumber.ToLower().Contains(_searchkey.ToLower()))
								return true;
							else
								isFoundItem = false;
						}
					}
				}

				return isFoundItem;
			}
			return false;
		}
		
		/// <summary>
		/// 마이폴더 중 한가지를 클릭했을 때
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MyFolder_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!(e.OriginalSource is ComboBox))
				return;

            // A path is taken only when one folder replaces another, that is, when both added and
            // removed items are present. The first selection from an empty combo box does not
            // change the path.
            if (e.AddedItems.Count != 0 && e.AddedItems[0] is ViewModel.MyFolderDisplayData &&
				e.RemovedItems.Count != 0)
			{
                _myFolderFilterPath = (e.AddedItems[0] as ViewModel.MyFolderDisplayData).FolderPath;
				// Setting IsChecked to false and then true raises Checked again even if the button
				// was already checked, so RdbFolder_Checked re-runs and applies the new path.
				ui_rdbFolderMyFolder.IsChecked = false;
				ui_rdbFolderMyFolder.IsChecked = true;
			}
		}
		
		/// <summary>
		/// 검색필터링
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TbxSearchBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The clear button is visible only while the box contains text.
			string searchWord = (e.Source as TextBox).Text;
			if (searchWord.Length > 0)
			{
				ui_btnClear.Visibility = Visibility.Visible;
			}
			else
			{
				ui_btnClear.Visibility = Visibility.Hidden;
			}
			// Each keystroke stores the text and refreshes the view, so results narrow while
			// typing.
			_searchkey = ui_tbxSearchBox.Text;
		    DefaultList.Filter = DataFilterFunction;
            DefaultList.Refresh();
		}
		private void OnTbxSearchBoxGotFocus(Object sender, RoutedEventArgs e)
		{
		}

		private void OnTbxSearchBoxLostFocus(Object sender, RoutedEventArgs e)
		{
			string lQuery = (e.Source as TextBox).Text;
		}

		private void OnBtnClearKewordClick(Object sender, RoutedEventArgs e)
		{
			// Clearing the text raises TextChanged, which resets _searchkey and refreshes the
			// list.
			ui_tbxSearchBox.Text = "";
			(sender as Button).Visibility = Visibility.Hidden;
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is CheckBox))
				return;
			// This count is taken before the clicked box changes the selection, so it reflects the
			// IsChecked state at the moment of the click.
			int lCount = 0;
			foreach (IMessageInfo lMessageItem in ui_dtgMessage.Items)
			{
				if (lMessageItem.IsChecked)
				{
					lCount++;
				}
			}

            IMessageInfo lInfo = (sender as CheckBox).DataContext as IMessageInfo;
			if (lInfo == null)
			{
				return;
			}
			// When exactly one item is checked and it is the one just checked, it becomes the
			// SelectedItem so the detail list follows the check box.
			if (lCount == 1)
			{
				if ((bool)(sender as CheckBox).IsChecked  && ui_dtgMessage.SelectedItem != lInfo)
				{
					ui_dtgMessage.SelectedItem = lInfo;
				}
			}

			// The row container exists only for generated rows; otherwise the method stops before
			// updating the selection or the label. Changing IsSelected raises SelectionChanged,
			// which re-syncs IsChecked for the whole list.
			ListViewItem lListViewItem = ui_dtgMessage.ItemContainerGenerator.ContainerFromItem(lInfo) as ListViewItem;
			if (lListViewItem == null)
			{
				return;
			}

			if ((bool)(sender as CheckBox).IsChecked)
			{
				lListViewItem.IsSelected = true;
			}
			else
			{
				lListViewItem.IsSelected = false;
			}


			// The label shows the count taken before this click was applied to the selection.
			ui_tbxSelectedCount.Content = Res.MMW_SelectedMessageCount + lCount;
			if (lCount == 0)
			{
				ui_tbxSelectedCount.Visibility = Visibility.Hidden;
			}
			else
			{
				ui_tbxSelectedCount.Visibility = Visibility.Visible;
			}
		}
		
		private void OnTableViewHeaderMouseUp(Object sender, RoutedEventArgs e)
		{
            // Ignores the event while the left button is still down, so the end of a column-resize
            // drag does not start a sort.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
			{
				return;
			}
			GridViewColumnHeader lHeader = e.OriginalSource as GridViewColumnHeader;
			// The padding header that fills the space after the last column is not sortable.
			if (lHeader == null || lHeader.Role == GridViewColumnHeaderRole.Padding)
			{
				return;
			}

			string lFiledName = String.Empty;

            // Sorting is tied to column positions: 3 sorts by DisplayName, 4 by DisplayContact and
            // 6 by CreateDate. Other columns return without sorting.
            int lGridViewIndex = ((sender as ListView).View as GridView).Columns.IndexOf(lHeader.Column);
			switch (lGridViewIndex)
			{
				case 3 :
					lFiledName = "DisplayName";
					break;
				case 4 :
					lFiledName = "DisplayContact";
					break;

				case 6:
					lFiledName = "CreateDate";
					break;
			}
			if (String.IsNullOrEmpty(lFiledName))
			{
				return;
			}
			// The direction toggles only when the current primary sort is ascending on the same
			// field. Example: ascending CreateDate and a click on CreateDate gives descending. A
			// click on DisplayName, or any current descending sort, gives ascending.
			bool lIsAscending = true;
			if (DefaultList.SortDescriptions.Count > 0)
			{
				SortDescription lTmp = DefaultList.SortDescriptions[0];
				if (lTmp.Direction == ListSortDirection.Ascending)
				{
                    if (DefaultList.SortDescriptions[0].PropertyName == lFiledName)
					{
						lIsAscending = false;
					}
					else
					{
						lIsAscending = true;   
					}
				}
			}

			// All sortable headers in both lists go back to transparent before the new arrow is
			// set, so only the sorted column shows an arrow.
			foreach (GridViewColumn item in (ui_dtgMessage.View as GridView).Columns)
			{
				if (!item.Equals(ui_lsvCheckBoxHeader) && !item.Equals(ui_lsvMessageIconHeader) && !item.Equals(ui_lsvAttatchFileHeader))
				{ 
					item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateTransparent") as DataTemplate;
				}
			}
			foreach (GridViewColumn item in (ui_dtgMessageThumbnail.View as GridView).Columns)
			{
				if (!item.Equals(ui_lsvCheckBoxHeader1) && !item.Equals(ui_lsvMessageIconHeader1) && !item.Equals(ui_lsvAttatchFileHeader1))
				{
					item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateTransparent") as DataTemplate;
				}
			}
			// Replacing all sort descriptions leaves a single sort key.
			DefaultList.SortDescriptions.Clear();
			if (lIsAscending)
			{
				DefaultList.SortDescriptions.Add(new SortDescription(lFiledName,ListSortDirection.Ascending));
				foreach (GridViewColumn item in (ui_dtgMessage.View as GridView).Columns)
				{
					// Columns are matched by their Header object, which marks the same column in
					// both lists when they share header objects. Ascending shows the down arrow
					// and descending the up arrow.
					if (item.Header == lHeader.Column.Header)
					{
						item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateArrowDown") as DataTemplate;	
					}
				}
				foreach (GridViewColumn item in (ui_dtgMessageThumbnail.View as GridView).Columns)
				{
					if (item.Header == lHeader.Column.Header)
					{
						item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateArrowDown") as DataTemplate;
					}
				}
			}
			else
			{
				DefaultList.SortDescriptions.Add(new SortDescription(lFiledName,ListSortDirection.Descending));
				foreach (GridViewColumn item in (ui_dtgMessage.View as GridView).Columns)
				{
					if (item.Header == lHeader.Column.Header)
					{
						item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateArrowUp") as DataTemplate;
					}
				}
				foreach (GridViewColumn item in (ui_dtgMessageThumbnail.View as GridView).Columns)
				{
					if (item.Header == lHeader.Column.Header)
					{
						item.HeaderTemplate = ui_dtgMessage.FindResource("HeaderTemplateArrowUp") as DataTemplate;
					}
				}
			}

			// A hidden thumbnail list is marked for a refresh, which OnChangeView performs when
			// that list is shown.
			if (ui_dtgMessageThumbnail.Visibility == Visibility.Collapsed)
			{
				IsThumnailViewReload = true;
			}
		}

		private void HeaderCheckBox_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is CheckBox))
				return;

			// Finds the list that owns the header check box, so the same handler serves both
			// lists.
			ListView lView = VisualTreeSearch.FindParentControlOfType(sender, typeof(ListView)) as ListView;
			if (lView == null)
			{
				return;
			}
			if ((sender as CheckBox).IsChecked.Value)
			{
				if (lView == ui_dtgMessage)
				{
					// SelectAll raises SelectionChanged, which checks the items. For a list with a
					// single item, IsChecked is also set directly.
					ui_dtgMessage.SelectAll();
					if (ui_dtgMessage.Items.Count == 1 && ui_dtgMessage.Items[0] is IMessageInfo)
					{
                        (ui_dtgMessage.Items[0] as IMessageInfo).IsChecked = true;
					}
				}
				else if (lView == ui_dtgMessageThumbnail)
				{
                    ui_dtgMessageThumbnail.SelectAll();
                    if (ui_dtgMessageThumbnail.Items.Count == 1 && ui_dtgMessageThumbnail.Items[0] is IMessageInfo)
                    {
                        (ui_dtgMessageThumbnail.Items[0] as IMessageInfo).IsChecked = true;
                    }
				}
			}
			else
			{
				if (lView == ui_dtgMessage)
				{
					// Clearing the selection raises SelectionChanged with no selected items, which
					// unchecks every item.
					ui_dtgMessage.UnselectAll();
				}
				else if (lView == ui_dtgMessageThumbnail)
				{
					ui_dtgMessageThumbnail.UnselectAll();
				}
			}
		}
		
		private void ui_dtgMessage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only the left button handles double clicks.
			if (e.ChangedButton != MouseButton.Left)
			{
				return;
			}
			//컬럼의 경계선을 더블클릭했을 때 컬럼의 폭을 컨텐츠의 폭으로 동적으로 할당한다.
			GridViewColumnHeader lHeader = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
			if (lHeader != null && lHeader.Column != null)
			{
				// Width NaN makes the GridViewColumn size itself to its content, so
				// double-clicking a header edge fits that column.
				lHeader.Column.Width = double.NaN;
			}

			//팝업창에 메시지 열기
			ListViewItem lItem = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;
			if (lItem == null)
			{
				return;
			}
            
            IMessageInfo lInfo = lItem.DataContext as IMessageInfo;
			if (lInfo == null)
			{
				return;
			}

            // The double-clicked row opens as a 160 × 200 preview popup that shows the message in
            // a thumbnail item bound to the same data.
            MessageBoxFrame lSubFrame = new MessageBoxFrame(new MessageThumnailViewItem() {DataContext = lItem.DataContext, MessageItem = lInfo.Content, Connection = lInfo.DeviceConnection, AlonePopupFlag = true},
				Res.MSW_MessagePreview, 12);
			lSubFrame.Width = 160;
			lSubFrame.Height = 200;
			WidgetEventAgent.PopupSubFrame(this, lSubFrame, true);
		}
        
		private void ui_btnFileList_Click(object sender, RoutedEventArgs e)
		{
			ListViewItem lItem = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(ListViewItem)) as ListViewItem;
			if (lItem == null)
			{
				return;
			}
            IMessageInfo lInfo = lItem.DataContext as IMessageInfo;
			if (lInfo == null)
			{
				return;
			}
			if (lInfo.Content != null)
			{
				// The popup list combines the message's attached file names with the image, sound
				// and video paths of each page that has one.
				ObservableCollection<string> lAttachedObservableList = new ObservableCollection<string>();
				foreach (string lFileName in lInfo.Content.AttachedFileList)
				{
					lAttachedObservableList.Add(lFileName);
				}
				foreach (MessagePage item in lInfo.Content.PageList)
				{
					if (item.HasImage)
						lAttachedObservableList.Add(item.ImageContentPath);
					if (item.HasSound)
						lAttachedObservableList.Add(item.SoundContentPath);
					if (item.HasVideo)
						lAttachedObservableList.Add(item.VideoContentPath);
				}
				// The popup opens only when there is at least one file or media path.
				if (lAttachedObservableList.Count > 0)
				{
					MessageAttachedListPopup.PopupMessageAttachedListPopup(this, lAttachedObservableList);
				}
			}
		}

		/// <summary>
		/// 보안설정 버튼(디바이스의 암호 해제 버튼)을 클릭했을 때 동작합니다
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToggleButton_Click(object sender, RoutedEventArgs e)
		{
			// Works only when the DataContext is a PimsWorkspaceViewModel that has a current
			// service. Every password change is mirrored into CurrentService.InputPassword and
			// sets IsDataChanged.
			PimsWorkspaceViewModel lDataContext = DataContext as PimsWorkspaceViewModel;
			Button lToggleButton = sender as Button;
			if (lDataContext == null || lToggleButton == null)
			{
				return;
			}
			if (lDataContext.CurrentService == null)
			{
				return;
			}

			// Without a password, the user is asked for a new one; an empty or cancelled entry
			// changes nothing.
			if (String.IsNullOrEmpty(lDataContext.Password))
			{
				string lTempPassword = PasswordApplyPopup.PasswordApplyPopupWindow(this);
				if (String.IsNullOrEmpty(lTempPassword))
				{
					return;
				}
				lDataContext.Password = lTempPassword;
				lDataContext.CurrentService.InputPassword = lDataContext.Password;
				lDataContext.IsDataChanged = true;
			}
			else
			{
				// With a password, the change popup returns one of three results: Cancel leaves
				// everything as it is, ChangePassword asks for a new password, and ReleasePassword
				// clears it.
				PasswordChangePopup.PasswordChangeType lReturn = PasswordChangePopup.PasswordChangePopupWindow(this, lDataContext.Password);

				if (lReturn == PasswordChangePopup.PasswordChangeType.Cancel)
				{
					return;
				}

				if (lReturn == PasswordChangePopup.PasswordChangeType.ChangePassword)
				{
					string lNewPassword = "";
					if (lDataContext.CurrentService != null)
					{
						lNewPassword = PasswordApplyPopup.PasswordApplyPopupWindow(this, lDataContext.CurrentService.DisplayName);
					}
					else
					{
						lNewPassword = PasswordApplyPopup.PasswordApplyPopupWindow(this);
					}

					if (!String.IsNullOrEmpty(lNewPassword))
					{
						lDataContext.Password = lNewPassword;
						lDataContext.CurrentService.InputPassword = lDataContext.Password;
						lDataContext.IsDataChanged = true;
					}

				}
				else if (lReturn == PasswordChangePopup.PasswordChangeType.ReleasePassword)
				{
					// Releasing sets the password to an empty string, clears IsLocked and shows an
					// information message naming the service.
					lDataContext.Password = "";
					lDataContext.CurrentService.InputPassword = lDataContext.Password;
					lDataContext.IsDataChanged = true;
					lDataContext.IsLocked = false;
					WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information,
												string.Format(Res.PHB_ReleasePassword, lDataContext.CurrentService.DisplayName),
												Res.PHB_ReleasePasswordTitle, MessageBoxOption.Close);
				}
			}
		}

		/// <summary>
		/// 컨텍스트 메뉴가 열리기 전에 메뉴 항목을 구성합니다.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ui_dtgMessage_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
            //--붙잡을수 없으면 예외가 날수 있다.
            try
            {
            
            // Right-clicks on a scroll bar mark the event handled, which keeps the context menu
            // from opening there. Any exception from the lookup is swallowed, so the menu is still
            // built below.
            ScrollBar lScrollBar = VisualTreeSearch.FindByParentType(e.OriginalSource as DependencyObject, typeof(ScrollBar)) as ScrollBar;
            if (lScrollBar != null)
            {
                e.Handled = true;
            }
    
            }
            catch (Exception)
            {
            }

			// The menu is rebuilt from scratch on each opening, and only for a ListView with a
			// context menu and the workspace view model.
			if (!(sender is ListView))
			{
				return;
			}
			if (!(DataContext is ViewModel.MessageViewerWorkspaceViewModel))
			{
				return;
			}
			ListView lListView = sender as ListView;
			ViewModel.MessageViewerWorkspaceViewModel lModel = DataContext as ViewModel.MessageViewerWorkspaceViewModel;

			if (lListView.ContextMenu == null)
			{
				return;
			}

			//--  기존 아이템 삭제
			lListView.ContextMenu.Items.Clear();
			//-- 리스트 헤더에서 마우스 오른쪽 버튼 클릭시
			if (sender == ui_dtgMessage && VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(GridViewColumnHeader)) != null)
			{
				// A right-click on a detail-list header gets a single "fit width" item whose Tag
				// is the column; item_Click reads that column.
				GridViewColumnHeader lHeader = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(GridViewColumnHeader)) as GridViewColumnHeader;

				MenuItem lMenuFitWidth = new MenuItem();
				lMenuFitWidth.Header = Res.MMW_FitColumnWidth;
				lMenuFitWidth.Click += new RoutedEventHandler(item_Click);
				lMenuFitWidth.Tag = lHeader.Column;
				lListView.ContextMenu.Items.Add(lMenuFitWidth);
				return;
			}

			// The row under the mouse is remembered so that the delete option can check it.
			ListViewItem lSelectedItem = VisualTreeSearch.FindParentControlOfType(Mouse.DirectlyOver, typeof(ListViewItem)) as ListViewItem;
			MenuItem lMenuSelectAll = new MenuItem();
			lMenuSelectAll.Header = Res.SET_SelectAll;
			lMenuSelectAll.InputGestureText = "Ctrl+A";
			lMenuSelectAll.Click += new RoutedEventHandler(menuItem_Click);
			lMenuSelectAll.Tag = lListView;
			// "Select all" is disabled when every item is already selected. "Deselect all" and
			// "Print" are disabled when nothing is selected.
			lMenuSelectAll.IsEnabled = ((lListView.Items.Count == lListView.SelectedItems.Count) ? false : true);

			lListView.ContextMenu.Items.Add(lMenuSelectAll);

			MenuItem lMenuDeSelectAll = new MenuItem();
			lMenuDeSelectAll.Header = Res.SET_DeSelectAll;
			lMenuDeSelectAll.InputGestureText = "";
			lMenuDeSelectAll.Click += new RoutedEventHandler(menuItem_Click);
			lMenuDeSelectAll.Tag = lListView;
			lMenuDeSelectAll.IsEnabled = ((lListView.SelectedItems.Count == 0) ? false : true);

			lListView.ContextMenu.Items.Add(lMenuDeSelectAll);
			lListView.ContextMenu.Items.Add(new Separator());

			MenuItem lMenuPrint = new MenuItem();
			lMenuPrint.Header = Res.CMN_Print;
			lMenuPrint.InputGestureText = "";
			lMenuPrint.Click += new RoutedEventHandler(menuItem_Click);
			lMenuPrint.Tag = lListView;
			lMenuPrint.IsEnabled = ((lListView.SelectedItems.Count == 0) ? false : true);

			lListView.ContextMenu.Items.Add(lMenuPrint);

			// Delete appears only if the view model allows deletion. The right-clicked row is
			// checked first, but delete stays disabled while nothing is selected.
			if (lModel.CanDeleteItem)
			{
				//-- 마우스 오른쪽 버튼을 클릭한 ListViewItem 을 체크
				if (lSelectedItem != null && lSelectedItem.DataContext is IMessageInfo)
				{
                    (lSelectedItem.DataContext as IMessageInfo).IsChecked = true;
				}

				lListView.ContextMenu.Items.Add(new Separator());
				MenuItem lMenuDelete = new MenuItem();
				lMenuDelete.Header = Res.CMN_Delete;
				lMenuDelete.InputGestureText = "Delete";
				lMenuDelete.Click += new RoutedEventHandler(menuItem_Click);
				lMenuDelete.IsEnabled = ((lListView.SelectedItems.Count == 0) ? false : true);

				lListView.ContextMenu.Items.Add(lMenuDelete);
			}
		}

		/// <summary>
		/// 컨텍스트 메뉴의 메뉴 아이템이 클릭되었을 때 동작
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void item_Click(object sender, RoutedEventArgs e)
		{
			// Restores a preset width for the column the menu item carries, chosen by its position
			// in the detail grid: 3 → 80, 4 → 110, 5 → 150, 6 → 90. Other positions are left
			// unchanged.
			if (!((e.Source as MenuItem).Tag is GridViewColumn))
			{
				return;
			}

			if ((ui_dtgMessage.View as GridView).Columns.Contains((e.Source as MenuItem).Tag as GridViewColumn))
			{
				switch ((ui_dtgMessage.View as GridView).Columns.IndexOf((e.Source as MenuItem).Tag as GridViewColumn))
				{
					case 3 :
						((e.Source as MenuItem).Tag as GridViewColumn).Width = 80;
						break;
					case 4 :
						((e.Source as MenuItem).Tag as GridViewColumn).Width = 110;
						break;
					case 5 :
						((e.Source as MenuItem).Tag as GridViewColumn).Width = 150;
						break;
					case 6 :
						((e.Source as MenuItem).Tag as GridViewColumn).Width = 90;
						break;
				}
			}
		}

		/// <summary>
		/// 컨텍스트 메뉴의 메뉴 아이템이 클릭되었을 때 동작
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem))
			{
				return;
			}

			// Menu actions are identified by comparing the item's Header with resource strings.
			// Two resources with the same text would run the first matching branch.
			if (Equals((e.Source as MenuItem).Header, Res.SET_SelectAll))
			{
				//--  모두 선택한 경우
				ListView lInfo = (e.Source as MenuItem).Tag as ListView;
				if (lInfo != null)
				{
					lInfo.SelectAll();
					if (lInfo.Items.Count == 1 && lInfo.Items[0] is IMessageInfo)
					{
						(lInfo.Items[0] as IMessageInfo).IsChecked = true;
					}
				}
			}

			else if (Equals((e.Source as MenuItem).Header, Res.SET_DeSelectAll))
			{
                //--  모두 해제한 경우 
                ListView lInfo = (e.Source as MenuItem).Tag as ListView;
				if (lInfo != null)
				{
					lInfo.UnselectAll();
				}
			}
			else if (Equals((e.Source as MenuItem).Header, Res.CMN_Delete))
			{
				//--  삭제한 경우
				ViewModel.MessageViewerWorkspaceViewModel lModel = DataContext as ViewModel.MessageViewerWorkspaceViewModel;
				if (lModel != null)
				{
					// Delete and both print commands go to the view model with a null parameter,
					// so they act on whatever state the view model holds.
					lModel.DeleteMessageCommand.Execute(null);
				}
			}
			else if (Equals((e.Source as MenuItem).Header, Res.SCH_Print))
			{
				//--  전체 인쇄
				ViewModel.MessageViewerWorkspaceViewModel lModel = DataContext as ViewModel.MessageViewerWorkspaceViewModel;

				if (lModel != null)
				{
					lModel.PrintItemAll.Execute(null);
				}
			}
			else if (Equals((e.Source as MenuItem).Header, Res.CMN_Print))
			{
				//--  선택 항목 인쇄
				ViewModel.MessageViewerWorkspaceViewModel lModel = DataContext as ViewModel.MessageViewerWorkspaceViewModel;

				if (lModel != null)
				{
					lModel.PrintItem.Execute(null);
				}
			}
			else if (Equals((e.Source as MenuItem).Header, Res.MMW_CTM_ReplyMessage))
			{
                //--  메시지 리플라이
                IMessageInfo lInfo = (e.Source as MenuItem).Tag as IMessageInfo;
				if (lInfo != null)
				{
					// A reply sends a resend request with an empty MessageItem, no sender and the
					// original sender as the only receiver.
					MessageSenderEventArgs lTMEA = new MessageSenderEventArgs();
					lTMEA.Destination = WidgetEventDestination.MessageViewer;
					lTMEA.EventName = WidgetEventName.MessageReSendRequest;
					lTMEA.DeviceConnection = lInfo.DeviceConnection;
					lTMEA.Item = new MessageItem();
					lTMEA.Sender = "";
					lTMEA.Receiver = new List<string>();
					lTMEA.Receiver.Add(lInfo.Sender);

					WidgetEventAgent.CallEvent(this, lTMEA);
				}
			}
			else if (Equals((e.Source as MenuItem).Header, Res.MMW_CTM_ForwardMessage))
			{
                //--  메시지 포워드
                IMessageInfo lInfo = (e.Source as MenuItem).Tag as IMessageInfo;
				if (lInfo != null)
				{
					// A forward reuses the original content, sender and receivers.
					MessageSenderEventArgs lTMEA = new MessageSenderEventArgs();
					lTMEA.Destination = WidgetEventDestination.MessageViewer;
					lTMEA.EventName = WidgetEventName.MessageReSendRequest;
					lTMEA.DeviceConnection = lInfo.DeviceConnection;
					lTMEA.Item = lInfo.Content;
					lTMEA.Sender = lInfo.Sender;
					lTMEA.Receiver = lInfo.Receivers;
					WidgetEventAgent.CallEvent(this, lTMEA);
				}
			}
			else if (Equals((e.Source as MenuItem).Header, Res.MMW_CTM_SendMessage))
			{
                //--  메시지 신규작성
                IMessageInfo lInfo = (e.Source as MenuItem).Tag as IMessageInfo;
				if (lInfo != null)
				{
					// A new message passes a null item and null receivers, so only the device
					// connection carries over.
					MessageSenderEventArgs lTMEA = new MessageSenderEventArgs();
					lTMEA.Destination = WidgetEventDestination.MessageViewer;
					lTMEA.EventName = WidgetEventName.MessageReSendRequest;
					lTMEA.DeviceConnection = lInfo.DeviceConnection;
					lTMEA.Item = null;
					lTMEA.Sender = "";
					lTMEA.Receiver = null;
					WidgetEventAgent.CallEvent(this, lTMEA);
				}
			}
		}

		#region "Page-specific key handlers..."
		/// <summary>
		/// 메세지 워크 스페이스의 키 다운 이벤트 핸들러를 실행합니다.
		/// </summary>
		/// <param name="sender">이벤트를 발생 시킨 개체입니다.</param>
		/// <param name="e">이벤트 데이터를 포함하고 있습니다.</param>
		private void WorkSpaceKeyDown(object sender, KeyEventArgs e)
		{
			Key enteredKey = e.Key;
			// The Delete key runs the same command as the delete button, with a null parameter.
			if (enteredKey == Key.Delete)
			{
				//--메세지 보기 메뉴의 삭제를 선택했을 경우 프로세스
				ui_btnDelete.Command.Execute(null);
			}
		}
		#endregion
		private void ui_btnClear_Click(object sender, RoutedEventArgs e)
		{
			ui_tbxSearchBox.Text = "";
		}
		/// <summary>
		/// Uses the same four-way split as the drag handler, so resizing the window keeps the
		/// thumbnail columns equal. Example: ActualWidth 630 gives (630 - 30) / 4 = 150 for each of
		/// the last four columns.
		/// </summary>
		private void ui_dtgMessageThumbnail_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (sender == ui_dtgMessageThumbnail)
			{
				ListView lListView = sender as ListView;
				if (lListView == null)
				{
					return;
				}
				GridView lListViewGridView = lListView.View as GridView;
				if (lListViewGridView == null || lListViewGridView.Columns == null || lListViewGridView.Columns.Count < 4)
				{
					return;
				}

				lListViewGridView.Columns[lListViewGridView.Columns.Count - 1].Width = (lListView.ActualWidth - 30) / 4;
				lListViewGridView.Columns[lListViewGridView.Columns.Count - 2].Width = (lListView.ActualWidth - 30) / 4;
				lListViewGridView.Columns[lListViewGridView.Columns.Count - 3].Width = (lListView.ActualWidth - 30) / 4;
				lListViewGridView.Columns[lListViewGridView.Columns.Count - 4].Width = (lListView.ActualWidth - 30) / 4;
			}
		}

		/// <summary>
		/// Uses the same fill rule as the drag handler: any width the columns leave unused, less
		/// 10, is added to the last column.
		/// </summary>
		private void ui_dtgMessage_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (sender == ui_dtgMessage)
			{
				ListView lListView = sender as ListView;
				if (lListView == null)
				{
					return;
				}

				GridView lListViewGridView = lListView.View as GridView;
				if (lListViewGridView == null || lListViewGridView.Columns == null)
				{
					return;
				}

				double lSumWidth = 0;
				foreach (GridViewColumn lColumn in lListViewGridView.Columns)
				{
					lSumWidth = lSumWidth + lColumn.ActualWidth;
				}

				double lMaxWidth = lListView.ActualWidth - lSumWidth;
				if (lMaxWidth > 0)
				{
					lListViewGridView.Columns[lListViewGridView.Columns.Count - 1].Width = lListViewGridView.Columns[lListViewGridView.Columns.Count - 1].ActualWidth + lMaxWidth - 10;
				}
			}
		}

        /// <summary>
        /// Services_SelectionChanged 이벤트 핸들러 메서드
        /// </summary>
        /// <param name="sender">이벤트를 발생 시킨 개체입니다.</param>
        /// <param name="e">이벤트 데이터를 포함하고 있습니다.</param>
        private void Services_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Only a switch from one service to another, with both removed and added items,
            // returns the view to the inbox. The first selection from an empty list does not.
            if (e.RemovedItems != null && e.RemovedItems.Count > 0 &&
                e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ui_rdbFolderInBox.IsChecked = true;
            }
        }
	}
}
