/*
 * Hosts a Win32 "static" child window inside WPF through HwndHost and sends commands to a second
 * native window, whose handle is set through SelfMVHwnd. WPF calls BuildWindowCore to create the
 * child and DestroyWindowCore to tear it down, and the latter first sends WM_CLOSE to the second
 * window. Play, stop and pause are WM_COMMAND messages sent synchronously to that same handle, so
 * SelfMVHwnd must be set before they are called. SetMovieInfo, GetMusicInfo and GetCopyDataString
 * read WM_COPYDATA payloads by casting lParam to a COPYDATASTRUCT pointer. SetMovieInfo and
 * GetMusicInfo reject a payload smaller than MovieInfo.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Text;

namespace CalleVex.Widget.VideoEditor
{
    internal class ScreenHost : HwndHost
    {
        /// <summary>
        /// Win32 style and id values; style bits combine with bitwise OR, as in WS_CHILD |
        /// WS_VISIBLE.
        /// </summary>
        internal const int
          WS_CHILD = 0x40000000,
          WS_VISIBLE = 0x10000000,
          LBS_NOTIFY = 0x00000001,
          HOST_ID = 0x00000002,
          LISTBOX_ID = 0x00000001,
          WS_VSCROLL = 0x00200000,
          WS_BORDER = 0x00800000;

        internal const int LBN_SELCHANGE = 1;
        internal const int WM_COMMAND = 0x0111;
        internal const int LB_GETCURSEL = 0x0188;
        internal const int LB_GETTEXTLEN = 0x018A;
        internal const int LB_ADDSTRING = 0x180;
        internal const int LB_GETTEXT = 0x0189;
        internal const int LB_DELETESTRING = 0x0182;
        internal const int LB_GETCOUNT = 0x018B;
        internal const int WM_COPYDATA = 0x004A;
        internal const int WM_CLOSE = 0x0010;
        
        /// <summary>
        /// pvParam is marshaled AsAny so that a plain 0 can be passed as the creation parameter.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Auto)]
        internal static extern IntPtr CreateWindowEx
        (
            int dwExStyle,
            string lpszClassName,
            string lpszWindowName,
            int style,
            int x, int y,
            int width, int height,
            IntPtr hwndParent,
            IntPtr hMenu,
            IntPtr hInst,
            [MarshalAs(UnmanagedType.AsAny)] object pvParam
        );
        [DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Auto)]
        internal static extern bool DestroyWindow(IntPtr hwnd);

        /// <summary>
        /// These overloads all bind to the same user32 SendMessage and differ only in how lParam is
        /// marshaled: raw pointer, writable wide-string buffer, string, or bool.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        internal static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        internal static extern int SendMessage(IntPtr hwnd, int msg, int wParam,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, string lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, bool lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        internal static extern IntPtr PostMessage(IntPtr hwnd, int msg, IntPtr wParam, string lParam);



        private enum playstate
        {
            bPlaying = 0,
            bPause,
        }

        /// <summary>
        /// Static, so one value is shared by every ScreenHost instance.
        /// </summary>
        public static string bPlayingState = "Play";

        /// <summary>
        /// hwndHost is the child created in BuildWindowCore; selfmvhwnd is the separate window that
        /// receives the play, stop, pause and close messages.
        /// </summary>
        private IntPtr hwndHost;
        private IntPtr selfmvhwnd;

        /// <summary>
        /// selfmvhwnd
        /// </summary>
        public IntPtr SelfMVHwnd
        {
            get { return selfmvhwnd; }
            set { selfmvhwnd = value; }
        }

        private MovieInfo m_CurMovieInfo;

        public MovieInfo CurMovieInfo
        {
            get { return m_CurMovieInfo; }
            set { m_CurMovieInfo = value; }
        }

        private int hostHeight;
        private int hostWidth;

        /// <summary>
        /// Both sizes are truncated toward zero, so 240.9 becomes 240.
        /// </summary>
        public ScreenHost(double height, double width)
        {
            this.hostHeight = (int)height;
            this.hostWidth = (int)width;
        }

        /// <summary> 
        /// Creates the handle for the control. 
        /// </summary> 
        /// <param name="hwndParent">The parent window of this hosted HWND.</param> 
        /// <returns>The new child window.</returns> 
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            this.hwndHost = IntPtr.Zero;

            // Creates a visible child of the parent handle WPF supplies, using the predefined
            // "static" class and HOST_ID as its child id.
            this.hwndHost = CreateWindowEx(
                0, "static", "",
                WS_CHILD | WS_VISIBLE,
                0, 0,
                hostHeight, hostWidth,
                hwndParent.Handle,
                (IntPtr)HOST_ID,
                IntPtr.Zero,
                0);

            // HandleRef keeps this object reachable while WPF holds the handle.
            return new HandleRef(this, hwndHost);
        }


        /// <summary>
        /// lParam must point to a COPYDATASTRUCT. If its data pointer is zero or cbData is below
        /// sizeof(MovieInfo), which is 36 bytes for nine int fields, the method returns without
        /// changing state. Otherwise it copies eight fields and sends the play command.
        /// </summary>
        public void SetMovieInfo(IntPtr wParam, IntPtr lParam)
        {
            unsafe
            {
                MovieInfo* pMovieInfo = (MovieInfo*)lParam;
                COPYDATASTRUCT* pCDS = (COPYDATASTRUCT*)lParam;
                if ((*pCDS).lpData == IntPtr.Zero || (*pCDS).cbData < sizeof(MovieInfo))
                    return;
                pMovieInfo = (MovieInfo*)(*pCDS).lpData;

                // Starts from a fresh struct, so mvno stays 0 because it is not copied.
                m_CurMovieInfo = new MovieInfo();

                m_CurMovieInfo.DlgAudioBitrate = (*pMovieInfo).DlgAudioBitrate;
                m_CurMovieInfo.DlgAudioCodec = (*pMovieInfo).DlgAudioCodec;
                m_CurMovieInfo.DlgAudioInfo = (*pMovieInfo).DlgAudioInfo;
                m_CurMovieInfo.DlgMovieLength = (*pMovieInfo).DlgMovieLength;
                m_CurMovieInfo.DlgVideoBitrate = (*pMovieInfo).DlgVideoBitrate;
                m_CurMovieInfo.DlgVideoCodec = (*pMovieInfo).DlgVideoCodec;
                m_CurMovieInfo.DlgVideoFps = (*pMovieInfo).DlgVideoFps;
                m_CurMovieInfo.DlgVideoInfo = (*pMovieInfo).DlgVideoInfo;


                // Splits the codec int into four bytes, low byte first; 0x00434241 gives
                // 'A','B','C','\0'. The fifth slot stays '\0'.
                char[] infochar = new char[5];
                infochar[0] = (char)((*pMovieInfo).DlgVideoCodec & 0xff);
                infochar[1] = (char)(((*pMovieInfo).DlgVideoCodec & 0xff00) >> 8);
                infochar[2] = (char)(((*pMovieInfo).DlgVideoCodec & 0xff0000) >> 16);
                infochar[3] = (char)(((*pMovieInfo).DlgVideoCodec & 0xff000000) >> 24);

                StringBuilder s = new StringBuilder();
                s.Append(infochar);
                string tp = s.ToString();
                // Playback is requested only after the movie info has been stored.
                StartPlay();
            }
        }


        /// <summary>
        /// The field order and types follow the Win32 COPYDATASTRUCT layout, which the pointer
        /// casts depend on.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public COPYDATASTRUCT(int dwdata, int cbdata, IntPtr lpdata)
            {
                this.dwData = (IntPtr)dwdata;
                this.cbData = cbdata;
                this.lpData = lpdata;
            }
            public IntPtr dwData;
            public Int32 cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// Applies the same payload checks as SetMovieInfo. On rejection it returns an empty string
        /// and leaves lLength unchanged. Otherwise lLength gets DlgMovieLength and its decimal text
        /// is returned, for example 125000 gives "125000".
        /// </summary>
        public unsafe string GetMusicInfo(IntPtr wParam, IntPtr lParam, ref Int64 lLength)
        {
            MovieInfo* pMovieInfo = (MovieInfo*)lParam;
            COPYDATASTRUCT* pCDS = (COPYDATASTRUCT*)lParam;

            if ((*pCDS).lpData == IntPtr.Zero || (*pCDS).cbData < sizeof(MovieInfo))
                return string.Empty;

            pMovieInfo = (MovieInfo*)(*pCDS).lpData;

            lLength = Convert.ToInt32((*pMovieInfo).DlgMovieLength);
            string playtime = (*pMovieInfo).DlgMovieLength.ToString();
            return playtime;
        }

        /// <summary>
        /// The string is read from lpData, limited to cbData bytes. The return value is dwData
        /// narrowed from 64 bits to an int.
        /// </summary>
        public unsafe int GetCopyDataString(IntPtr wParam, IntPtr lParam,ref string strReturn)
        {
            COPYDATASTRUCT* pCDS = (COPYDATASTRUCT*)lParam;
            strReturn = ReadAnsiString((*pCDS).lpData, (*pCDS).cbData);
            return (int)(*pCDS).dwData.ToInt64();
        }

        /// <summary>
        /// Stops at the first zero byte or after size bytes, whichever comes first. For "abc\0xy"
        /// with size 6, len is 3 and the result is "abc". A size of 0 or less gives an empty
        /// string, and a zero pointer gives null.
        /// </summary>
        private static unsafe string ReadAnsiString(IntPtr data, int size)
        {
            if (data == IntPtr.Zero) return null;
            byte* p = (byte*)data;
            int len = 0;
            while (len < size && p[len] != 0) len++;
            return Marshal.PtrToStringAnsi(data, len);
        }


        /// <summary>
        /// Read through raw pointers, so the field order and count must match the sender's layout:
        /// nine 4-byte ints.
        /// </summary>
        public struct MovieInfo
        {
            public MovieInfo(int DlgVideoInfo,
                            int DlgAudioInfo,
                            int DlgVideoFps,
                            int DlgVideoCodec,
                            int DlgAudioCodec,
                            int DlgAudioBitrate,
                            int DlgVideoBitrate,
                            int DlgMovieLength,
                            int mvno)
            {
                this.DlgVideoInfo = DlgVideoInfo;
                this.DlgAudioInfo = DlgAudioInfo;
                this.DlgVideoFps = DlgVideoFps;
                this.DlgVideoCodec = DlgVideoCodec;
                this.DlgAudioCodec = DlgAudioCodec;
                this.DlgAudioBitrate = DlgAudioBitrate;
                this.DlgVideoBitrate = DlgVideoBitrate;
                this.DlgMovieLength = DlgMovieLength;
                this.mvno = mvno;
            }
            public int DlgVideoInfo;
            public int DlgAudioInfo;
            public int DlgVideoFps;
            public int DlgVideoCodec;
            public int DlgAudioCodec;
            public int DlgAudioBitrate;
            public int DlgVideoBitrate;
            public int DlgMovieLength;
            public int mvno;
        }

        /// <summary>
        /// Builds "length|bitrate|" with a trailing bar; length 120 and bitrate 800 give
        /// "120|800|". Before SetMovieInfo has succeeded, the fields are zero and the result is
        /// "0|0|".
        /// </summary>
        public string GetMovieFileInfo()
        {
            StringBuilder s = new StringBuilder();
            s.Append(m_CurMovieInfo.DlgMovieLength);
            s.Append("|");
            s.Append(m_CurMovieInfo.DlgVideoBitrate);
            s.Append("|");
            return s.ToString();
        }

        /// <summary> 
        /// Destroys the hosted window. 
        /// </summary> 
        /// <param name="hwnd">A structure that contains the window handle.</param> 
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            // SendMessage blocks until the other window has handled WM_CLOSE, and only then is the
            // hosted child destroyed.
            SendMessage(this.selfmvhwnd, WM_CLOSE, IntPtr.Zero, (IntPtr)1);

            DestroyWindow(hwnd.Handle);
        }

        public void StopPlay()
        {
            // Each of these three commands is a synchronous WM_COMMAND to selfmvhwnd, so the
            // caller waits until it is handled.
            SendMessage(this.selfmvhwnd, WM_COMMAND, (IntPtr)301/*EVENT_GENERALVIDEOSTOPBUTTON*/, (IntPtr)1);
        }

        public void StartPlay()
        {
            SendMessage(this.selfmvhwnd, WM_COMMAND, (IntPtr)3/*EVENT_MAINPLAYBUTTON*/, (IntPtr)0);
        }

        public void PauseEncoding(bool bPause)
        {
            // Uses the bool overload, so bPause is marshaled as lParam.
            SendMessage(this.selfmvhwnd, WM_COMMAND, (IntPtr)306/*EVENT_MAINPLAYPAUSEBUTTON*/, bPause);
        }
    }
}
