/*
 * Wraps a native renderer library through P/Invoke, exposing its calls as instance methods and
 * holding the constants they use. The static apiStatus records the last lifecycle step. DMR_INIT,
 * DMR_START, DMR_STOP and DMR_TERMINATE each set it, and because it is static, every DRAPI
 * instance shares it. The AVTS transport-state, render-status, media-info and position updates
 * reach native code only while apiStatus is DRAPI_START, so a caller needs DMR_INIT and then
 * DMR_START before those updates take effect. The other wrappers forward at any time.
 */
using System.Runtime.InteropServices;
using System;

namespace CalleVex.Widget.DLNA
{
    public class DRAPI
    {

        #region Consts
        /// <summary>
        /// Name of the native library; each DllImport below repeats this literal instead of
        /// referring to the constant.
        /// </summary>
        public const string DLL_DMR_NAME = "libpin3_dll.dll";

        /// <summary>
        /// Direction values; the utility DMR_UPDATE_RCS_VALUE always sends D_SET in rp.dir.
        /// </summary>
        public const int D_SET = 1;
        public const int D_GET = 2;

        public const int D_RED = 1;
        public const int D_GREEN = 2;
        public const int D_BLUE = 3;

        public const int D_HORI = 1;
        public const int D_VERT = 2;
        /***********/
        /* AUDIO   */
        /***********/
        public const int CH_MASTER = 0;
        /// <summary>
        /// Audio channel numbers. DMR_INIT builds its channel table from CH_MASTER, CH_LF and
        /// CH_RF, and the RCS utility always targets CH_MASTER.
        /// </summary>
        public const int CH_LF = 1;
        public const int CH_RF = 2;
        public const int CH_CF = 3;
        public const int CH_LFE = 4;
        public const int CH_LS = 5;
        public const int CH_RS = 6;
        public const int CH_LFC = 7;
        public const int CH_RFC = 8;
        public const int CH_SD = 9;
        public const int CH_SL = 10;
        public const int CH_SR = 11;
        public const int CH_T = 12;
        public const int CH_B = 13;

        public const string DEF_PRESETS = "FactoryDefaults,InstallationDefaults";
        public const string DEF_PLAYMODE = "NORMAL";

        public const int RS_BRIGHTNESS = 0;
        public const int RS_CONTRAST = 1;
        public const int RS_SHARPNESS = 2;

        /*--------------------------------*/
        /* STATE BEGIN                    */
        /*--------------------------------*/

        public static DRAPI_STATUS apiStatus = DRAPI_STATUS.DRAPI_NONE;

        /// <summary>
        /// Volume range. DMR_INIT starts every channel at MAX_DMVOLUME and reports it as
        /// rs.vol_max.
        /// </summary>
        public const int MAX_DMVOLUME = 100;
        public const int MIN_DMVOLUME = 0;

        /// <summary>
        /// Comma-separated DLNA protocolInfo entries, each in the form
        /// protocol:network:mime-type:extra. DMR_INIT passes this list to dmr_init.
        /// </summary>
        public const string protocol_info = "http-get:*:image/jpeg:DLNA.ORG_PN=JPEG_SM," +
                                             "http-get:*:image/jpeg:DLNA.ORG_PN=JPEG_LRG," +
                                             "http-get:*:audio/L16;rate=44100;channels=1:DLNA.ORG_PN=LPCM," +
                                             "http-get:*:audio/mp4:DLNA.ORG_PN=AAC_ISO_320," +
                                             "http-get:*:audio/mpeg:DLNA.ORG_PN=MP3," +
                                             "http-get:*:video/mpeg:DLNA.ORG_PN=MPEG_PS_NTSC," +
                                             "http-get:*:video/vnd.dlna.mpeg-tts:DLNA.ORG_PN=MPEG_TS_SD_NA," +
                                             "http-get:*:video/vnd.dlna.mpeg-tts:DLNA.ORG_PN=MPEG_TS_SD_NA_T," +
                                             "http-get:*:video/mpeg:DLNA.ORG_PN=MPEG_TS_SD_NA_ISO," +
                                             "http-get:*:video/mp4:DLNA.ORG_PN=AVC_MP4_BL_CIF15_AAC_520";
        #endregion

        #region DllImports

