/*
 * Static helpers write errors and info messages to the log4net logger DcmPrintServer, but only
 * when the level passed in is above zero, so zero or a negative level silences them.
 */
using System;
using log4net;

namespace PrintServer
{
    public class LogMan
    {
        public static void LogException(int level, Exception ex)
        {
            if (level > 0)
            {
                ILog log = LogManager.GetLogger("DcmPrintServer");
                log.Error("Error", ex);
            }
        }

        public static void LogException(int level, string title, Exception ex)
        {
            if (level > 0)
            {
                ILog log = LogManager.GetLogger("DcmPrintServer");
                // The title follows "Error" and two spaces in the message, and the exception goes
                // with it.
                log.Error("Error  " + title, ex);
            }
        }

        public static void LogInfo(int level, string msg)
        {
            if (level > 0)
            {
                ILog log = LogManager.GetLogger("DcmPrintServer");
                log.Info(msg);
            }
        }
    }
}
