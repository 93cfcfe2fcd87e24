/*
 * Shows a paged list of still cuts beside a large current image and keeps a 1-based overall cut
 * number in CutIndex. Selection changes drive the control: nSelectedIndex remembers the previous
 * selection, so the handler can choose the slide direction for the daMove animations, put the
 * previous item into currentImage and then record the new one. The next and previous buttons move
 * within the page or ask pageControl to change page. A new DataContext resets the remembered
 * index.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.List
{
	/// <summary>
	/// StillcutListControl.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class StillcutListControl : UserControl
	{
		public StillcutListControl()
		{
			this.InitializeComponent();

			this.ListCut.SelectionChanged += new SelectionChangedEventHandler(this.ListCut_SelectionChanged);
			this.DataContextChanged += new DependencyPropertyChangedEventHandler(StillcutListControl_DataContextChanged);
		}

		private void StillcutListControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// -1 marks that no selection has been seen, so the first selection after new data
			// shows no outgoing image.
			this.nSelectedIndex = -1;
		}

		public int CutIndex
		{
			get { return (int)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}

		public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("CutIndex", typeof(int), typeof(StillcutListControl), new UIPropertyMetadata(1));

		/// <summary>
		/// Index of the previously selected item on the current page, or -1 after a data change.
		/// </summary>
		private int nSelectedIndex = -1;

		private void ListCut_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (ListCut.Items.Count == 0)
				return;

			// When the list has lost its selection, as after its items are replaced, the
			// remembered index is clamped to the last item and the first item is selected. Setting
			// SelectedIndex can raise this handler again.
			if (this.ListCut.SelectedIndex == -1)
			{
				if (this.nSelectedIndex >= this.ListCut.Items.Count)
					this.nSelectedIndex = this.ListCut.Items.Count - 1;
				this.ListCut.SelectedIndex = 0;
			}

			if (nSelectedIndex == -1)
			{
				this.currentImage.DataContext = null;
				this.nSelectedIndex = 0;
			}
			else
			{
				// Moving to a lower index sets daMove1 to 0→360 and daMove2 to -300→0; moving
				// forward flips the signs.
				if (this.ListCut.SelectedIndex < this.nSelectedIndex)
				{
					this.daMove1.From = 0;
					this.daMove1.To = 360;
					this.daMove2.From = -300;
					this.daMove2.To = 0;
				}
				else
				{
					this.daMove1.From = 0;
					this.daMove1.To = -360;
					this.daMove2.From = 300;
					this.daMove2.To = 0;
				}

				// Reads the previous item before nSelectedIndex is overwritten with the new
				// selection.
				this.currentImage.DataContext = this.ListCut.Items[this.nSelectedIndex];

				this.nSelectedIndex = this.ListCut.SelectedIndex;
			}

			CutIndex = GetIndex();
		}

		private void nextBtn_Click(object sender, RoutedEventArgs e)
		{
			// On the last slot of a page, next turns the page instead of moving the selection; the
			// new page's items then raise SelectionChanged.
			if (this.ListCut.SelectedIndex == this.pageControl.DataPerPage - 1)
			{
				//Gotopage
				this.pageControl.GoPage(this.pageControl.Page + 1);
			}
			else
			{
				this.ListCut.SelectedIndex += 1;
				CutIndex = GetIndex();
			}
		}

		private void prevBtn_Click(object sender, RoutedEventArgs e)
		{
			if (this.ListCut.SelectedIndex > 0)
			{
				this.ListCut.SelectedIndex -= 1;
				CutIndex = GetIndex();
                
			}
			else
			{
				//Gotopage
				this.pageControl.GoPage(this.pageControl.Page - 1);                
			}
		}

		private int GetIndex()
		{
			// For example, page 3 with 10 per page and selected index 4 gives (3-1)*10+4+1 = 25.
			return (pageControl.Page - 1) * pageControl.DataPerPage + this.ListCut.SelectedIndex + 1;
		}
	}
}
