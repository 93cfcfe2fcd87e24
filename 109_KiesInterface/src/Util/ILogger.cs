namespace Kies.Interface.Util
{
	/// <summary>
	/// Levels rise with severity from 0; MAX = 5 is an end marker, not a level.
	/// </summary>
	public enum LOG_LEVEL
	{
		DEBUG = 0,
		INFO = 1,
		WARN = 2,
		ERROR = 3,
		FATAL = 4,
		MAX = 5,
		// Names that the device data service (024/107) uses.
		Error = ERROR,
		ERR = ERROR,
		WRN = WARN,
		L_ERROR = ERROR,
		LOG_DEBUG = DEBUG,
		KIES_DEBUG = DEBUG,
		// Names that the device host (071) uses.
		Debug = DEBUG,
		RELEASE = 6
	}

	/// <summary>
	/// The log levels under the names that the device host (071) logs with.
	/// </summary>
	public static class KiesLogConstants
	{
		public const LOG_LEVEL Debug = LOG_LEVEL.DEBUG;
		public const LOG_LEVEL Info = LOG_LEVEL.INFO;
	}

	public interface ILogger
	{
		void Log(string logMessage);

		/// <summary>
		/// callDepth says how many stack frames to skip when naming the caller.
		/// </summary>
		void Log(string logMessage, int callDepth);

		void Log(string logMessage, LOG_LEVEL logLevel);

		void Log(string logMessage, LOG_LEVEL logLevel, int callDepth);

	}
}