        /// <summary>
        /// rs is passed by reference. proto_info is marshalled as an ANSI string and modelName as a
        /// UTF-16 string because of its LPWStr attribute.
        /// </summary>
        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern derr dmr_init(ref dmr_rstates_t rs, string proto_info, [MarshalAs(UnmanagedType.LPWStr)] string modelName);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern derr dmr_init_log(string logfname);

        [DllImport("libpin3_dll.dll")]
        public static extern derr dmr_terminate();

        [DllImport("libpin3_dll.dll")]
        public static extern derr dmr_set_protocol(string proto_info);

        [DllImport("libpin3_dll.dll")]
        public static extern derr dmr_start();

        [DllImport("libpin3_dll.dll")]
        public static extern derr dmr_stop();

        /// <summary>
        /// The marshaller makes a native entry point for func that lasts only as long as the
        /// delegate object does, so the caller must keep a reference to func while native code may
        /// still call it.
        /// </summary>
        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern derr dmr_register_callback(d_cmd_t type, dmr_callback func);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern int dmr_update_rcs_value(ref dmr_rparam_t rp);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern derr dmr_update_avts_tstate(uint inst_id, dmr_avts_tstate_t ts); //전송 상태

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern int dmr_update_avts_rstatus(uint inst_id, dmr_avts_rstatus_t rs); //재생 상태

        /// <summary>
        /// uri and meta are passed as ANSI strings. DMR_UPDATE_AVTS_MEDIAINFO calls this only in
        /// the started state.
        /// </summary>
        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern void dmr_update_avts_mediainfo(uint inst_id, int currentposition, int duration, string uri, string meta, uint tracknum);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern void dmr_update_avts_position(uint inst_id, int currentposition);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern void dmr_change_friendlyname([MarshalAs(UnmanagedType.LPWStr)] string friendlyName);

        /// <summary>
        /// bmpframedata is passed to native code as a pointer to the array's bytes.
        /// </summary>
        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern void dmr_update_dvs_frame(int actual_width, int actual_height, int display_width, int display_height,
                                                       uint bits_per_pixel, byte[] bmpframedata);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern int dmr_update_dvs_dvstate(uint inst_id, dmr_dvstate_t ds);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern void dmr_update_dvs_pagenumber(uint inst_id, int current_page_number, int total_page_number);

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern void dmr_update_dvs_downloadingprogress(uint inst_id, int current_value);



        /// <summary>
        /// The native return value is marshalled as an ANSI string.
        /// </summary>
        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern string dmr_get_ver_str();

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern string dmr_get_build_date();

        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern string dmr_get_meta_title(uint inst_id);

        /// <summary>
        /// Native code writes a pointer into udn; DMR_GET_DEVICE_UDN reads the text at that pointer
        /// as UTF-16.
        /// </summary>
        [DllImport("libpin3_dll.dll", CharSet = CharSet.Ansi)]
        public static extern derr dmr_get_device_udn(ref IntPtr udn);


        #endregion

