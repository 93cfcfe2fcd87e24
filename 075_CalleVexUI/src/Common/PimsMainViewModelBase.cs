/*
 * Holds a PIMS widget's workspaces and connects their events to this class. The Workspaces
 * collection is created on first access and hooks itself, so adding a workspace subscribes to its
 * RequestAction and ReponseAction events and removing one unsubscribes. RequestAction goes to the
 * overridable OnWorkspaceRequestAction, which does nothing here. A Close response raises
 * CloseHanlder. OnCloseWidget asks every workspace whether it can close, and Log prefixes messages
 * with the widget's name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Main view model of a PIMS widget: holds its workspaces (the device and PC tabs), keeps one
    /// of them current and passes each workspace's response to OnWorkSpaceResponse.
    /// </summary>
    public abstract class PimsMainViewModelBase : ViewModelBase
    {
        protected IPimsWidget _widget;
        public ePIMSAppType PimsType = ePIMSAppType.Phonebook;
        private ObservableCollection<PimsWorkspaceViewModel> _workspaces;
        private PimsWorkspaceViewModel _currentWorkspace;

        public event EventHandler CloseHanlder;

        /// <summary>
        /// Requests that arrived before the source was ready, replayed by the widget later.
        /// </summary>
        protected Queue<RequestedItem> RequestedQueue = new Queue<RequestedItem>();

        protected PimsMainViewModelBase(IPimsWidget pimsWidget)
        {
            _widget = pimsWidget;
        }

        public ObservableCollection<PimsWorkspaceViewModel> Workspaces
        {
            get
            {
                // The collection and its change handler are created together, so any workspace
                // added through this property gets its events wired. Adding to the _workspaces
                // field directly would skip this if the property had not yet been read.
                if (_workspaces == null)
                {
                    _workspaces = new ObservableCollection<PimsWorkspaceViewModel>();
                    _workspaces.CollectionChanged += OnWorkspacesChanged;
                }
                return _workspaces;
            }
        }

        public PimsWorkspaceViewModel CurrentWorkspace
        {
            get { return _currentWorkspace; }
            set
            {
                _currentWorkspace = value;
                OnPropertyChanged("CurrentWorkspace");
            }
        }

        public void SetActiveWorkspace(PimsWorkspaceViewModel workspace)
        {
            // A null workspace, or one not in the collection, is ignored and the current workspace
            // stays as it was. The public CurrentWorkspace setter does no such check.
            if (workspace == null || !Workspaces.Contains(workspace))
            {
                return;
            }
            CurrentWorkspace = workspace;
        }

        public PimsWorkspaceViewModel GetTheOtherOne(PimsWorkspaceViewModel workspace)
        {
            // Returns the workspace's own _theOther field, so a null argument gives null instead
            // of an exception.
            return workspace == null ? null : workspace._theOther;
        }

        /// <summary>
        /// True lets the widget close; false keeps it open while a workspace still works.
        /// </summary>
        public virtual bool OnCloseWidget()
        {
            // One workspace that cannot close is enough to keep the widget open. With no
            // workspaces the loop does nothing and the result is true.
            foreach (PimsWorkspaceViewModel workspace in Workspaces)
            {
                if (!workspace.CanClose)
                {
                    return false;
                }
            }
            return true;
        }

        public void RaiseClose()
        {
            // The delegate is copied first so that a handler removed between the null check and
            // the call cannot leave a null to invoke.
            EventHandler handler = CloseHanlder;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Receives each workspace's RequestAction (Load, Save, Close between the two tabs); the
        /// widget decides how the other tab answers.
        /// </summary>
        public virtual void OnWorkspaceRequestAction(object sender, EventArgs e)
        {
        }

        protected virtual void OnWorkSpaceResponse(object sender, EventArgs e)
        {
            PimsWorkspaceViewModel.LocalEventArgs le = e as PimsWorkspaceViewModel.LocalEventArgs;
            // Only a response whose arguments are LocalEventArgs with the Close action closes the
            // widget. Any other response is ignored here.
            if (le != null && le.action == PimsWorkspaceViewModel.ActionType.Close)
            {
                RaiseClose();
            }
        }

        private void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e)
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
        }

        protected void Log()
        {
            Log(string.Empty);
        }

        protected void Log(string msg)
        {
            // A missing widget is logged under a fixed placeholder name, so a message "x" becomes
            // "[_widget(null)] x", written at level 3.
            string widgetName = _widget != null ? _widget.PimsEnv._widgetName : "_widget(null)";
            OBRARENLogger.Log(string.Format("[{0}] {1}", widgetName, msg), 3);
        }
    }
}
