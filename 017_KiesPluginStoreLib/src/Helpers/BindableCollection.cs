/*
 * An ObservableCollection that raises CollectionChanged on each subscriber's own thread. A handler
 * whose target is a WPF DispatcherObject runs synchronously through its Dispatcher at Send
 * priority, one whose target implements ISynchronizeInvoke runs through Invoke, and any other,
 * including a static handler with no target, runs directly on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Kies.Interface.Util;

namespace Kies.Plugin.StoreLib.Helpers
{
    [Serializable]
    public class BindableCollection<T> : ObservableCollection<T> 
    {
        public BindableCollection() : base()
        {
        }
        public BindableCollection(List<T> list) : base(list)
        {
        }
        /// <summary>
        /// A null list is logged rather than thrown, leaving an empty collection.
        /// </summary>
        public BindableCollection(IEnumerable<T> list)
        {
            if (list == null)
            {
                KiesLogger.Log("[BindableCollection] ArgumentOutOfRangeException(\"" + "The list parameter cannot be null." + "\")");
            }

            if (list != null)
            {
                foreach (T item in list)
                {
                    // Adding through Items fills the collection without raising change
                    // notifications.
                    Items.Add(item);
                }
            }
        }

        #region CollectionChanged constomizing

        /// <summary>
        /// The event is overridden so OnCollectionChanged can walk its own invocation list.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                using (BlockReentrancy())
                {
                    foreach (NotifyCollectionChangedEventHandler handler in CollectionChanged.GetInvocationList())
                    {
                        var dispatcherObject = handler.Target as DispatcherObject;
                        var synchronizeInvoke = handler.Target as ISynchronizeInvoke;

                        // Both Invoke calls block, so the modifying thread waits until that
                        // handler has finished on its thread.
                        if (dispatcherObject != null)
                            dispatcherObject.Dispatcher.Invoke(DispatcherPriority.Send, (ThreadStart)(() => handler(this, e)));
                        else if (synchronizeInvoke != null)
                            synchronizeInvoke.Invoke(handler, new object[] { this, e });
                        else
                            handler(this, e);
                    }
                }
            }
        }
        #endregion         
    }
}
