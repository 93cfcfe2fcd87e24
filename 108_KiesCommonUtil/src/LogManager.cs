using Kies.Interface.Util;
namespace Kies.Common.Util
{
    /// <summary>
    /// Implements ILogger by passing each overload's arguments unchanged to OBRARENLogger, adding no
    /// filtering, formatting or level defaults of its own.
    /// </summary>
    public class LogManager : ILogger
    {
        public void Log(string logMessage)
        {
            OBRARENLogger.Log(logMessage);
        }
        public void Log(string logMessage, int callDepth)
        {
            OBRARENLogger.Log(logMessage, callDepth);
        }
        public void Log(string logMessage, Interface.Util.LOG_LEVEL logLevel)
        {
            OBRARENLogger.Log(logMessage, logLevel);
        }
        public void Log(string logMessage, Interface.Util.LOG_LEVEL logLevel, int callDepth)
        {
            OBRARENLogger.Log(logMessage, logLevel, callDepth);
        }
    }
}
