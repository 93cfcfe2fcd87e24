using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;

using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Main view model of a PIMS widget (phone book, messages, calendar, timetable, diary): holds
    /// the device and PC workspaces, listens to their requests and responses and hands the
    /// service of one workspace on to the other. Written from its callers in the widget parts.
    /// </summary>
    public abstract class PimsMainViewModelBase : ViewModelBase
    {
        protected IPimsWidget _widget;

        public ePIMSAppType PimsType = ePIMSAppType.Phonebook;

        /// <summary>
        /// Requests that could not be handled yet, replayed by the derived view models.
        /// </summary>
        protected Queue<RequestedItem> RequestedQueue = new Queue<RequestedItem>();

        /// <summary>
        /// Raised when the view model asks its widget to close the frame.
        /// </summary>
        public event EventHandler CloseHanlder;

        private ObservableCollection<PimsWorkspaceViewModel> _workspaces;

        private bool _isClosePending = false;

        protected PimsMainViewModelBase(IPimsWidget pimsWidget)
        {
            _widget = pimsWidget;
        }

        /// <summary>
        /// The tabs in creation order; each one added is wired to this view model's handlers.
        /// </summary>
        public ObservableCollection<PimsWorkspaceViewModel> Workspaces
        {
            get
            {
                if (_workspaces == null)
                {
                    _workspaces = new ObservableCollection<PimsWorkspaceViewModel>();
                    _workspaces.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null)
                        {
                            foreach (PimsWorkspaceViewModel workspace in e.NewItems)
                            {
                                workspace.RequestAction += OnWorkspaceRequestAction;
                                workspace.ReponseAction += OnWorkSpaceResponse;
                            }
                        }
                        if (e.OldItems != null)
                        {
                            foreach (PimsWorkspaceViewModel workspace in e.OldItems)
                            {
                                workspace.RequestAction -= OnWorkspaceRequestAction;
                                workspace.ReponseAction -= OnWorkSpaceResponse;
                            }
                        }
                    };
                }
                return _workspaces;
            }
        }

        public PimsWorkspaceViewModel ActiveWorkspace { get; private set; }

        /// <summary>
        /// Makes the workspace the current item of the tab view.
        /// </summary>
        public void SetActiveWorkspace(PimsWorkspaceViewModel workspace)
        {
            ActiveWorkspace = workspace;
            OnPropertyChanged("ActiveWorkspace");
            var view = CollectionViewSource.GetDefaultView(Workspaces);
            if (view != null)
            {
                view.MoveCurrentTo(workspace);
            }
        }

        /// <summary>
        /// The counterpart of a workspace: its _theOther link, else the other tab of the list.
        /// </summary>
        public PimsWorkspaceViewModel GetTheOtherOne(PimsWorkspaceViewModel workspace)
        {
            if (workspace == null)
            {
                return null;
            }
            if (workspace._theOther != null)
            {
                return workspace._theOther;
            }
            foreach (PimsWorkspaceViewModel other in Workspaces)
            {
                if (other != workspace)
                {
                    return other;
                }
            }
            return null;
        }

        /// <summary>
        /// A workspace asks to load its service into the other tab (Load), to merge data into the
        /// other tab's service (Save) or to hand its service over (Close).
        /// </summary>
        public virtual void OnWorkspaceRequestAction(object sender, EventArgs e)
        {
            PimsWorkspaceViewModel.LocalEventArgs args = e as PimsWorkspaceViewModel.LocalEventArgs;
            PimsWorkspaceViewModel theOtherOne = GetTheOtherOne(sender as PimsWorkspaceViewModel);
            if (args == null || theOtherOne == null)
            {
                return;
            }

            if (args.action == PimsWorkspaceViewModel.ActionType.Load)
            {
                theOtherOne.SetService(args.service);
            }
            else if (args.action == PimsWorkspaceViewModel.ActionType.Save)
            {
                PimsWorkspaceViewModel.Action action = new PimsWorkspaceViewModel.Action();
                action.type = args.action;
                action.data = args.data;
                theOtherOne._requestedAction = action;
                args.service.OnStateChangedHandler = theOtherOne.OnStateChangedHandler;
                args.service.RequestSaveData(args.data);
            }
            else if (args.action == PimsWorkspaceViewModel.ActionType.Close)
            {
                theOtherOne.IsDataChanged = false;
                theOtherOne.CurrentService = args.service;
            }
            else if (args.action == PimsWorkspaceViewModel.ActionType.SaveFile)
            {
                args.service.RequestSaveData(args.data);
            }
        }

        /// <summary>
        /// A workspace reports a finished action; the derived view models show its outcome. Here
        /// only the answer to a close request is handled.
        /// </summary>
        protected virtual void OnWorkSpaceResponse(object sender, EventArgs e)
        {
            PimsWorkspaceViewModel.LocalEventArgs args = e as PimsWorkspaceViewModel.LocalEventArgs;
            if (args != null && args.action == PimsWorkspaceViewModel.ActionType.CloseWorkspaceResponse)
            {
                // A close that waited for a save or an answer goes on now.
                if (_isClosePending && args.closingResponse != ClosingResponseType.AbortClose)
                {
                    _isClosePending = false;
                    EventHandler handler = CloseHanlder;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Asks each workspace to close. True when all may close now; false when one cancels, or
        /// when one first saves, in which case its CloseWorkspaceResponse closes the widget later.
        /// </summary>
        public virtual bool OnCloseWidget()
        {
            bool pending = false;
            foreach (PimsWorkspaceViewModel workspace in Workspaces)
            {
                ClosingResponseType result = workspace.RequstClose();
                if (result == ClosingResponseType.Cancel || result == ClosingResponseType.AbortClose)
                {
                    _isClosePending = false;
                    return false;
                }
                if (result == ClosingResponseType.Save || result == ClosingResponseType.RequestedClose)
                {
                    pending = true;
                }
            }
            _isClosePending = pending;
            return !pending;
        }

        protected void Log()
        {
            Log("");
        }

        protected void Log(string msg)
        {
            string widgetName = (_widget != null && _widget.PimsEnv != null) ? _widget.PimsEnv._widgetName : "_widget(null)";
            OBRARENLogger.Log(string.Format("[{0}] {1}", widgetName, msg), 3);
        }
    }
}
