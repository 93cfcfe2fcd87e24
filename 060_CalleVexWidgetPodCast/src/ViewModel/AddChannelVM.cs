using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Widget.PodCast.Commands;
using CalleVex.Widget.PodCast.Common;
using System.Windows.Threading;

namespace CalleVex.Widget.PodCast.ViewModel
{
    /// <summary>
    /// ViewModel of 'Add New Channel Dlg'.
    /// </summary>
    public class AddChannelVM : ViewModelBase
    {
        private IMainModule _mainMethods;
        /// <summary>
        /// Starts as true, so the feed check is on unless the dialog turns it off.
        /// </summary>
        private bool _isCheckRSS = true;
        private PodCastChannelInfo _channelInfo;
        private PodCastChannelInfo _oldChannelInfo;
        private ObservableCollection<PodCastGroupInfo> _groupCollection;
        private ICommand _podCastCommand;
        private PodCastGroupInfo _selectedGroupInfo;
        private bool _isModify = false;

        /// <summary>
        /// Gets or sets a bool value that indicate whether to check RSS feed.
        /// </summary>
        /// <value>
        /// <c>true</c>IsCheckRSS; otherwise, <c>false</c>.
        /// </value>
        public bool IsCheckRSS
        {
            get
            {
                return _isCheckRSS;
            }
            set
            {
                _isCheckRSS = value;
                OnPropertyChanged("IsCheckRSS");
            }
        }

        /// <summary>
        /// Gets or sets the selected group info.
        /// </summary>
        public PodCastGroupInfo SelectedGroupInfo
        {
            get
            {
                return _selectedGroupInfo;
            }

            set
            {
                _selectedGroupInfo = value;
                OnPropertyChanged("SelectedGroupInfo");
            }
        }

        /// <summary>
        /// Gets or sets the old channel info.
        /// </summary>
        /// <value>The old channel info.</value>
        public PodCastChannelInfo OldChannelInfo
        {
            get
            {
                return _oldChannelInfo;
            }

            // Setting the old channel always replaces ChannelInfo with a new object that copies
            // only the URL. With null the new object is left blank. Edit mode therefore starts
            // from the address alone.
            set
            {
                _oldChannelInfo = value;
                this.ChannelInfo = new PodCastChannelInfo();

                if (_oldChannelInfo != null)
                {
                    this.ChannelInfo.ChannelURL = _oldChannelInfo.ChannelURL;
                }
            }
        }

        /// <summary>
        /// Gets or sets the channel info.
        /// </summary>
        /// <value>The channel info.</value>
        public PodCastChannelInfo ChannelInfo
        {
            get
            {
                return _channelInfo;
            }

            set
            {
                _channelInfo = value;
                OnPropertyChanged("ChannelInfo");
            }
        }

