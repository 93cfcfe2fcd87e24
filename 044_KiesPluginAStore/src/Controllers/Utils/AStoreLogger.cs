/*
 * Turns messages from across the plugin into Trace lines tagged AStore, each prefixed with the
 * time and the gap since the previous line. InitializeLogger builds a per-session file name and
 * attaches a file listener. If that fails, DeinitializeLogger switches logging back off. Every
 * level writes the same way, and the two flush helpers share one timestamp field, so each line's
 * gap counts from whichever line came before.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
  using System;
  using System.Diagnostics;
  using System.IO;

  /// <summary>
  /// All logging is a no-op until InitializeLogger runs. Messages go through Trace to a new
  /// timestamped file in the QuavilorApps folder under the user's documents.
  /// </summary>
  internal sealed class AStoreLogger
  {
    /// <summary>
    /// Moved forward on every log line; the first gap is measured from when the class was first
    /// used.
    /// </summary>
    private static DateTime _startTime = DateTime.Now;
    private static readonly String _category;

    private static bool _isLoggingMode;
    private static readonly String _logPath;
    private static String _logName;
    private static String _logFullPath;

    private static TextWriterTraceListener _fileListener;

    static AStoreLogger()
    {
      _category = "AStore";
      _logPath = String.Format("{0}{1}{2}",
              Environment.GetFolderPath(Environment.SpecialFolder.Personal),
              System.IO.Path.DirectorySeparatorChar, "QuavilorApps");
    }

    #region public

    internal static void InitializeLogger()
    {
      IsLoggingMode = true;

      // Named by the local time to the second, in the pattern yyyy-MM-dd(HH-mm-ss).log, so each
      // session gets its own file.
      _logName = String.Format("{0}{1}",
                 DateTime.Now.ToString("yyyy-MM-dd(HH-mm-ss)"), ".log");

      _logFullPath = String.Format("{0}{1}{2}",
              _logPath, System.IO.Path.DirectorySeparatorChar, _logName);
      try
      {
        if (!Directory.Exists(_logPath))
        {
          Directory.CreateDirectory(_logPath);
        }

        InstallFileLogger();
      }
      catch
      {
        // Any failure, such as a folder that cannot be created, turns logging off again; this
        // works because IsLoggingMode was already set to true above.
        DeinitializeLogger();
      }
    }

    internal static void DeinitializeLogger()
    {
      // Keeps a second call from touching the listeners again.
      if (!IsLoggingMode)
      {
        return;
      }

      IsLoggingMode = false;
      try
      {
        if (_fileListener != null && Trace.Listeners.Contains(_fileListener))
        {
          Trace.Listeners.Remove(_fileListener);
          _fileListener.Close();
          _fileListener = null;
        }
      }
      catch { }
    }

    // Information이나 TEST Logging시 사용됨. Tool에 따라 다르기 때문에 필요한 것들은 이 부분을 수정해서 사용해주세요
    internal static void InformationIf(bool condition, String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLogIf(condition, message);
    }

    internal static void Information(String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
    }

    internal static void Success(String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
    }

    internal static void Failure(String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
    }

    internal static void Warning(String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
    }

    internal static void Error(String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
    }

    internal static void Error(String message, Exception e)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
      // The exception adds a second line, stack trace first and message after; its gap is near
      // zero because it follows the first line at once.
      FlushLog(e.StackTrace + "\r\n" + e.Message);
    }

    internal static void CriticalError(String message)
    {
      if (!_isLoggingMode)
      {
        return;
      }

      FlushLog(message);
    }
    #endregion public

    #region private

    private static void InstallFileLogger()
    {
      // Detaches any earlier listener so a repeated initialization does not write to two files.
      if (_fileListener != null && Trace.Listeners.Contains(_fileListener))
      {
        Trace.Listeners.Remove(_fileListener);
      }

      // CreateText overwrites any file of the same name.
      _fileListener = new TextWriterTraceListener(File.CreateText(_logFullPath));
      Trace.Listeners.Add(_fileListener);
    }

   // Logging에 Debug나 Release Mode 상관없이 Off/On 할 수 있게 수정
    private static bool IsLoggingMode
    {
      get
      {
        return _isLoggingMode;
      }
      set
      {
        // AutoFlush follows the mode, so while logging is on each line reaches the file at once.
        Trace.AutoFlush = _isLoggingMode = value;
      }
    }

    private static void FlushLog(String message)
    {
      DateTime currentTime = DateTime.Now;
      TimeSpan diffTime = currentTime - _startTime;

      _startTime = currentTime;

      // The gap is in seconds with two decimals, right-aligned to five characters: a gap of 1.234
      // seconds prints as 1.23 with one leading space.
      String formattedMessage = String.Format("[{0}][{1, 5}/s] {2}", currentTime.ToLongTimeString(),
                                              diffTime.TotalSeconds.ToString("F2"),
                                              message);

      // Trace puts the category in front, giving lines of the form AStore: [time][ 1.23/s] text.
      Trace.WriteLine(formattedMessage, _category);
    }

    private static void FlushLogIf(bool condition, String message)
    {
      DateTime currentTime = DateTime.Now;
      TimeSpan diffTime = currentTime - _startTime;

      // The timestamp moves even when the condition is false and nothing is written.
      _startTime = currentTime;

      // This variant prints the gap as milliseconds without formatting, so a gap of 1.234 seconds
      // shows as 1234.
      String formattedMessage = String.Format("[{0}][{1, 5}/s] {2}", currentTime.ToLongTimeString(),
                                              diffTime.TotalMilliseconds.ToString(),
                                              message);

      Trace.WriteLineIf(condition, formattedMessage, _category);
    }

    #endregion
  }
}
