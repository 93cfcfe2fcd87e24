using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;


namespace Kies.Plugin.AStore.Views.Controls
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public class DetailTabCommentsView : UserControl, IComponentConnector, IStyleConnector
	{
		internal Grid ui_tabComponent;

		internal TextBlock ui_tbkValidRating;

		internal WarningMsgControl ui_grdRatingErrorArea;

		internal RatingControl ui_uclRatingControl;

		internal Button ui_btnMyRate;

		internal Button ui_btnAddComment;

		internal Grid ui_bdrAddComment;

		internal TextBox ui_tbxWriteComment;

		internal WarningMsgControl ui_tbkCommentError;

		internal WarningMsgControl ui_tbkBannedwordError;

		internal TextBlock ui_tbkLength;

		internal Button ui_btnSubmit;

		internal Button ui_btnCancel;

		internal ListBox ui_lstComments;

		internal Grid ui_grdPaging;

		internal NormalNextListPagingControl ui_ctlPaginCtl;

		private bool _contentLoaded;

		public DetailTabCommentsView()
		{
			InitializeComponent();
		}

		private void WriteComment_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			ui_tbkLength.Text = textBox.Text.Length.ToString();
			if (textBox.Text.Length >= 300)
			{
				ui_tbkCommentError.Visibility = Visibility.Visible;
			}
			else
			{
				ui_tbkCommentError.Visibility = Visibility.Collapsed;
			}
		}

		private void ModifyComment_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null)
			{
				return;
			}
			CommentItem commentItem = VisualTreeSearch.FindByParentType(textBox, typeof(CommentItem)) as CommentItem;
			if (commentItem != null)
			{
				TextBlock textBlock = commentItem.Template.FindName("ui_tbkModifyLength", commentItem) as TextBlock;
				if (textBlock != null)
				{
					textBlock.Text = textBox.Text.Length.ToString();
				}
				WarningMsgControl warningMsgControl = commentItem.Template.FindName("ui_grdModifyCommentError", commentItem) as WarningMsgControl;
				if (warningMsgControl != null)
				{
					if (textBox.Text.Length >= 300)
					{
						warningMsgControl.Visibility = Visibility.Visible;
					}
					else
					{
						warningMsgControl.Visibility = Visibility.Collapsed;
					}
				}
			}
		}

		private void Modify_Click(object sender, RoutedEventArgs e)
		{
			ui_tbxWriteComment.Text = string.Empty;
			ui_bdrAddComment.Visibility = Visibility.Collapsed;
			ui_btnAddComment.Visibility = Visibility.Visible;
			CloseModifyArea();
			CommentItem commentItem = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
			if (commentItem != null)
			{
				Grid grid = commentItem.Template.FindName("ui_spnComment", commentItem) as Grid;
				Grid grid2 = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
				TextBox textBox = commentItem.Template.FindName("ui_tbxModifyComment", commentItem) as TextBox;
				TextBlock textBlock = commentItem.Template.FindName("ui_tbkComment", commentItem) as TextBlock;
				Button button = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;
				if (grid != null)
				{
					grid.Visibility = Visibility.Collapsed;
				}
				if (grid2 != null)
				{
					grid2.Visibility = Visibility.Visible;
				}
				if (button != null)
				{
					button.IsEnabled = false;
				}
				if (textBox != null && textBlock != null)
				{
					textBox.Text = textBlock.Text.Trim();
				}
			}
		}

		private void CloseModifyArea()
		{
			if (ui_lstComments.Items.Count == 0)
			{
				return;
			}
			foreach (object value in ui_lstComments.ItemsSource)
			{
				ListBoxItem listBoxItem = ui_lstComments.ItemContainerGenerator.ContainerFromItem(value) as ListBoxItem;
				Grid grid = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_grdModifyComment") as Grid;
				Grid grid2 = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_spnComment") as Grid;
				Button button = VisualTreeSearch.GetDescendantByName(listBoxItem, "ui_btnModify") as Button;
				if (grid != null)
				{
					grid.Visibility = Visibility.Collapsed;
				}
				if (grid2 != null)
				{
					grid2.Visibility = Visibility.Visible;
				}
				if (button != null)
				{
					button.IsEnabled = true;
				}
			}
		}

		private void ModifySubmit_Click(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			CommentItem commentItem = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
			if (commentItem == null)
			{
				return;
			}
			FrameworkElement frameworkElement = commentItem.Template.FindName("ui_spnComment", commentItem) as FrameworkElement;
			TextBox textBox = commentItem.Template.FindName("ui_tbxModifyComment", commentItem) as TextBox;
			Button button2 = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;
			WarningMsgControl warningMsgControl = commentItem.Template.FindName("ui_grdModifyCommentError", commentItem) as WarningMsgControl;
			if (textBox != null && string.IsNullOrEmpty(textBox.Text.Trim()))
			{
				return;
			}
			if (frameworkElement != null)
			{
				frameworkElement.Visibility = Visibility.Collapsed;
			}
			if (button != null)
			{
				button.IsEnabled = true;
			}
			if (warningMsgControl != null)
			{
				warningMsgControl.Visibility = Visibility.Collapsed;
			}
			ui_tbkCommentError.Visibility = Visibility.Collapsed;
			ui_bdrAddComment.Visibility = Visibility.Collapsed;
			ui_tbkCommentError.Visibility = Visibility.Collapsed;
			if (button2 == null)
			{
				return;
			}
			button2.IsEnabled = true;
			if (AStoreFieldValidUtil.IsContainProhibitString(textBox.Text))
			{
				((DetailTabCommentsViewModel)base.DataContext).CommentErrorMsg = StringResource.CSpecialCharError;
				((DetailTabCommentsViewModel)base.DataContext).CommentErrorMsgVisible = Visibility.Visible;
				((DetailTabCommentsViewModel)base.DataContext).ModifyButtonEnabled = false;
				button2.IsEnabled = false;
				return;
			}
			((DetailTabCommentsViewModel)base.DataContext).AManager.OpenMessageLayerPopup(AStoreMessageBoxNormal.IDS_COM_POP_SAVE_COMMENT, delegate(MessageBoxResult result)
			{
				if (result != MessageBoxResult.Yes)
				{
					((DetailTabCommentsViewModel)base.DataContext).ModifyButtonEnabled = false;
					button2.IsEnabled = false;
				}
				else
				{
					((DetailTabCommentsViewModel)base.DataContext).ModifyButtonEnabled = true;
				}
			});
		}

		private void ModifyCancel_Click(object sender, RoutedEventArgs e)
		{
			CommentItem commentItem = VisualTreeSearch.FindByParentType(sender as Button, typeof(CommentItem)) as CommentItem;
			if (commentItem != null)
			{
				FrameworkElement frameworkElement = commentItem.Template.FindName("ui_spnComment", commentItem) as FrameworkElement;
				Grid grid = commentItem.Template.FindName("ui_grdModifyComment", commentItem) as Grid;
				Button button = commentItem.Template.FindName("ui_btnModify", commentItem) as Button;
				if (frameworkElement != null)
				{
					frameworkElement.Visibility = Visibility.Visible;
				}
				if (grid != null)
				{
					grid.Visibility = Visibility.Collapsed;
				}
				if (button != null)
				{
					button.IsEnabled = true;
				}
			}
			ui_tbkCommentError.Visibility = Visibility.Collapsed;
		}

		private void AddComment_Click(object sender, RoutedEventArgs e)
		{
			CloseModifyArea();
			ui_tbxWriteComment.Text = string.Empty;
		}

		private void Submit_Click(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty(ui_tbxWriteComment.Text.Trim()))
			{
				ui_tbkCommentError.Visibility = Visibility.Collapsed;
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			ui_bdrAddComment.Visibility = Visibility.Collapsed;
			ui_tbkCommentError.Visibility = Visibility.Collapsed;
			ui_btnAddComment.Visibility = Visibility.Visible;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/AStorePlugin;component/views/controls/detailtabcommentsview.xaml", System.UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 5:
				ui_tabComponent = (Grid)target;
				break;
			case 6:
				ui_tbkValidRating = (TextBlock)target;
				break;
			case 7:
				ui_grdRatingErrorArea = (WarningMsgControl)target;
				break;
			case 8:
				ui_uclRatingControl = (RatingControl)target;
				break;
			case 9:
				ui_btnMyRate = (Button)target;
				break;
			case 10:
				ui_btnAddComment = (Button)target;
				ui_btnAddComment.Click += AddComment_Click;
				break;
			case 11:
				ui_bdrAddComment = (Grid)target;
				break;
			case 12:
				ui_tbxWriteComment = (TextBox)target;
				ui_tbxWriteComment.TextChanged += WriteComment_TextChanged;
				break;
			case 13:
				ui_tbkCommentError = (WarningMsgControl)target;
				break;
			case 14:
				ui_tbkBannedwordError = (WarningMsgControl)target;
				break;
			case 15:
				ui_tbkLength = (TextBlock)target;
				break;
			case 16:
				ui_btnSubmit = (Button)target;
				ui_btnSubmit.Click += Submit_Click;
				break;
			case 17:
				ui_btnCancel = (Button)target;
				ui_btnCancel.Click += Cancel_Click;
				break;
			case 18:
				ui_lstComments = (ListBox)target;
				break;
			case 19:
				ui_grdPaging = (Grid)target;
				break;
			case 20:
				ui_ctlPaginCtl = (NormalNextListPagingControl)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((Button)target).Click += Modify_Click;
				break;
			case 2:
				((TextBox)target).TextChanged += ModifyComment_TextChanged;
				break;
			case 3:
				((Button)target).Click += ModifySubmit_Click;
				break;
			case 4:
				((Button)target).Click += ModifyCancel_Click;
				break;
			}
		}
	}
}