        /// <summary>
        /// Gets or sets the group collection.
        /// </summary>
        /// <value>The group collection.</value>
        public ObservableCollection<PodCastGroupInfo> GroupCollection
        {
            get
            {
                return _groupCollection;
            }

            set
            {
                _groupCollection = value;
                OnPropertyChanged("GroupCollection");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainModule">The main module.</param>
        public AddChannelVM(IMainModule mainModule)
        {
            _mainMethods = mainModule;
        }
        #region ICommands Implementations
        /// <summary>
        /// Gets the podcast command.
        /// </summary>
        public ICommand PodCastCommand
        {
            get
            {
                if (_podCastCommand == null)
                {
                    _podCastCommand = new RelayCommand(PodCastCommand_Executed, PodCastCommand_CanExecute);
                }

                return _podCastCommand;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is modified data.
        /// </summary>
        /// <value><c>true</c> if this instance is modify; otherwise, <c>false</c>.</value>
        public bool IsModify
        {
            get
            {
                return this._isModify;
            }

            set
            {
                this._isModify = value;
                OnPropertyChanged("IsModify");
            }
        }
        #endregion

        /// <summary>
        /// Determines whether the podcast command can execute.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns>
        ///   Always <c>true</c>.
        /// </returns>
        protected bool PodCastCommand_CanExecute(object arg)
        {
            PodCastCommandArgs args = arg as PodCastCommandArgs;
            
            return true;
        }

        /// <summary>
        /// Executes the podcast command.
        /// </summary>
        /// <param name="arg">The arg.</param>
        protected void PodCastCommand_Executed(object arg)
        {
            // Commands are routed by name: CommandName "AddChannel" calls the public
            // OnAddChannelCommand on this type. A command with no matching method, or a name
            // matched by several overloads, is passed on to the main module.
            PodCastCommandArgs args = arg as PodCastCommandArgs;
            
            if (args != null)
            {
                bool overloadLack = true;
                // This lookup by type name only finds the type when it lives in the assembly that
                // is running or in mscorlib. It also breaks if the class is renamed or moved to
                // another namespace.
                Type thisType = Type.GetType("CalleVex.Widget.PodCast.ViewModel.AddChannelVM");
                System.Reflection.MethodInfo theAddMethod = null;

                try
                {
                    // GetMethod throws AmbiguousMatchException when more than one public method
                    // has this name, so overloading any On...Command method sends that command to
                    // MainCommand.
                    theAddMethod = thisType.GetMethod("On" + args.CommandName.ToString() + "Command");
                }
                catch (System.Reflection.AmbiguousMatchException) // overloaded method 
                {
                    overloadLack = false;
                }

                if (overloadLack == true && theAddMethod != null)
                {
                    object[] Parameter = new object[1];
                    Parameter[0] = args;
                    // The handler must take exactly one argument that accepts a
                    // PodCastCommandArgs, or Invoke throws.
                    theAddMethod.Invoke(this, Parameter);
                }
                else
                {
                    _mainMethods.MainCommand(args);
                }
            }
        }

        /// <summary>
        /// Called when the feed task has completed.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="args">The completed feed task.</param>
        public void PodCastFeedCompleted(object obj, PodCastFeedTask args)
        {
            // This may run off the UI thread, so only the result fields are set here, and the
            // callback is marshalled below.
            if(args.IsSuccess == UpdateResult.Success)
            {
                // The URL is a podcast channel.
                args.CallbackArgs.Result = Commands.CommandResult.Success;
                // On success the fetched channel replaces ChannelInfo, and any edits made to the
                // earlier object are dropped.
                this.ChannelInfo = args.ChannelInfo;
            }
            else if(args.IsSuccess == UpdateResult.NotPodCast)
            {
                // The URL is not a podcast channel.
                args.CallbackArgs.Result = Commands.CommandResult.Fail;
                args.CallbackArgs.ResultString = Res.PCW_MessageNotPodcastChannel;
            }
            else if (args.IsSuccess == UpdateResult.NetworkError)
            {
                // The feed could not be reached --> Check Internet connect.
                args.CallbackArgs.Result = Commands.CommandResult.Fail;
                args.CallbackArgs.ResultString = Res.ASW_NetworkError;
            }
            else
            {
                // Confirm is not a aviliable rss url.
                args.CallbackArgs.Result = Commands.CommandResult.Fail;
                args.CallbackArgs.ResultString = Res.PCW_MessageNotAvailableRSSUrl;
            }

            // Invoke blocks the feed thread until the UI callback returns. Priority Render runs it
            // ahead of input handling.
            Application.Current.Dispatcher.Invoke(
                DispatcherPriority.Render,
                new System.Action(delegate
                {
                    args.CallbackArgs.CallResult(args.CallbackArgs);
                }));
        }

        /// <summary>
        /// Called by IsNewChannel.
        /// </summary>
        /// <param name="e">The e.</param>
        public void OnIsNewChannelCommand(PodCastCommandArgs e)
        {
            Commands.IsNewChannelArgs args = e as Commands.IsNewChannelArgs;

            if (args != null)
            {
                // Titles are compared exactly, with case counting. This throws if OldChannelInfo
                // was never set, which happens in add mode.
                if (args.NewChannelInfo.Title == this.OldChannelInfo.Title)
                {
                    args.Result = Commands.CommandResult.Success;
                }
                else
                {
                    args.Result = Commands.CommandResult.Fail;
                }
            }
        }

        /// <summary>
        /// Called by IsURLExist.
        /// </summary>
        /// <param name="e">The e.</param>
        public void OnIsURLExistCommand(PodCastCommandArgs e)
        {
            Commands.IsURLExistArgs args = e as Commands.IsURLExistArgs;

            if (args != null)
            {
                PodCastChannelInfo existInfo = _mainMethods.CheckChannelExist(args.URL);

                if (existInfo == null)
                {
                    args.Result = Commands.CommandResult.Success;
                }
                else
                {
                    args.ExistChannelInfo = existInfo;
                    args.Result = Commands.CommandResult.Fail;
                    args.ResultString = Res.PCW_MessageExistChannel;
                }
            }
        }

        /// <summary>
        /// Process ChannelInfo.
        /// </summary>
        /// <param name="e">The e.</param>
        public void OnModifyChannelCommand(PodCastCommandArgs e)
        {
            Commands.ModifyChannelArgs args = e as Commands.ModifyChannelArgs;

            if (args != null)
            {
                // The old channel object is updated in place and sent on, so it keeps its identity
                // and other fields while only the URL changes.
                this.OldChannelInfo.ChannelURL = args.NewChannelInfo.ChannelURL;
                args.NewChannelInfo = this.OldChannelInfo;

                _mainMethods.MainCommand(args);
            }
        }

        /// <summary>
        /// Called PodCastFeedRss.
        /// </summary>
        /// <param name="e">The e.</param>
        public void OnIsURLAvailableCommand(PodCastCommandArgs e)
        {
            Commands.IsURLAvailableArgs args = e as Commands.IsURLAvailableArgs;

            if (args != null)
            {
                // The check runs in the background. Success here only means the request was
                // queued; the real verdict arrives later through PodCastFeedCompleted and
                // CallResult.
                PodCastFeedTask task = new PodCastFeedTask(null);
                task.Url = args.URL;
                task.Completed += new FeedComplete(this.PodCastFeedCompleted);
                task.CallbackArgs = args;
                _mainMethods.AsyncFeedRss(task);

                args.Result = Commands.CommandResult.Success;
            }
        }

        /// <summary>
        /// Add New Channel.
        /// </summary>
        /// <param name="e">The e.</param>
        public void OnAddChannelCommand(PodCastCommandArgs e)
        {
            Commands.AddChannelArgs args = e as Commands.AddChannelArgs;

            if (args != null)
            {
                // With no group selected, the channel keeps whatever GroupNID it already had.
                if (this.SelectedGroupInfo != null)
                {
                    args.ChannelInfo.GroupNID = this.SelectedGroupInfo.NID;
                }

                // The original args object is forwarded, so the group id set above travels with
                // it.
                _mainMethods.MainCommand(e);
            }
        }
    }
}
