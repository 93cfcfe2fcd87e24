/*
 * Runs one job over a sequence of items on its own thread and reports progress through a task
 * provider registered with the progress manager, while the photo view model shows a loading
 * animation. BeginAsyncJob creates the provider, attaches the Aborted and Completed handlers and
 * stores the provider on the parameter before the worker starts. The worker updates the percentage
 * before each item, stops early when the job is canceled and logs each item's failure without
 * stopping the loop. It then sets the end title, completes the provider, runs the completion
 * callback and deregisters the provider in a finally block. Either provider event detaches both
 * handlers and hides the loading animation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

using Kies.Interface.MainUI;
using Kies.Interface.Util;
using System.Linq;

namespace Kies.Plugin.PhotoManager
{
    #region AsycJobHelper
    /// <summary>
    /// The fields are set once in the constructor and then read from the worker thread.
    /// </summary>
    internal sealed class AsyncJobHelper<TItem>
    {
        IProgressManager _progressManager;
        PhotoManagerVM _photoManagerVM;

        public AsyncJobHelper(IProgressManager progressManager, PhotoManagerVM photoMgrVm)
        {
            _progressManager = progressManager;
            _photoManagerVM = photoMgrVm;
        }

        /// <summary>
        /// Both handlers are removed here, so a provider that completes does not also reach this
        /// helper through a later Aborted event, and the reverse.
        /// </summary>
        void TaskProvider_Completed(ITaskProvider obj)
        {
            if (obj != null)
            {
                obj.Aborted -= TaskProvider_Aborted;
                obj.Completed -= TaskProvider_Completed;
                _photoManagerVM.ShowLoadingAnimation = false;
            }
        }

        void TaskProvider_Aborted(ITaskProvider obj)
        {
            if (obj != null)
            {
                obj.Aborted -= TaskProvider_Aborted;
                obj.Completed -= TaskProvider_Completed;
                _photoManagerVM.ShowLoadingAnimation = false;
            }
        }

        /// <summary>
        /// Max is 100 because the worker reports progress as a whole percentage.
        /// </summary>
        ITaskProvider CreateTask(AsyncJobParameter<TItem> jobParam)
        {
            ITaskProvider taskProvider = new AsyncJobTaskProvider()
            {
                Title = jobParam.Message,
                IsIndeterminate = jobParam.IsIndeterminate,
                Max = 100
            };
            taskProvider.Aborted += TaskProvider_Aborted;
            taskProvider.Completed += TaskProvider_Completed;
            return taskProvider;
        }

        /// <summary>
        /// The provider has to be on jobParam before Start, because the worker reads
        /// jobParam.TaskProvider straight away. The new thread is a foreground thread, so the
        /// process waits for the job to finish.
        /// </summary>
        public void BeginAsyncJob(AsyncJobParameter<TItem> jobParam)
        {
            jobParam.TaskProvider = CreateTask(jobParam);

            Thread thread = new Thread(AsyncJobWorker);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(jobParam);
        }

        /// <summary>
        /// The parameter arrives as object from Thread.Start; if it is not an AsyncJobParameter of
        /// this item type, the worker does nothing.
        /// </summary>
        void AsyncJobWorker(object param)
        {
            AsyncJobParameter<TItem> jobParam = param as AsyncJobParameter<TItem>;
            if (jobParam != null)
            {
                try
                {
                    _photoManagerVM.ShowLoadingAnimation = true;
                     this._progressManager.RegisterTask(jobParam.TaskProvider);

                    IEnumerable<TItem> rows = jobParam.Items;
                    AsyncJobTaskProvider asyncJobTaskProvider = jobParam.TaskProvider as AsyncJobTaskProvider;
                    int count = rows.Count();

                    for (int i = 0; i < count; i++)
                    {
                        // Cancellation is checked before each item, so an item already in progress
                        // finishes. After the break the end message, Complete and the completion
                        // callback still run.
                        if (asyncJobTaskProvider != null && asyncJobTaskProvider.IsJobCanceled == true)
                            break;

                        // Doubles avoid integer division. For 4 items, i = 0..3 gives 0, 25, 50
                        // and 75, so the loop never reports 100 itself.
                        int per = (int)(((double)i / (double)count) * 100);

                        jobParam.TaskProvider.Current = per;
                        if (jobParam.JobFunction != null)
                        {
                            // Items are fetched by index, and null items are skipped without
                            // calling the job.
                            var r = rows.ElementAtOrDefault(i);
                            if (r != null)
                            {
                                try
                                {
                                    // A failing item is logged and the loop moves on to the next
                                    // one.
                                    jobParam.JobFunction(jobParam.TaskProvider, r);
                                }
                                catch (Exception ex)
                                {
                                    KiesLogger.Log(ex.ToString());
                                }
                            }
                        }
                    }

                    jobParam.TaskProvider.Title = jobParam.EndMessage;
                    jobParam.TaskProvider.Complete();
                    if (jobParam.RotationCompleteFunction != null)
                    {
                        // The completion callback runs on the worker thread after Complete.
                        jobParam.RotationCompleteFunction(jobParam.TaskProvider);
                    }

                }
                catch (Exception ex)
                {
                    KiesLogger.Log(ex.ToString());
                }
                finally
                {
                    // The provider is deregistered even when an exception was logged above.
                    _progressManager.DeRegisterTask(jobParam.TaskProvider);
                }
            }
        }
    }
    #endregion AsycJobHelper
}