        #region Methods
        /************/
        /* DMR  API */
        /************/
        public derr DMR_INIT(string modelName)
        {
            // Starts as DRERR_NO_ERROR, so if an exception is thrown before dmr_init returns, the
            // caller still gets DRERR_NO_ERROR and only the debug log shows the failure.
            derr err = derr.DRERR_NO_ERROR;

            try
            {
                dmr_rstates_t rs = new dmr_rstates_t();

                rs.inst_id = 0; //Instance Id 예측 불가 + 사용하지 않기 때문에 invariant culture change 불필요
                // Must equal the number of comma-separated names in preset_list: four here.
                rs.num_of_preset = 4;
                rs.preset_list = "FactoryDefaults,InstallationDefaults,ABC,QuavilorDNIE";
                rs.playmodes = "NORMAL,SHUFFLE,REPEAT_ONE,REPEAT_ALL,RANDOM,DIRECT_1,INTRO";

                // Three parallel entries. Each current value is paired with an upper bound of
                // 32768 at the same index.
                rs.usval = new ushort[3];
                rs.usval_max = new ushort[3];

                rs.usval[0] = MAX_DMVOLUME;//Volume
                rs.usval_max[0] = 32768;

                rs.usval[1] = 99;
                rs.usval_max[1] = 32768;

                rs.usval[2] = 98;
                rs.usval_max[2] = 32768;

                rs.vol_max = MAX_DMVOLUME;
                // Must match the length of tmp and the size of the block allocated for rs.chs
                // below; all three use 3.
                rs.num_of_ch = 3;

                dmr_ch_state_t[] tmp = new dmr_ch_state_t[3];
                tmp[0].chno = CH_MASTER;
                tmp[0].mute = false;
                tmp[0].vol = MAX_DMVOLUME;

                tmp[1].chno = CH_LF;
                tmp[1].mute = false;
                tmp[1].vol = MAX_DMVOLUME;

                tmp[2].chno = CH_RF;
                tmp[2].mute = false;
                tmp[2].vol = MAX_DMVOLUME;

                // Native code reads the channel states through the rs.chs pointer, so they are
                // copied into one unmanaged block three structures long.
                rs.chs = Marshal.AllocCoTaskMem(Marshal.SizeOf(tmp[0]) * 3);

                // Each entry starts one marshalled dmr_ch_state_t after the last, so the three
                // entries fill the block.
                Marshal.StructureToPtr(tmp[0], new IntPtr(((IntPtr)rs.chs).ToInt64() + 0), false);
                Marshal.StructureToPtr(tmp[1], new IntPtr(((IntPtr)rs.chs).ToInt64() + Marshal.SizeOf(tmp[0])), false);
                Marshal.StructureToPtr(tmp[2], new IntPtr(((IntPtr)rs.chs).ToInt64() + 2 * Marshal.SizeOf(tmp[0])), false);

                // Passes rs with its filled channel block, the protocol list above and a fixed
                // model string. The modelName argument of DMR_INIT is not forwarded.
                err = dmr_init(ref rs, protocol_info, "Kies AllShare v1003");

                // Set whatever dmr_init returned, so apiStatus shows that initialisation was
                // attempted, not that it succeeded.
                apiStatus = DRAPI_STATUS.DRAPI_INIT;
            }
            catch (Exception e)
            {
                Global.DebugLog("# DMR 시작 오류" + "\n" + e.ToString());
            }

            return err;
        }

        public derr DMR_REGISTER_CALLBACK(d_cmd_t type, dmr_callback func)
        {
            return dmr_register_callback(type, func);
        }

        public derr DMR_START()
        {
            // apiStatus becomes DRAPI_START even when dmr_start fails, and that opens the gate on
            // the AVTS update wrappers.
            derr err = dmr_start();
            apiStatus = DRAPI_STATUS.DRAPI_START;

            return err;
        }

        public derr DMR_STOP()
        {
            derr err = dmr_stop();
            apiStatus = DRAPI_STATUS.DRAPI_STOP;

            return err;
        }

        public derr DMR_TERMINATE()
        {
            derr err = dmr_terminate();
            apiStatus = DRAPI_STATUS.DRAPI_TERMINATE;

            return err;
        }

        public int DMR_UPDATE_RCS_VALUE(ref dmr_rparam_t rp)
        {
            return dmr_update_rcs_value(ref rp);
        }

        public derr DMR_UPDATE_AVTS_TSTATE(uint inst_id, dmr_avts_tstate_t status)
        {
            // Outside the started state, returns DRERR_ERROR without calling native code.
            return (apiStatus == DRAPI_STATUS.DRAPI_START) ? dmr_update_avts_tstate(inst_id, status) : derr.DRERR_ERROR;
        }

        public derr DMR_INIT_LOG(string logfname)
        {
            return dmr_init_log(logfname);
        }

        public derr DMR_SET_PROTOCOL(string proto_info)
        {
            return dmr_set_protocol(proto_info);
        }

        public int DMR_UPDATE_AVTS_RSTATUS(uint inst_id, dmr_avts_rstatus_t rs)
        {
            // Outside the started state, returns 0 without calling native code.
            return (apiStatus == DRAPI_STATUS.DRAPI_START) ? dmr_update_avts_rstatus(inst_id, rs) : 0;
        }

        public void DMR_UPDATE_AVTS_MEDIAINFO(uint inst_id, int currentposition, int duration, string uri, string meta, uint tracknum)
        {
            // Outside the started state the update is dropped silently.
            if (apiStatus != DRAPI_STATUS.DRAPI_START)
                return;

            dmr_update_avts_mediainfo(inst_id, currentposition, duration, uri, meta, tracknum);
        }

