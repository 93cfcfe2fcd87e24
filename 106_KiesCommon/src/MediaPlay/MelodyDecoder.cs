/*
 * Drives a native player and DRM library that reports back through window messages. The
 * constructor hooks WndProc onto the application's main window and hands that window to the
 * library, so individualization progress and results arrive as messages that update
 * CurrentProgress and IsIndividualized. Open, Play and Pause run on the UI thread through the
 * dispatcher, while Stop, SetPosition and SetVolume call the library on the caller's thread. Times
 * cross the boundary scaled by 1000: positions are multiplied going in, and lengths and positions
 * are divided coming out. Close detaches the hook, and it closes the library once Open has been
 * called.
 */
namespace Kies.Common.MediaPlay
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Interop;

    public class MelodyDecoder
    {
        /// <summary>
        /// Last progress value from WM_INDIVIDUALIZATION_PROGRESS, taken from wParam.
        /// </summary>
        public int CurrentProgress;
        private AutoResetEvent _hAsyncEvent = new AutoResetEvent(false);
        private HwndSource _hWndSource;
        /// <summary>
        /// Set by the success and failure messages; it stays false until one of them arrives.
        /// </summary>
        public bool IsIndividualized;
        /// <summary>
        /// Set by Open before initialisation is attempted, so Close still calls Melody_Close after
        /// a failed open.
        /// </summary>
        private bool _isMelodyInited;
        private const int WM_INDIVIDUALIZATION_FAILED = 0x7ec;
        private const int WM_INDIVIDUALIZATION_PROGRESS = 0x7eb;
        private const int WM_INDIVIDUALIZATION_SUCCESSED = 0x7ed;
        private const int WM_NEED_INDIVIDUALIZATION = 0x7ea;
        private const int WM_USER_CALLBACK = 0x401;
        private const int WM_USER_UPDATEPOS = 0x404;

        public MelodyDecoder()
        {
            try
            {
                // Runs on the UI thread, which owns the main window handle and its HwndSource. Any
                // exception, such as having no current application or main window, is swallowed
                // and leaves _hWndSource null, and Indvidualize depends on that field.
                Application.Current.Dispatcher.Invoke((Action) (() => {
                    IntPtr handle = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                    this._hWndSource = HwndSource.FromHwnd(handle);
                    this._hWndSource.AddHook(new HwndSourceHook(this.WndProc));
                    Melody_SetHwnd(this._hWndSource.Handle);
                }), new object[0]);
            }
            catch (Exception)
            {
            }
        }

        public void Close()
        {
            if (this._hWndSource != null)
            {
                // A fresh delegate for the same method and instance compares equal, so this
                // removes the hook added in the constructor.
                this._hWndSource.RemoveHook(new HwndSourceHook(this.WndProc));
                this._hWndSource = null;
            }
            if (this._isMelodyInited)
            {
                this._isMelodyInited = false;
                Melody_Close();
            }
        }

        public long GetLength()
        {
            long length = 0L;
            Melody_GetLength(ref length);
            // Values under 2000 cause a 300 ms wait, but the value already read is the one
            // returned. 1500 still returns 1 and 125000 returns 125, because integer division
            // drops the remainder.
            if (length < 0x7d0L)
            {
                Thread.Sleep(300);
            }
            return (length / 1000L);
        }

        public long GetPosition()
        {
            long position = 0L;
            Melody_GetPosition(ref position);
            // Same scaling as GetLength: 61500 becomes 61.
            return (position / 1000L);
        }

        public bool GetLicense(string filepath, out string licenseURL, out string distributor, out string contentID, out string keyID)
        {
            // The out strings are filled by the native call with Unicode marshalling.
            return MSDRM_GetLicense(filepath, out licenseURL, out distributor, out contentID, out keyID);
        }

        public long Indvidualize(string filepath)
        {
            long num = 0L;
            // Starts individualization addressed to the hooked window; progress and the outcome
            // arrive later through WndProc. The value returned here is always 0, not the native
            // result.
            MSDRM_Individualize(filepath, IntPtr.Zero, this._hWndSource.Handle);
            return num;
        }

        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern void Melody_Close();
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern ulong Melody_GetCallBack();
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern void Melody_GetLength(ref long length);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern long Melody_GetPosition(ref long position);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern bool Melody_Init(string fileName);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern bool Melody_Pause();
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern bool Melody_Play();
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern void Melody_SetCallBack(IntPtr dID);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern void Melody_SetHwnd(IntPtr hWnd);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern bool Melody_SetPosition(ulong position);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern void Melody_SetVolume(long volume);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern bool Melody_Stop();
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern bool MSDRM_GetLicense(string filePath, out string licenseURL, out string distributer, out string contentID, out string keyID);
        [DllImport("External/MediaModules/MelodyMFCLib.dll", CharSet=CharSet.Unicode)]
        public static extern long MSDRM_Individualize(string filePath, IntPtr Async, IntPtr hWnd);
        public bool Open(string filePath)
        {
            // Marked before the attempt so Close releases the library even when Melody_Init fails.
            this._isMelodyInited = true;
            bool isOpen = false;
            Application.Current.Dispatcher.Invoke((Action) (() => {
                // The init runs on the UI thread after a 200 ms pause. isOpen is captured by the
                // lambda, and Invoke blocks until the lambda has run, so the result is ready on
                // return.
                Thread.Sleep(200);
                isOpen = Melody_Init(filePath);
            }), new object[0]);
            return isOpen;
        }

        public void Play()
        {
            // Play and Pause go through the UI thread synchronously, and their native return
            // values are discarded.
            Application.Current.Dispatcher.Invoke((Action) (() => Melody_Play()), new object[0]);
        }

        public void Pause()
        {
            Application.Current.Dispatcher.Invoke((Action) (() => Melody_Pause()), new object[0]);
        }

        public void SetPosition(double position)
        {
            // Fractional seconds are truncated before scaling: 12.7 becomes 12 and is sent as
            // 12000.
            Melody_SetPosition((ulong) (((int) position) * 0x3e8));
        }

        public void SetVolume(long vol)
        {
            Melody_SetVolume(vol);
        }

        public void Stop()
        {
            Melody_Stop();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The case values equal the WM_ constants declared above. Each recognised message is
            // marked handled and answered with 1; any other message returns zero with handled
            // untouched, so the window processes it normally.
            switch (msg)
            {
                // Only traced; no state changes.
                case 0x7ea:
                    Trace.WriteLine("WM_NEED_INDIVIDUALIZATION...");
                    handled = true;
                    return new IntPtr(1);

                case 0x7eb:
                    this.CurrentProgress = wParam.ToInt32();
                    Trace.WriteLine("WM_INDIVIDUALIZATION_PROGRESS..." + wParam.ToString() + " " + lParam.ToString());
                    handled = true;
                    return new IntPtr(1);

                case 0x7ec:
                    this.IsIndividualized = false;
                    handled = true;
                    return new IntPtr(1);

                case 0x7ed:
                    this.IsIndividualized = true;
                    handled = true;
                    return new IntPtr(1);
            }
            return IntPtr.Zero;
        }
    }
}
