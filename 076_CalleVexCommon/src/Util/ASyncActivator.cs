/*
 * Runs a delegate on a thread-pool thread while the calling UI thread keeps pumping messages in a
 * nested dispatcher frame. This gives the caller a blocking call that still returns the result and
 * keeps windows responsive. MethodCall wraps the delegate in a MethodFrame, queues its
 * MethodThread and pushes the frame. The worker then posts OnThreadComplete back to the UI thread
 * to end that frame. Calls from any other thread run the delegate inline.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace CalleVex.Common.Util
{
    public class ASyncActivator
    {
        public delegate object VoidMethod();

        /// <summary>
        /// Number of UI-thread MethodCall invocations currently waiting in a nested frame, changed
        /// atomically.
        /// </summary>
        private static int _callCount;

        /// <summary>
        /// Must be paired with ExitLock on the same thread, since Monitor requires the owning
        /// thread to release.
        /// </summary>
        public static void EnterLock(object obj)
        {
            Monitor.Enter(obj);
        }

        public static void ExitLock(object obj)
        {
            Monitor.Exit(obj);
        }

        /// <summary>
        /// Uses the parameterless constructor; a null type yields null instead of throwing.
        /// </summary>
        public static object CreateInstance(Type instanceType)
        {
            return MethodCall(new VoidMethod(() =>
            {
                if(instanceType != null)
                {
                    return Activator.CreateInstance(instanceType);
                }
                return null;
            }));
        }

        public static object MethodCall(VoidMethod method)
        {
            return MethodCall(method, "MultiThread Method");
        }

        public static object MethodCall(VoidMethod method, string methodSummary)
        {
            if (method == null)
            {
                return null;
            }

            // Only the application's UI thread takes the nested-frame path; threads without a
            // dispatcher fall through to the inline call.
            if (Dispatcher.FromThread(Thread.CurrentThread) == Application.Current.Dispatcher)
            {
                Interlocked.Increment(ref _callCount);

                MethodFrame frame = new MethodFrame();

                frame.MethodSummary = methodSummary;
                frame.VoidMethod = method;

                try
                {
                    // Marks the thread modal while the nested frame runs; the finally block pops
                    // it even if PushFrame throws.
                    ComponentDispatcher.PushModal();

                    // Assigned before queuing the work item, because the completion callback
                    // clears this frame's Continue flag.
                    frame.MethodDispatcherFrame = new DispatcherFrame();

                    ThreadPool.QueueUserWorkItem(frame.MethodThread);

                    // Blocks here processing dispatcher messages until OnThreadComplete sets
                    // Continue to false.
                    Dispatcher.PushFrame(frame.MethodDispatcherFrame);
                }
                finally
                {
                    ComponentDispatcher.PopModal();
                }

                Interlocked.Decrement(ref _callCount);

                return frame.ReturnObject;
            }

            // Off the UI thread there is nothing to keep responsive, so the delegate runs
            // synchronously.
            return method();
        }

        #region inner-class
        internal class MethodFrame
        {
            public string MethodSummary
            {
                get;
                set;
            }

            public DispatcherFrame MethodDispatcherFrame
            {
                get;
                set;
            }

            public VoidMethod VoidMethod
            {
                get;
                set;
            }

            private object _returnObject;
            public object ReturnObject
            {
                get { return _returnObject; }
            }

            #region MethodThread
            public void MethodThread(object obj)
            {
                try
                {
                    if (VoidMethod != null)
                    {
                        _returnObject = VoidMethod();
                    }
                }
                catch (Exception ex)
                {
                    // Raises the worker's exception on the UI thread instead of on the pool
                    // thread; ReturnObject stays null in that case.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(() => { throw ex; }));
                }
                finally
                {
                    // Queued from finally, so the nested frame ends whether or not the delegate
                    // threw.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, 
                        new Action(OnThreadComplete));
                }
            }
            #endregion

            public void OnThreadComplete()
            {
                // Clearing Continue makes Dispatcher.PushFrame return inside MethodCall.
                MethodDispatcherFrame.Continue = false;
                MethodDispatcherFrame = null;
            }
        }
        #endregion inner-class
    }
}