        public void DMR_UPDATE_AVTS_POSITION(uint inst_id, int currentposition)
        {
            if (apiStatus != DRAPI_STATUS.DRAPI_START)
                return;

            dmr_update_avts_position(inst_id, currentposition);
        }

        public void DMR_CHANGE_FRIENDLYNAME(string friendlyName)
        {
            dmr_change_friendlyname(friendlyName);
        }

        public void DMR_UPDATE_DVS_FRAME(int actual_width, int actual_height, int display_width, int display_height,
                                         uint bits_per_pixel, byte[] bmpframedata)
        {
            dmr_update_dvs_frame(actual_width, actual_height, display_width, display_height,
                                 bits_per_pixel, bmpframedata);
        }

        /// <summary>
        /// Unlike the AVTS updates, the DVS wrappers do not check apiStatus.
        /// </summary>
        public int DMR_UPDATE_DVS_DVSTATE(uint inst_id, dmr_dvstate_t ds)
        {
            return dmr_update_dvs_dvstate(inst_id, ds);
        }

        public void DMR_UPDATE_DVS_PAGENUMBER(uint inst_id, int current_page_number, int total_page_number)
        {
            dmr_update_dvs_pagenumber(inst_id, current_page_number, total_page_number);
        }

        public void DMR_UPDATE_DVS_DOWNLOADINGPROGRESS(uint inst_id, int current_value)
        {
            dmr_update_dvs_downloadingprogress(inst_id, current_value);
        }

        public string DMR_GET_VER_STR()
        {
            return dmr_get_ver_str();
        }

        public string DMR_GET_BUILD_DATE()
        {
            return dmr_get_build_date();
        }

        public string DMR_GET_META_TITLE(uint inst_id)
        {
            return dmr_get_meta_title(inst_id);
        }

        public derr DMR_GET_DEVICE_UDN(ref string strUdn)
        {
            // Starts as a zero pointer. strUdn is assigned only on success; on any error the
            // caller's string stays as it was.
            IntPtr pstr_udn = new IntPtr();
            derr err = dmr_get_device_udn(ref pstr_udn);
            if (err == derr.DRERR_NO_ERROR)
                strUdn = Marshal.PtrToStringUni(pstr_udn);
            return err;
        }

        //Util

        public int DMR_UPDATE_RCS_VALUE(d_cmd_t cmd, uint inst_id, int vflag, ushort val_us, short val_s, bool val_b, string val_str)
        {
            // Builds a SET request on the master channel. vflag chooses which member of rp.val
            // carries the value: 1 takes val_us, 2 takes val_s and 3 takes val_b. Any other vflag
            // leaves val at its default and still sends the request.
            dmr_rparam_t rp = new dmr_rparam_t();

            // cmd is narrowed to a byte, and vflag is also stored as a byte.
            rp.cmd = (byte)cmd;
            rp.dir = DRAPI.D_SET;
            rp.inst_id = inst_id;
            rp.channel = CH_MASTER;
            rp.vflag = (byte)vflag;

            switch (vflag)
            {
                case 1:
                    rp.val.us = val_us;
                    break;
                case 2:
                    rp.val.s = val_s;
                    break;
                case 3:
                    rp.val.b = val_b;
                    break;
            }

            return dmr_update_rcs_value(ref rp);
        }

        public int OnVolumeMute(uint inst_id, bool mute)
        {
            int ret = 0;
            // CompareTo(false) gives 1 for true and 0 for false, so mute becomes 1 or 0 in a
            // short.
            short smute = (short)mute.CompareTo(false);

            // vflag 2 sends smute through the signed member of rp.val.
            ret = DMR_UPDATE_RCS_VALUE(d_cmd_t.R_MUTE, inst_id, 2, 0, smute, false, null);

            return ret;
        }

        public int OnVolume(uint inst_id, int vol)
        {
            int ret = 0;

            // vflag 1 sends vol through the unsigned member. The cast wraps values outside
            // 0..65535; for example, -1 becomes 65535.
            ret = DMR_UPDATE_RCS_VALUE(d_cmd_t.R_VOL, inst_id, 1, (ushort)vol, 0, false, null);

            return ret;
        }
        #endregion
    }
}
