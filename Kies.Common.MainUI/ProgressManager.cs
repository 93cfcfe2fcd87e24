/*
 * Keeps an observable list of task providers and changes it only through Run, so that list work
 * happens on the dispatcher's thread, while Registered and DeRegistered are raised afterwards on
 * the caller's thread. Registering a provider hooks its Completed and Aborted events. Those
 * handlers set the provider's status and deregister it, which unhooks both events again. A message
 * is registered as its own provider that shows no value and no abort button.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Kies.Interface.MainUI;

namespace Kies.Common.MainUI
{
    /// <summary>
    /// A message shown in the progress list, with no progress of its own.
    /// </summary>
    public class MessageTaskProvider : TaskProvider
    {
        public MessageTaskProvider(string message)
        {
            Title = message;
            IsShowValue = false;
            IsShowAbortButton = false;
        }
    }

    /// <summary>
    /// The host's progress list (IPluginHost.ProgressManager): registered tasks stay in its list,
    /// changed on the UI dispatcher, until they complete or abort, or until they are deregistered; a
    /// task registered with delayRemoved stays after it completes until it is deregistered.
    /// </summary>
    public class ProgressManager : IProgressManager
    {
        private readonly Dispatcher _dispatcher;
        private readonly ObservableCollection<ITaskProvider> _tasks = new ObservableCollection<ITaskProvider>();

        public event Action<ITaskProvider> Registered;
        public event Action<ITaskProvider> DeRegistered;

        public ProgressManager(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        private void Run(Action action)
        {
            // With no dispatcher, or when already on its thread, the action runs at once;
            // otherwise Invoke blocks until the dispatcher has run it, so the flags set inside the
            // lambdas below are final when they are read after Run.
            if (_dispatcher == null || _dispatcher.CheckAccess())
                action();
            else
                _dispatcher.Invoke(DispatcherPriority.Normal, action);
        }

        public bool RegisterTask(ITaskProvider provider)
        {
            return RegisterTask(provider, false);
        }

        public bool RegisterTask(ITaskProvider provider, bool delayRemoved)
        {
            if (provider == null)
                return false;

            bool added = false;
            Run(() =>
            {
                // A provider already in the list is left as it is, so its handlers are not added a
                // second time, and false is returned.
                if (_tasks.Contains(provider))
                    return;
                provider.IsDelayRemoved = delayRemoved;
                provider.Completed += Provider_Completed;
                provider.Aborted += Provider_Aborted;
                _tasks.Add(provider);
                added = true;
            });
            // Raised outside Run, so listeners run on the calling thread, which need not be the
            // dispatcher's.
            if (added && Registered != null)
                Registered(provider);
            return added;
        }

        public bool DeRegisterTask(ITaskProvider provider)
        {
            if (provider == null)
                return false;

            bool removed = false;
            Run(() =>
            {
                // Handlers are dropped even for a provider that is not in the list; removing a
                // handler that was never added does nothing.
                provider.Completed -= Provider_Completed;
                provider.Aborted -= Provider_Aborted;
                removed = _tasks.Remove(provider);
            });
            if (removed && DeRegistered != null)
                DeRegistered(provider);
            return removed;
        }

        public void RegisterMessage(string message)
        {
            RegisterMessage(message, false);
        }

        public ITaskProvider RegisterMessage(string message, bool delayedRemoval)
        {
            MessageTaskProvider provider = new MessageTaskProvider(message);
            RegisterTask(provider, delayedRemoval);
            return provider;
        }

        private void Provider_Completed(ITaskProvider provider)
        {
            // With IsDelayRemoved the task stays in the list, marked Complete, until someone calls
            // DeRegisterTask.
            provider.TaskStatus = TaskStatus.Complete;
            if (!provider.IsDelayRemoved)
                DeRegisterTask(provider);
        }

        private void Provider_Aborted(ITaskProvider provider)
        {
            provider.TaskStatus = TaskStatus.Cancel;
            // An aborted task is removed even when it was registered with delayRemoved.
            DeRegisterTask(provider);
        }

        /// <summary>
        /// At the host's end every task still running is aborted and the list is emptied.
        /// </summary>
        public void ShutDown()
        {
            List<ITaskProvider> tasks = new List<ITaskProvider>();
            // Works on a copy because each DeRegisterTask call removes from _tasks during the
            // loop; if Abort raises Aborted, the provider is already gone and the DeRegisterTask
            // that follows returns false.
            Run(() => tasks.AddRange(_tasks));
            foreach (ITaskProvider provider in tasks)
            {
                if (provider.TaskStatus != TaskStatus.Complete)
                    provider.Abort();
                DeRegisterTask(provider);
            }
        }
    }
}
