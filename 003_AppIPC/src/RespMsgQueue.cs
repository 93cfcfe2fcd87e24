using System;
using System.Collections;
using System.Threading;


namespace App_IPC
{
    /// <summary>
    /// This class creates a static queue to store all the responces recieved
    /// from the ThreadServer and respective thread manipulates this queue to
    /// en- or de-queue the responces 
    /// </summary>
    public class RespMsgQueue
    {
        /// <summary>
        /// This field is static, so all instances share one queue. Enqueue and Dequeue lock on it
        /// and signal through Monitor.
        /// </summary>
        private static Queue queueSync = Queue.Synchronized(new Queue());
        public RespMsgQueue() { }

        /// <summary>
        /// This function en-queues the responces
        /// </summary>
        public void Enqueue(string respMsg)
        {
            lock (queueSync)
            {
                queueSync.Enqueue(respMsg);
                // Wakes one thread waiting in Dequeue.
                Monitor.Pulse(queueSync);
            }
        }

        /// <summary>
        /// This function de-queues the responces
        /// </summary>
        public string Dequeue()
        {
            // Any caught exception leaves respMsg null, so null is returned.
            string respMsg = null;
            try
            {
                lock (queueSync)
                {
                    // The loop rechecks the count after waking, because another consumer may
                    // already have taken the item.
                    while (0 == queueSync.Count)
                    {
                        Monitor.Wait(queueSync);
                    }
                    respMsg = (string)queueSync.Dequeue();
                }
            }
            catch (Exception ex)
            {
                if (ex is System.InvalidOperationException)
                {
                    return null;
                }
            }

            return respMsg;
        }
    }
}
