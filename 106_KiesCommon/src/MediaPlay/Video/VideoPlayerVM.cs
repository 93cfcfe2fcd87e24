/*
 * Backs the video player with a view model that holds a reference to the player control and sizes
 * it when it is not in full-size mode. It exposes previous, next, play and pause commands. Each
 * command is built on first access, always reports that it can run, and ignores its command
 * parameter, calling a parameterless method of the same name.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.MVVM;
using Kies.UI.Controls;
using Kies.UI.Dialogs;

namespace Kies.Common.MediaPlay.Video
{
    #region COMMON PART

    class VideoPlayerVM : ViewModelBase
    {
        public VideoPlayer View;

        public Boolean FullSizeMode { get; set; }

        public VideoPlayerVM(Object view,Boolean fullsizemode)
        {
            // The view is cast rather than required: if it is not a VideoPlayer, View stays null,
            // FullSizeMode keeps its default of false, and no sizing is done.
            this.View = view as VideoPlayer;
            if (this.View != null)
            {
                this.FullSizeMode = fullsizemode;
                // Outside full-size mode the control is fixed at 500 by 350 and redrawn; in
                // full-size mode its size is left as the host sets it.
                if (FullSizeMode == false)
                {
                    this.View.Width = 500;
                    this.View.Height = 350;
                    this.View.InvalidateVisual();
                }
            }

        }

        #region ICommands
        /// <summary>
        /// Backing field for lazy creation; once built, the same command instance is returned on
        /// every access.
        /// </summary>
        private RelayCommand _PlayPreCommand = null;
        public ICommand PlayPreCommand
        {
            get
            {
                if (_PlayPreCommand == null)
                {
                    // The lambda discards the command parameter, so bindings may pass anything or
                    // nothing.
                    _PlayPreCommand = new RelayCommand((execute) =>
                    {
                        PlayPreCommand_Execute();
                    }, (canexecute) => { return true; });
                }

                return _PlayPreCommand;
            }
        }

        public void PlayPreCommand_Execute()
        {

        }

        private RelayCommand _PlayNextCommand = null;
        public ICommand PlayNextCommand
        {
            get
            {
                if (_PlayNextCommand == null)
                {
                    _PlayNextCommand = new RelayCommand((execute) =>
                    {
                        PlayNextCommand_Execute();
                    }, (canexecute) => { return true; });
                }

                return _PlayNextCommand;
            }
        }

        public void PlayNextCommand_Execute()
        {
        }


        private RelayCommand _PlayCommand = null;
        public ICommand PlayCommand
        {
            get
            {
                if (_PlayCommand == null)
                {
                    _PlayCommand = new RelayCommand((execute) =>
                    {
                        PlayCommand_Execute();
                    }, (canexecute) => { return true; });
                }

                return _PlayCommand;
            }
        }

        public void PlayCommand_Execute()
        {
        }

        private RelayCommand _PauseCommand = null;
        public ICommand PauseCommand
        {
            get
            {
                if (_PauseCommand == null)
                {
                    _PauseCommand = new RelayCommand((execute) =>
                    {
                        PauseCommand_Execute();
                    }, (canexecute) => { return true; });
                }

                return _PauseCommand;
            }
        }

        public void PauseCommand_Execute()
        {

            
        }

        #endregion COMMANDS
    }

    #endregion
}
