/*
 * Backs the popup frame window with bindable state: a title, close-button visibility, resize and
 * full-screen flags, and an escape flag. It also offers two commands that take the window itself
 * as their parameter; the drag command moves the window and the cancel command closes it. The
 * frame's key handler reads IsEscapeEnable directly, while the other properties raise
 * PropertyChanged through the base class.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Locale.Resources;

namespace Kies.UI.Dialogs
{
    public class VideoPlayerFramePopupVM : Kies.MVVM.ViewModelBase
    {
        /// <summary>
        /// 메인 윈도우 MouseLeftButonDownEvent 핸들러.
        /// Window Move 기능 수행.
        /// </summary>
        #region MouseLeftButtonDownCommand
        private RelayCommand _MouseLeftButtonDownCommand;

        /// <summary>
        /// Created once on first read and then reused; its can-execute predicate always returns
        /// true.
        /// </summary>
        public ICommand MouseLeftButtonDownCommand
        {
            get
            {
                if (_MouseLeftButtonDownCommand == null)
                {
                    _MouseLeftButtonDownCommand =
                        new RelayCommand(
                        new Action<object>(MouseLeftButtonDownCommand_Execute),
                        new Predicate<object>((canexecute) => { return true; }));
                }
                return _MouseLeftButtonDownCommand;
            }
        }

        public void MouseLeftButtonDownCommand_Execute(object sender)
        {
            // The command parameter must be the Window; any other object makes this a no-op.
            Window window = sender as Window;
            if (window != null)
            {
                try
                {
                    // WPF's DragMove throws InvalidOperationException when the left mouse button
                    // is not down; it is swallowed here, so a stray call just does nothing.
                    window.DragMove();
                }
                catch (InvalidOperationException)
                {

                }
            }
        }
        #endregion MouseLeftButtonDownCommand

        /// <summary>
        /// Window - Click X Button.
        /// Window Close 기능 수행.
        /// </summary>
        #region CancelButtonCommand
        private RelayCommand _CancelButtonCommand;
        public ICommand CancelButtonCommand
        {
            get
            {
                if (_CancelButtonCommand == null)
                {
                    _CancelButtonCommand = new RelayCommand(CancelButtonCommand_Execute);
                }

                return _CancelButtonCommand;
            }
        }

        /// <summary>
        /// Closes whichever Window was passed as the parameter; a null or non-window parameter does
        /// nothing.
        /// </summary>
        public void CancelButtonCommand_Execute(object sender)
        {
            Window window = sender as Window;
            if (window != null)
            {
                window.Close();
            }
        }

        private bool _CancelButtonCommand_CanExecute = true;

        /// <summary>
        /// Set by the frame when its view asks to enable or disable the X button; raises
        /// PropertyChanged on every set, even if the value is unchanged.
        /// </summary>
        public bool CancelButtonCommand_CanExecute
        {
            get { return _CancelButtonCommand_CanExecute; }
            set
            {
                _CancelButtonCommand_CanExecute = value;
                OnPropertyChanged("CancelButtonCommand_CanExecute");
            }
        }

        #endregion CancelButtonCommand

        private string _Title = String.Empty;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                // Notifies only on an actual change, so setting the same title again raises no
                // event.
                if (_Title != value)
                {
                    _Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private Visibility _CloseButtonVisibility = Visibility.Visible;
        public Visibility CloseButtonVisibility
        {
            get
            {
                return _CloseButtonVisibility;
            }
            set
            {
                if (_CloseButtonVisibility != value)
                {
                    _CloseButtonVisibility = value;
                    OnPropertyChanged("CloseButtonVisibility");
                }
            }
        }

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

        private bool _IsFullScreenStatus = false;
        public bool IsFullScreenStatus
        {
            get
            {
                return _IsFullScreenStatus;
            }
            set
            {
                _IsFullScreenStatus = value;
                OnPropertyChanged("IsFullScreenStatus");
            }
        }

        /// <summary>
        /// A plain field with no change notification; the frame reads it at the moment Escape is
        /// pressed, so a change takes effect on the next key press.
        /// </summary>
        public bool IsEscapeEnable = true;
    }
}
