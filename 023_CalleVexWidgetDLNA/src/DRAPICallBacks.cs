/*
 * Bridges native renderer callbacks to managed code. registerCallbackFunctions hands DRAPI one
 * static delegate per command, and each callback answers in place, rejects the request with -1, or
 * wraps it in a DmrMessage. Position queries are answered synchronously by writing the player's
 * position and duration back into the native struct. The other accepted commands go onto a shared
 * queue under its lock, where a background worker runs them one at a time, so the native caller
 * returns without waiting for playback work. The worker exits when it finds the queue empty, and a
 * later EnqueueMessage starts a new one.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using CalleVex.Widget.DLNA.DMR;

namespace CalleVex.Widget.DLNA
{
    public class DRAPICallBacks
    {
        #region Memeber Variable
        /// <summary>
        /// Read by CallbackGetPosInfo. While it is TS_TRANSITIONING, position requests leave the
        /// native struct untouched.
        /// </summary>
        public static dmr_avts_tstate_t g_ts = dmr_avts_tstate_t.TS_STOPPED;
        /// <summary>
        /// These static fields keep every delegate reachable for the life of the process, including
        /// after it is handed to DMR_REGISTER_CALLBACK.
        /// </summary>
        public static dmr_callback callbackGetPosInfo = new dmr_callback(CallbackGetPosInfo);
        public static dmr_callback callbackNext = new dmr_callback(CallbackNext);
        public static dmr_callback callbackPause = new dmr_callback(CallbackPause);
        public static dmr_callback callbackPlay = new dmr_callback(CallbackPlay);
        public static dmr_callback callbackPrev = new dmr_callback(CallbackPrev);
        public static dmr_callback callbackSeek = new dmr_callback(CallbackSeek);
        public static dmr_callback callbackSetAvtUri = new dmr_callback(CallbackSetAvtUri);
        public static dmr_callback callbackSetPlayMode = new dmr_callback(CallbackSetPlayMode);
        public static dmr_callback callbackStop = new dmr_callback(CallbackStop);
        public static dmr_callback callbackMessage = new dmr_callback(CallbackMessage);
        public static dmr_callback callbackHand = new dmr_callback(CallbackHand);
        public static dmr_callback callbackMute = new dmr_callback(CallbackMute);
        public static dmr_callback callbackPresets = new dmr_callback(CallbackPresets);
        public static dmr_callback callbackVolume = new dmr_callback(CallbackVolume);
        public static dmr_callback callbackZoom = new dmr_callback(CallbackZoom);

        static DRAPICallBacks _instance = null;

        /// <summary>
        /// A non-generic Queue, locked on itself, shared between the callback threads that enqueue
        /// and the worker thread that dequeues.
        /// </summary>
        static Queue MessageQueue = new Queue();
        /// <summary>
        /// This initial thread is never started here. IsAlive is false for it, so the first
        /// StartMessageExecution replaces it with a started one.
        /// </summary>
        static Thread MessageExeThread = new Thread(ExecuteCallbackRun)
        { IsBackground = true, Priority = ThreadPriority.AboveNormal };
        #endregion
        #region Memeber Call back Entry
        public int NPosition
        {
            get { return _nPosition; }
            set { _nPosition = value; }
        }
        private int _nPosition = 0;
        public static DRAPICallBacks Instance
        {
            get
            {
                // Created on the first read of Instance and reused after that.
                if (_instance == null)
                {
                    _instance = new DRAPICallBacks();
                }
                return _instance;
            }
        }

        #endregion
        #region callbacks
        enum _enCallbackAction
        {
            ActionPlay,
            ActionPause,
            ActionStop,
            ActionMute,
            ActionVolume,
            ActionSeek,
            ActionNone
        };

        public static int CallbackGetPosInfo(IntPtr data)
        {
            try
            {
                    // During a transition the struct is not written, but 0 is still returned.
                    if (g_ts != dmr_avts_tstate_t.TS_TRANSITIONING)
                    {
                        track_info_t trackInfo = (track_info_t)Marshal.PtrToStructure(data, typeof(track_info_t));
                        // MediaPosition is scaled by MediaDuration. For example, a duration of 200
                        // with a MediaPosition of 0.25 gives (int)50; the cast truncates any
                        // fraction.
                        trackInfo.currentPosition = (int)(PlayerManager.Instance.PlayerInfo.MediaDuration * PlayerManager.Instance.PlayerInfo.MediaPosition);
                        trackInfo.MediaDuration = (int)PlayerManager.Instance.PlayerInfo.MediaDuration;
                        // Copies the updated struct back over the caller's memory. The true
                        // argument frees the old struct's fields first.
                        Marshal.StructureToPtr(trackInfo, data, true);
                    }
              }
            catch (Exception)
            { 
            }

            // Returns 0 whether the write happened, was skipped, or threw.
            return 0;
        }

        public static int CallbackNext(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrNextMsgExe()));
            return 0;
        }

        public static int CallbackPause(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrPauseMsgExe()));
            return 0;
        }

        public static int CallbackPlay(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrPlayMsgExe()));
            return 0;
        }

        public static int CallbackPrev(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrPrevMsgExe()));
            return 0;
        }

        public static int CallbackSeek(IntPtr data)
        {
            // PtrToStructure makes a managed copy, so the queued message carries its own values
            // and never reads data after this callback returns.
            dmr_avts_param_t avtsParam = (dmr_avts_param_t)Marshal.PtrToStructure(data, typeof(dmr_avts_param_t));
            EnqueueMessage(new DmrMessage(new DmrSeekMsgExe(avtsParam)));
            return 0;
        }

        public static int CallbackSetAvtUri(IntPtr data)
        {
            dmr_avts_param_t avtsParam = (dmr_avts_param_t)Marshal.PtrToStructure(data, typeof(dmr_avts_param_t));
            EnqueueMessage(new DmrMessage(new DmrSetAvtUriMsgExe(avtsParam)));
            return (0);
        }

        public static int CallbackSetPlayMode(IntPtr data)
        {
            dmr_avts_param_t avtsParam = (dmr_avts_param_t)Marshal.PtrToStructure(data, typeof(dmr_avts_param_t));
            // Enqueues under the same lock but does not call StartMessageExecution. The message
            // therefore runs when a worker is already draining the queue, or when a later
            // EnqueueMessage starts one.
            lock (MessageQueue)
            {
                MessageQueue.Enqueue(new DmrMessage(new DmrSetPlayModeMsgExe(avtsParam)));
            }
            return 0;
        }

        public static int CallbackStop(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrStopMsgExe()));
            return 0;
        }

        public static int CallbackMessage(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrMessageMsgExe()));
            return 0;
        }

        public static int CallbackHand(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrHandMsgExe()));
            return 0;
        }

        public static int CallbackMute(IntPtr data)
        {
            try
            {
                dmr_rparam_t dmr = (dmr_rparam_t)Marshal.PtrToStructure(data, typeof(dmr_rparam_t));

                // Any command other than R_MUTE is rejected with -1 and nothing is queued.
                if (dmr.cmd != (int)d_cmd_t.R_MUTE)
                {
                    Global.DebugLog("뮤트가 아님");
                    return -1;
                }

                // Only dir 1 together with vflag 2 queues a mute; every other pair returns -1.
                if (dmr.dir == 1 && dmr.vflag == 2)
                {
                    EnqueueMessage(new DmrMessage(new DmrMuteMsgExe()));
                    return 0;
                }
                else
                {
                    Global.DebugLog("Invalid Paramter");
                    return -1;
                }
            }  
            catch (Exception e) 
            { 
                Global.DebugLog(e.ToString()); 
            }
            // Reached only after an exception was logged, which reports 0 just like success.
            return 0;
        }

        public static int CallbackPresets(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrPresetsMsgExe()));
            return 0;
        }

        public static int CallbackVolume(IntPtr data)
        {
            try
            {
                dmr_rparam_t dmr = (dmr_rparam_t)Marshal.PtrToStructure(data, typeof(dmr_rparam_t));


                if (dmr.cmd != (int)d_cmd_t.R_VOL)
                {
                    return -1;
                }

                // dir 0 or 1 is accepted, and the whole struct is passed to the message so it can
                // read the remaining fields later.
                if(dmr.dir == 1 || dmr.dir == 0)
                { 
                    EnqueueMessage(new DmrMessage(new DmrVolumeMsgExe(dmr)));
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e) 
            { Global.DebugLog(e.ToString()); }
            return 0;
        }

        public static int CallbackZoom(IntPtr data)
        {
            EnqueueMessage(new DmrMessage(new DmrZoomMsgExe()));
            return 0;
        }

        #endregion


        #region Print
        public static void print_dmr_rparam_t(dmr_rparam_t param)
        {
            try
            {
                Global.DebugLog("dmr_rparam_t -----------------------");
                Global.DebugLog("cmd    :" + param.cmd);
                Global.DebugLog("type   :" + param.type);
                Global.DebugLog("dir    :" + param.dir);
                Global.DebugLog("inst_id:" + param.inst_id);
                Global.DebugLog("channel:" + param.channel);
                Global.DebugLog("vflag  :" + param.vflag);
                Global.DebugLog("val_us :" + param.val.us);
                Global.DebugLog("val_s  :" + param.val.s);
                Global.DebugLog("val_b  :" + param.val.b);
                // val.str is read as a UTF-16 string from the pointer held in the struct.
                Global.DebugLog("val_str:" + Marshal.PtrToStringUni(param.val.str));
                Global.DebugLog("s2     :" + param.cmd);
            }
            catch (Exception e) { Global.DebugLog(e.ToString()); }
        }

        public static void print_dmr_avts_param_t(dmr_avts_param_t param, string state)
        {
            try
            {
                Global.DebugLog("DMR STATE = " + state);

            }
            catch (Exception e) { Global.DebugLog(e.ToString()); }
        }

        #endregion

        #region registerCallbackFunctions

        public static derr registerCallbackFunctions(DRAPI drapi)
        {
            // ret is overwritten by each registration, so the value returned is that of the last
            // call (D_SET_ZOOM_RATIO). If an exception occurs, the remaining registrations are
            // skipped and the last assigned value is returned.
            derr ret = derr.DRERR_NO_ERROR;

            try
            {
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_GET_POS_INFO, callbackGetPosInfo);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_NEXT, callbackNext);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_PAUSE, callbackPause);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_PLAY, callbackPlay);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_PREV, callbackPrev);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_SEEK, callbackSeek);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_SET_AVT_URI, callbackSetAvtUri);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_SET_PLAY_MODE, callbackSetPlayMode);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.A_STOP, callbackStop);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.M_MESSAGE, callbackMessage);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.D_HAND, callbackHand);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.R_MUTE, callbackMute);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.R_PRESETS, callbackPresets);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.R_VOL, callbackVolume);
                ret = drapi.DMR_REGISTER_CALLBACK(d_cmd_t.D_SET_ZOOM_RATIO, callbackZoom);
            }

            catch (Exception e) { Global.DebugLog(e.ToString()); }

            return ret;
        }

        #endregion

        #region Message Execute Thread Action

        /************
         * 스레드 로직
         * 1. 메시지 콜백 함수에서 Enqueue()
         * 2. Enqueue() 함수에서 StartMessageExecution() 호출
         * 3. StartMessageExecution() 에서 별도의 스레드를 생성하여 한큐씩 메서지를 실행            
        ************/

        /// <summary>
        /// 별도의 스레드를 생성하여 메시지 플레이어를 바로 호출하지 않고
        /// 메시지 큐에 보내서 처리하게 만든다.
        /// </summary>
        private static void EnqueueMessage(DmrMessage msg)
        {
            // Enqueuing and the worker check share one lock. The worker's empty-queue test and
            // exit therefore cannot fall between them and strand this message.
            lock (MessageQueue)
            {
                MessageQueue.Enqueue(msg);
                StartMessageExecution();
            }
        }

        /// <summary>
        /// 메시지 큐들이 실행될 수 있도록 쓰레드를 만든다.
        /// 만약 쓰레드가 이미 실행중이라면 알아서 프로세스가 죽도록 내비둔다.
        /// </summary>
        private static void StartMessageExecution()
        {
            // Called under the queue lock; a worker leaving its loop clears MessageExeThread under
            // the same lock, so a new worker is started for any message enqueued after that.
            if (MessageExeThread == null
                || !MessageExeThread.IsAlive)
            {
                // The dead or missing worker is dropped and a fresh background thread is started.
                // Only one worker runs at a time.
                MessageExeThread = null;
                MessageExeThread = new Thread(ExecuteCallbackRun)
                { IsBackground = true, Priority = ThreadPriority.AboveNormal };
                MessageExeThread.Start();
            }
        }

        /// <summary>
        /// 메시지 큐에서 하나씩 메시지를 꺼내와서 실행한다.
        /// </summary>
        private static void ExecuteCallbackRun()
        {
            try
            {
                while (true)
                {
                    DmrMessage message;
                    // The lock is held only for the empty check and the dequeue, never while a
                    // message executes.
                    lock (MessageQueue)
                    {
                        if (MessageQueue.Count == 0)
                        {
                            // Clearing the field under the lock makes the next
                            // StartMessageExecution start a new worker immediately, even before
                            // this thread has fully exited.
                            MessageExeThread = null;
                            break;
                        }
                        // Anything that is not a DmrMessage becomes null and is skipped.
                        message = MessageQueue.Dequeue() as DmrMessage;
                    }
                    if (message != null)
                    {
                        // Runs outside the lock, so callbacks can keep enqueuing. Messages execute
                        // in FIFO order on this single thread.
                        message.Execute();
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from any message ends this worker and leaves MessageExeThread set.
                // Once the thread has exited, IsAlive is false, so the next EnqueueMessage starts
                // a replacement, and the remaining queued messages wait until then.
                Global.DebugLog("MessageQueue Error: " + e.Message);
            }
        }

        #endregion
    }
}
