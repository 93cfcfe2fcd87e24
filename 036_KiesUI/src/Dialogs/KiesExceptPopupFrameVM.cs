/*
 * Backs a popup frame whose commands receive the frame itself as their parameter. The mouse-down
 * command lets the user drag the window through DragMove, and the cancel command closes it. The
 * remaining properties hold the title, close-button visibility, a resize flag and a cancel-button
 * flag for binding, and they raise change notifications when set. IsEscapeEnable is a plain field
 * and raises none.
 */
namespace Kies.UI.Dialogs
{
	using System;
	using System.Windows.Input;
	using Kies.MVVM;
	using System.Windows;

	public class KiesExceptPopupFrameVM : ViewModelBase
	{
		private RelayCommand _MouseLeftButtonDownCommand;

		public ICommand MouseLeftButtonDownCommand
		{
			get
			{
				if (_MouseLeftButtonDownCommand == null)
				{
					_MouseLeftButtonDownCommand = new RelayCommand(new Action<object>(MouseLeftButtonDownCommand_Execute), (canexecute => true));
				}
				return _MouseLeftButtonDownCommand;
			}
		}

		/// <summary>
		/// Parameters that are not a KiesExceptPopupFrame are ignored, so the binding must pass the
		/// frame itself.
		/// </summary>
		public void MouseLeftButtonDownCommand_Execute(object sender)
		{

			KiesExceptPopupFrame exceptPopup = sender as KiesExceptPopupFrame;

			if (exceptPopup != null)
			{
				try
				{
					exceptPopup.DragMove();
				}
				catch (InvalidOperationException)
				{
					//마우스가 클릭되지 않았을때 예외 발생 되므로 무시.
				}
			}
		}

		//ClosedButton
		private RelayCommand _CancelButtonCommand;

		public ICommand CancelButtonCommand
		{
			get
			{
				if (_CancelButtonCommand == null)
				{
					// Created with only the execute action; CancelButtonCommand_CanExecute is a
					// separate property and is not passed to this command.
					_CancelButtonCommand = new RelayCommand(new Action<object>(CancelButtonCommand_Execute));
				}
				return _CancelButtonCommand;
			}
		}

		public void CancelButtonCommand_Execute(object sender)
		{
			KiesExceptPopupFrame exceptPopup = sender as KiesExceptPopupFrame;

			if (exceptPopup != null)
			{
				exceptPopup.Close();
			}
		}

		private bool _CancelButtonCommand_CanExecute = true;
		public bool CancelButtonCommand_CanExecute
		{
			get { return _CancelButtonCommand_CanExecute; }
			set 
			{ 
				_CancelButtonCommand_CanExecute = value;
				this.OnPropertyChanged("CancelButtonCommand_CanExecute");
			}
		}

		private string _Title = "";
		public string Title
		{
			get { return _Title; }
			set
			{
				// Notifies only on a real change, whereas IsCanResize below notifies on every set.
				if (_Title != value)
				{
					_Title = value;
					this.OnPropertyChanged("Title");
				}

			}
		}

		private Visibility _CloseButtonVisibility = Visibility.Visible;

		public Visibility CloseButtonVisibility
		{
			get { return _CloseButtonVisibility; }
			set
			{
				if (_CloseButtonVisibility != value)
				{
					_CloseButtonVisibility = value;
					this.OnPropertyChanged("CloseButtonVisibility");
				}
			}
		}

		public bool IsEscapeEnable = true;
		

		private bool _IsCanResize = false;
		public bool IsCanResize
		{
			get
			{
				return _IsCanResize;
			}
			set
			{
				_IsCanResize = value;
				OnPropertyChanged("IsCanResize");
			}
		}


	}
}
