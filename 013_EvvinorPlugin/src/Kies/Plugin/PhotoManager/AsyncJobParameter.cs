using System;
using System.Collections.Generic;
using Kies.Interface.MainUI;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// One background job over a list of items for AsyncJobHelper: the items, what is done to
    /// each, what runs once all are done, and the texts of its progress entry.
    /// </summary>
    public class AsyncJobParameter<TItem>
    {
        public AsyncJobParameter(IEnumerable<TItem> items, Action<ITaskProvider, TItem> jobFunction, Action<ITaskProvider> completeFunction)
        {
            Items = items;
            JobFunction = jobFunction;
            RotationCompleteFunction = completeFunction;
        }

        public IEnumerable<TItem> Items { get; private set; }
        public Action<ITaskProvider, TItem> JobFunction { get; private set; }
        public Action<ITaskProvider> RotationCompleteFunction { get; private set; }
        public ITaskProvider TaskProvider { get; set; }

        public string Message { get; set; }
        public string EndMessage { get; set; }
        public string AbortMessage { get; set; }
        public bool IsIndeterminate { get; set; }
        public bool IsShowCancelButton { get; set; }
    }

    /// <summary>
    /// A progress entry that remembers that the user aborted it, so the job stops before its next
    /// item.
    /// </summary>
    public class AsyncJobTaskProvider : TaskProvider
    {
        public AsyncJobTaskProvider()
        {
            Aborted += provider => IsJobCanceled = true;
        }

        public bool IsJobCanceled { get; private set; }
    }
}
