using System;
using System.Threading;

namespace App_IPC
{
    /// <summary>
    /// This class created a thread which continuously check for queue to be filled
    /// with responce data and this thread modifies the event based on this responce
    /// data so that the linked event handler can be invoked.
    /// This class also handles the parsing operation of the responce data.
    /// </summary>
    public class RespDispatcher
    {
        /// <summary>
        /// These fields are static, so InitDispatcher starts at most one dispatcher thread until
        /// DeinitDispatcher runs.
        /// </summary>
        private static Boolean started = false;
        private static Thread readQueuethread = null;

        protected RespDispatcher() { }

        /// <summary>
        /// This function initiates the dispatcher to kick of the 
        /// threads defined in this class to parse the responces 
        /// from the service application.
        /// @return : returns true if the dispatcher was started,
        ///      false if it was already running
        /// </summary>
        public static Boolean InitDispatcher()
        {
            if (false == started)
            {
                started = true;
                // This is a foreground thread, so it keeps the process running until
                // DeinitDispatcher stops it.
                readQueuethread = new Thread(new ThreadStart(new RespDispatcher().ReadQueueThread));
                readQueuethread.Start();
                return true;
            }

            return false;
        }

        /// <summary>
        /// This function deinitaites the the dispatcher to kill
        /// the respective threads defined in this class to 
        /// stop parsing the responces from the service application.
        /// </summary>
        public static void DeinitDispatcher()
        {
            // InitDispatcher must have run first, or readQueuethread is null.
            readQueuethread.Abort();
            started = false;
            readQueuethread = null;
        }

        public delegate void RespEventListener(IPC_Message ipc_rspMsg);
        public static event RespEventListener Response;

        protected static void OnResponse(IPC_Message ipc_rspMsg)
        {
            // Handlers run on the dispatcher thread, one response at a time.
            if (null != Response)
            {
                Response(ipc_rspMsg);
            }            
        }

        private void ReadQueueThread()
        {
            RespMsgQueue rspMsgQue = new RespMsgQueue();
            MsgHdler msgHdle = new MsgHdler();
            IPC_Message reqMsg;
            // RespMsgQueue and ReqDataList hold their data in static fields, so these new
            // instances share state with the ones used elsewhere.
            ReqDataList listReqMsg = new ReqDataList();

            while (true)
            {
                // Blocks until a response is queued. Null comes back only when Dequeue caught an
                // exception.
                string str = rspMsgQue.Dequeue();

                if (null == str)
                {                    
                    continue;
                }
                IPC_Message ipc_rspMsg = msgHdle.ParseResponseMsg(str);
                System.Console.WriteLine("APP_IPC : Dispached Data is {0}", str);

                // ipc_rspMsg is the MsgHdler's reused object, valid only until the next parse. A
                // pending request with the same ID is removed and cleaned after the handlers have
                // run.
                if (listReqMsg.Search(ipc_rspMsg.GetRequestID()))
                {
                    reqMsg = listReqMsg.Remove(ipc_rspMsg.GetRequestID());
                    OnResponse(ipc_rspMsg);
                    reqMsg.Clean();
                }
                else
                {
                    OnResponse(ipc_rspMsg);
                }
            }
        }
    }
}
