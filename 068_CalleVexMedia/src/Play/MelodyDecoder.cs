/*
 * Wraps a native audio and licensing library for a WPF app. The constructor runs on the dispatcher
 * thread: it takes the HwndSource of the main window's content, hooks WndProc into its message
 * loop and hands the window handle to the library. The playback methods forward straight to native
 * exports. GetLength and GetPosition divide native values by 1000, and SetPosition scales a
 * fraction back up by 1000. Individualization reports back through window messages, which WndProc
 * stores in CurrentProgress and IsIndividualized, and Close removes the hook before closing the
 * native decoder.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;

namespace CalleVex.Media.Play
{
    public class MelodyDecoder
    {
        #region 消息定义
        /// <summary>
        /// 0x0401 and 0x0404 are WM_USER + 1 and WM_USER + 4; the switch in WndProc does not handle
        /// either of them.
        /// </summary>
        private const int WM_USER_CALLBACK = 0x0401;

        /// <summary>
        /// 播放过程
        /// </summary>
        private const int WM_USER_UPDATEPOS = 0x0404;

        /// <summary>
        /// 需要个性化
        /// </summary>
        private const int WM_NEED_INDIVIDUALIZATION = 0x07EA;
        /// <summary>
        /// 个性化进度
        /// </summary>
        private const int WM_INDIVIDUALIZATION_PROGRESS = 0x07EB;
        /// <summary>
        /// 个性化失败
        /// </summary>
        private const int WM_INDIVIDUALIZATION_FAILED = 0x07EC;
        /// <summary>
        /// 个性化成功
        /// </summary>
        private const int WM_INDIVIDUALIZATION_SUCCESSED = 0x07ED;
        #endregion

        #region DllImport函数
        /// <summary>
        /// CharSet.Unicode marshals every string parameter and out string of these exports as
        /// UTF-16.
        /// </summary>
        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern bool Melody_Init(string fileName);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_SetHwnd(IntPtr hWnd);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_SetCallBack(IntPtr dID);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern ulong Melody_GetCallBack();

        /// <summary>
        /// The length is returned only through the ref argument, and GetLength rescales it.
        /// </summary>
        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_GetLength(ref long length);


        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_Close();

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern void Melody_SetVolume(long volume);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern bool Melody_SetPosition(ulong position);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern bool Melody_Play();

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern bool Melody_Pause();

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern bool Melody_Stop();

        /// <summary>
        /// The result comes back through the ref argument; GetPosition ignores the long return
        /// value.
        /// </summary>
        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern long Melody_GetPosition(ref long position);

        [DllImport("MelodyMFCLib.dll", CharSet = CharSet.Unicode)]
        public static extern long MSDRM_Individualize(string filePath, IntPtr Async, IntPtr hWnd);

        [DllImport(("MelodyMFCLib.dll"), CharSet = CharSet.Unicode)]
        public static extern bool MSDRM_GetLicense(string filePath, out string licenseURL, out string distributer, out string contentID, out string keyID);
        #endregion

        #region 消息处理
        /// <summary>
        /// This is set in the constructor and cleared in Close, and Indvidualize dereferences it,
        /// so it must still be non-null when that is called.
        /// </summary>
        HwndSource _hWndSource;

        /// <summary>
        /// These fields are written only by WndProc on the UI thread, and they stay 0 and false
        /// until a matching message arrives.
        /// </summary>
        public int CurrentProgress = 0;
        public bool IsIndividualized = false;

        /// <summary>
        /// Each handled message sets handled and returns 1 so WPF stops routing it; any other
        /// message returns zero with handled untouched, so normal processing continues.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_NEED_INDIVIDUALIZATION:
                    System.Diagnostics.Trace.WriteLine("WM_NEED_INDIVIDUALIZATION...");
                    handled = true;
                    return new IntPtr(1);
                case WM_INDIVIDUALIZATION_PROGRESS:
                    // wParam carries the progress value, while lParam is only traced.
                    this.CurrentProgress = wParam.ToInt32();
                    System.Diagnostics.Trace.WriteLine("WM_INDIVIDUALIZATION_PROGRESS..." + wParam + " " + lParam);
                    handled = true;
                    return new IntPtr(1);
                case WM_INDIVIDUALIZATION_SUCCESSED:
                    this.IsIndividualized = true;
                    handled = true;
                    return new IntPtr(1);
                case WM_INDIVIDUALIZATION_FAILED:
                    this.IsIndividualized = false;
                    handled = true;
                    return new IntPtr(1);
                default:
                    return IntPtr.Zero;
            }
        }
        #endregion

        #region 构造函数
        private AutoResetEvent _hAsyncEvent = new AutoResetEvent(false);

        public MelodyDecoder()
        {
            // 使用主窗体Hwnd
            try
            {
                // Invoke runs synchronously because the main window and its HwndSource belong to
                // the dispatcher thread, so a caller on another thread blocks until the hook is
                // installed.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // If the main window or its content is missing, an exception here skips
                    // AddHook and Melody_SetHwnd and leaves _hWndSource null.
                    this._hWndSource = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow.Content as UIElement) as HwndSource;
                    _hWndSource.AddHook(new HwndSourceHook(WndProc));
                    Melody_SetHwnd(_hWndSource.Handle);
                }));
            }
            catch (Exception ex)
            {
                // The exception is discarded, so the constructor still returns an object even when
                // no hook is installed.
                ex.ToString();
            }
        }
        #endregion

        #region 播放器API
        /// <summary>
        /// 初始化解码器
        /// </summary>
        /// <param name="filePath">音频文件路径</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Open(string filePath)
        {
            return Melody_Init(filePath);
        }

        /// <summary>
        /// 关闭解码器
        /// </summary>
        public void Close()
        {
            if (_hWndSource != null)
            {
                // A fresh delegate removes the hook because delegates compare equal when their
                // target and method match, which here is this instance and WndProc.
                _hWndSource.RemoveHook(new HwndSourceHook(WndProc));
                _hWndSource = null;
            }
            // The native close runs whether or not a hook was present.
            Melody_Close();
        }

        /// <summary>
        /// 取得音频文件总时间
        /// </summary>
        /// <returns>音频文件总时间</returns>
        public long GetLength()
        {
            long length = 0;
            Melody_GetLength(ref length);
            // Integer division truncates, so a native value of 185999 becomes 185.
            return length / 1000;
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="vol">音量</param>
        public void SetVolume(long vol)
        {
            Melody_SetVolume(vol);
        }

        /// <summary>
        /// 设定播放位置
        /// </summary>
        /// <param name="position">位置百分比，0~1.0</param>
        public void SetPosition(double position)
        {
            // For example, 0.5 with a length of 185 sends 0.5 * 185 * 1000 = 92500; anything below
            // 1000 lost by GetLength's truncation is not restored.
            Melody_SetPosition((ulong)(position * this.GetLength() * 1000));
        }

        /// <summary>
        /// 播放
        /// </summary>
        public void Play()
        {
            Melody_Play();
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            Melody_Pause();
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            Melody_Stop();
        }

        /// <summary>
        /// 获取当前播放时间
        /// </summary>
        /// <returns>当前播放时间</returns>
        public long GetPosition()
        {
            long pos = 0;
            Melody_GetPosition(ref pos);
            // The division truncates the same way as in GetLength.
            return pos / 1000;
        }

        /// <summary>
        /// 个性化
        /// </summary>
        /// <param name="filepath">待个性化的文件路径</param>
        /// <returns>固定返回0</returns>
        public long Indvidualize(string filepath)
        {
            long result = 0;
            // The native return value is discarded, and progress and the outcome arrive only as
            // messages to the hooked window.
            MSDRM_Individualize(filepath, IntPtr.Zero, this._hWndSource.Handle);
            return result;
        }

        /// <summary>
        /// 获取许可证
        /// </summary>
        /// <param name="filepath">文件路径</param>
        /// <param name="licenseURL">传出许可证链接</param>
        /// <param name="distributor">传出发布人</param>
        /// <param name="contentID">传出内容标识</param>
        /// <param name="keyID">传出密钥ID</param>
        /// <returns>获取成功与否</returns>
        public bool GetLicense(string filepath, out string licenseURL, out string distributor, out string contentID, out string keyID)
        {
            // This is a direct pass-through, and the out strings are filled by the native call's
            // marshalling.
            return MSDRM_GetLicense(filepath, out licenseURL, out distributor, out contentID, out keyID);
        }
        #endregion
    }
}
