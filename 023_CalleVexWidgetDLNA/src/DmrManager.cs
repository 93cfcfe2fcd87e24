/*
 * Owns one DRAPI instance behind a singleton created under a lock on the type. It exposes WPF
 * CommandBindings whose Executed handlers start the renderer, or stop and then terminate it. The
 * handlers run only once the bindings are added to an element's CommandBindings collection.
 */
using System;
using System.Windows.Input;

namespace CalleVex.Widget.DLNA
{
    class DmrManager
    {

        DRAPI drapi = new DRAPI();
        public DRAPI DMRHelper
        {
            get { return drapi; }
            set { drapi = value; }
        }

        private static DmrManager instance = null;
        public static DmrManager Instance
        {
            get
            {
                lock (typeof(DmrManager))
                {
                    if (instance == null)
                    {
                        instance = new DmrManager();
                    }
                    return instance;
                }
            }
        }


        /// <summary>
        /// Set here to DRAPI_STATE.DRAPI_STOPPED; this class does not change it in its own code.
        /// </summary>
        public DRAPI_STATE DmrState = DRAPI_STATE.DRAPI_STOPPED;


        public CommandBinding cb_DLNA_DRAPI_INIT_DRAPI = new CommandBinding(DLNACommands.CMD_DLNA_DRAPI_INIT_DRAPI);
        public CommandBinding cb_DLNA_DRAPI_DMR_START = new CommandBinding(DLNACommands.CMD_DLNA_DRAPI_DMR_START);
        public CommandBinding cb_DLNA_DRAPI_DMR_STOP = new CommandBinding(DLNACommands.CMD_DLNA_DRAPI_DMR_STOP);

        public DmrManager()
        {
            // Only the start and stop bindings get Executed handlers here.
            cb_DLNA_DRAPI_DMR_START.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DLNA_DRAPI_DMR_START);
            cb_DLNA_DRAPI_DMR_STOP.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DLNA_DRAPI_DMR_STOP);
        }

        public void CMD_HANDLER_DLNA_DRAPI_DMR_START(object sender, ExecutedRoutedEventArgs e)
        {
            derr ret = drapi.DMR_START();
        }

        public void CMD_HANDLER_DLNA_DRAPI_DMR_STOP(object sender, ExecutedRoutedEventArgs e)
        {
            derr ret = derr.DRERR_NO_ERROR;
            try
            {
                // Stop comes before terminate. Any exception from either call is logged, and ret
                // is not checked.
                ret = drapi.DMR_STOP();
                ret = drapi.DMR_TERMINATE();
            }
            catch (Exception ex)
            { Global.DebugLog(ex.ToString()); }
        }


    }
}
