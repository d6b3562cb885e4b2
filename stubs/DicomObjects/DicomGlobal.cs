// Stand-in for the DicomObjects COM toolkit (global settings, UIDs, log), which cannot be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DicomCodec;

namespace DicomObjects
{
    /// <summary>
    /// UIDs and the toolkit's settings. The settings are kept for the life of the process; with
    /// Log = 1 and LogLocation set, associations and messages are logged to a daily file there.
    /// </summary>
    public class DicomGlobal
    {
        static readonly Dictionary<string, object> settings = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public string NewUID()
        {
            return Uids.New();
        }

        public int get_RegWord(string Name)
        {
            lock (settings)
            {
                object v;
                return settings.TryGetValue(Name, out v) && v is int ? (int)v : 0;
            }
        }

        public void set_RegWord(string Name, int Value)
        {
            lock (settings) settings[Name] = Value;
        }

        public void set_RegString(string Name, string Value)
        {
            lock (settings) settings[Name] = Value;
        }

        internal static void Log(string text)
        {
            string dir;
            lock (settings)
            {
                object on, loc;
                if (!settings.TryGetValue("Log", out on) || !(on is int) || (int)on != 1) return;
                if (!settings.TryGetValue("LogLocation", out loc) || !(loc is string)) return;
                dir = (string)loc;
                try
                {
                    File.AppendAllText(Path.Combine(dir, "DicomObjects_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "] " + text + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public class DicomGlobalClass : DicomGlobal
    {
    }
}
