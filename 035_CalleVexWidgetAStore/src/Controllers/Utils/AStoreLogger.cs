using System;
using System.Diagnostics;
using System.IO;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    internal sealed class AStoreLogger
    {
        public AStoreLogger()
        {
        }

        /// <summary>
        /// Sets the mode flag before anything can fail, because DeinitializeLogger returns early
        /// unless the flag is on, so the catch below could not undo it otherwise.
        /// </summary>
        internal static void InitializeLogger()
        {
            IsLoggingMode = true;

            // The file name has one-second precision, so two initializations within the same
            // second target the same file, and File.CreateText overwrites it.
            _logName = string.Format("{0}{1}", DateTime.Now.ToString("yyyy-MM-dd(HH-mm-ss)"), ".log");
            _logFullPath = string.Format("{0}{1}{2}", _logPath, Path.DirectorySeparatorChar, _logName);

            try
            {
                if (!Directory.Exists(_logPath))
                    Directory.CreateDirectory(_logPath);

                InstallFileLogger();
            }
            catch
            {
                // Any failure creating the folder or file turns logging off, so the level methods
                // below return without writing.
                DeinitializeLogger();
            }

        }

        /// <summary>
        /// Does nothing unless logging is on, so calling it twice or before initializing has no
        /// effect.
        /// </summary>
        internal static void DeinitializeLogger()
        {
            if (!IsLoggingMode)
                return;

            IsLoggingMode = false;

            // uninstall file logger;
            try
            {
                if (_fileListener != null && Trace.Listeners.Contains(_fileListener))
                {
                    // The listener is removed from Trace before it is closed, so no later Trace
                    // call reaches a closed writer.
                    Trace.Listeners.Remove(_fileListener);
                    _fileListener.Close();
                    _fileListener = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     write log if condition a message;
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="message"></param>
        internal static void InformationIf(bool condition, string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            // Unlike the other levels, this also moves the elapsed-time baseline forward when the
            // condition is false and nothing is written.
            FlushLogIf(condition, message);
        }

        /// <summary>
        ///     write log information message;
        /// </summary>
        /// <param name="message"></param>
        internal static void Information(string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            FlushLog(message);
        }

        /// <summary>
        ///     write log success message;
        /// </summary>
        /// <param name="message"></param>
        internal static void Success(string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            FlushLog(message);
        }

        /// <summary>
        ///     write log fail message;
        /// </summary>
        /// <param name="message"></param>
        internal static void Failure(string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            FlushLog(message);
        }

        /// <summary>
        ///     write error log warning message;
        /// </summary>
        /// <param name="message"></param>
        internal static void Warning(string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            FlushLog(message);
        }

        /// <summary>
        ///     write error log error message;
        /// </summary>
        /// <param name="message"></param>
        internal static void Error(string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            FlushLog(message);
        }

        /// <summary>
        ///     write critical error;
        /// </summary>
        /// <param name="message"></param>
        internal static void CriticalError(string message)
        {
            // if log mode off, return;
            if (!_isLoggingMode)
                return;

            FlushLog(message);
        }

        /// <summary>
        ///     install file logger trace listener;
        /// </summary>
        private static void InstallFileLogger()
        {
            // in case of loged in queue, -> remove fileListener -> reset;
            if (_fileListener != null && Trace.Listeners.Contains(_fileListener))
                Trace.Listeners.Remove(_fileListener);

            _fileListener = new TextWriterTraceListener(File.CreateText(_logFullPath));
            Trace.Listeners.Add(_fileListener);
        }

        /// <summary>
        /// AutoFlush follows the mode, so while logging is on each entry reaches the file as soon
        /// as it is written.
        /// </summary>
        private static bool IsLoggingMode
        {
            get => _isLoggingMode;
            set => Trace.AutoFlush = _isLoggingMode = value;
        }


        /// <summary>
        /// Elapsed time is measured from the previous entry of any level. The first entry measures
        /// from when the class was first used. For entries at 10:00:01.00 and 10:00:03.50, the
        /// second shows " 2.50", padded to width 5.
        /// </summary>
        private static void FlushLog(string message)
        {
            var currTime = DateTime.Now;
            var elapsedTime = currTime - _startTime;
            _startTime = currTime;

            var log = string.Format("[{0}][{1, 5}/s] {2}", currTime.ToLongTimeString(),
                elapsedTime.TotalSeconds.ToString("F2"), message);

            Trace.WriteLine(log, _category);
        }

        /// <summary>
        ///     write log to file if condition is true
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="message"></param>
        private static void FlushLogIf(bool condition, string message)
        {
            var currTime = DateTime.Now;
            var elapsedTime = currTime - _startTime;
            _startTime = currTime;

            var log = string.Format("[{0}][{1, 5}/s] {2}", currTime.ToLongTimeString(),
                elapsedTime.TotalMilliseconds.ToString(), message);

            Trace.WriteLineIf(condition, log, _category);
        }

        #region variables

        private static DateTime _startTime = DateTime.Now;

        private static readonly string _category = "AStore";

        // logging specification;
        private static bool _isLoggingMode;
        /// <summary>
        /// A fixed subfolder of the user's documents folder. InitializeLogger creates it if it is
        /// absent.
        /// </summary>
        private static readonly string _logPath = string.Format("{0}{1}{2}",
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.DirectorySeparatorChar,
            "QuavilorApps");

        private static string _logName;
        private static string _logFullPath;

        // file logging setting;
        private static TextWriterTraceListener _fileListener;

        #endregion
    }
}
