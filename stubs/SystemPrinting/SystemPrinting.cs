// Stand-in for System.Printing (WPF print queues), which Mono lacks: the members PrinterManager and
// Frmmain read, over CUPS (lpstat -p for queues and their state, lpstat -o <printer> for jobs).
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Printing
{
    public enum EnumeratedPrintQueueTypes
    {
        Local,
        Connections
    }

    [Flags]
    public enum PrintQueueStatus
    {
        None = 0,
        Paused = 0x1,
        Error = 0x2,
        PendingDeletion = 0x4,
        PaperJam = 0x8,
        PaperOut = 0x10,
        ManualFeed = 0x20,
        PaperProblem = 0x40,
        Offline = 0x80,
        IOActive = 0x100,
        Busy = 0x200,
        Printing = 0x400,
        OutputBinFull = 0x800,
        NotAvailable = 0x1000,
        Processing = 0x4000,
        Initializing = 0x8000,
        TonerLow = 0x20000,
        OutOfMemory = 0x200000,
        DoorOpen = 0x400000,
        ServerUnknown = 0x800000
    }

    [Flags]
    public enum PrintJobStatus
    {
        None = 0,
        Error = 0x2,
        Offline = 0x20,
        PaperOut = 0x40,
        Printing = 0x10,
        Blocked = 0x200,
        UserIntervention = 0x400
    }

    public class LocalPrintServer
    {
        /// <summary>Queues are read from CUPS on each GetPrintQueues call.</summary>
        public void Refresh()
        {
        }

        /// <summary>One queue per CUPS printer (lpstat -p); a paused printer is Paused, a printing one Printing.</summary>
        public IEnumerable<PrintQueue> GetPrintQueues(EnumeratedPrintQueueTypes[] types)
        {
            // The types argument is ignored here: every printer that lpstat -p lists becomes a
            // queue. System.Printing returns only the queues of the requested kinds.
            List<PrintQueue> queues = new List<PrintQueue>();
            foreach (string line in Lpstat("-p"))
            {
                Match m = Regex.Match(line, @"^printer (\S+) (is idle|now printing|disabled)");
                if (!m.Success)
                {
                    continue;
                }
                // Only Printing or Paused is ever set, so each other Is... property of these
                // queues is false whatever state the printer is in. System.Printing reports the
                // states the spooler gives.
                PrintQueueStatus status = PrintQueueStatus.None;
                if (m.Groups[2].Value == "now printing")
                {
                    status = PrintQueueStatus.Printing;
                }
                else if (m.Groups[2].Value == "disabled")
                {
                    status = PrintQueueStatus.Paused;
                }
                queues.Add(new PrintQueue(m.Groups[1].Value, status));
            }
            return queues;
        }

        /// <summary>Runs lpstat in the C locale and returns its output lines (none if it fails).</summary>
        internal static List<string> Lpstat(string args)
        {
            List<string> lines = new List<string>();
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("lpstat", args);
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.EnvironmentVariables["LC_ALL"] = "C";
                using (Process p = Process.Start(psi))
                {
                    p.ErrorDataReceived += delegate { };
                    p.BeginErrorReadLine();
                    string line;
                    while ((line = p.StandardOutput.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                    p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("lpstat " + args + ": " + ex.Message);
            }
            return lines;
        }
    }

    public class PrintQueue
    {
        private readonly PrintQueueStatus status;

        internal PrintQueue(string name, PrintQueueStatus status)
        {
            Name = name;
            this.status = status;
        }

        public string Name { get; private set; }

        /// <summary>Jobs not yet completed in the CUPS queue (lpstat -o name).</summary>
        public int NumberOfJobs
        {
            get { return GetPrintJobInfoCollection().Count(); }
        }

        public PrintQueueStatus QueueStatus
        {
            get { return status; }
        }

        /// <summary>One entry per pending job, oldest first; the first is Printing while the printer prints.</summary>
        public IEnumerable<PrintSystemJobInfo> GetPrintJobInfoCollection()
        {
            List<PrintSystemJobInfo> jobs = new List<PrintSystemJobInfo>();
            // PDF-12   user   1024   Fri Dec 18 03:38:35 2026
            Regex job = new Regex("^" + Regex.Escape(Name) + @"-\d+\s+\S+\s+\d+\s+(.+)$");
            foreach (string line in LocalPrintServer.Lpstat("-o " + Name))
            {
                Match m = job.Match(line);
                if (!m.Success)
                {
                    continue;
                }
                DateTime submitted;
                string date = Regex.Replace(m.Groups[1].Value.Trim(), @"\s+", " ");
                if (!DateTime.TryParseExact(date, "ddd MMM d HH:mm:ss yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out submitted))
                {
                    // A submission date that cannot be parsed becomes the current time.
                    // System.Printing reports the time the spooler recorded.
                    submitted = DateTime.Now;
                }
                PrintJobStatus js = jobs.Count == 0 && IsPrinting ? PrintJobStatus.Printing : PrintJobStatus.None;
                jobs.Add(new PrintSystemJobInfo(js, submitted));
            }
            return jobs;
        }

        private bool Has(PrintQueueStatus flag)
        {
            return (status & flag) == flag;
        }

        public bool IsBusy { get { return Has(PrintQueueStatus.Busy); } }
        public bool IsDoorOpened { get { return Has(PrintQueueStatus.DoorOpen); } }
        public bool IsInError { get { return Has(PrintQueueStatus.Error); } }
        public bool IsInitializing { get { return Has(PrintQueueStatus.Initializing); } }
        public bool IsIOActive { get { return Has(PrintQueueStatus.IOActive); } }
        public bool IsManualFeedRequired { get { return Has(PrintQueueStatus.ManualFeed); } }
        public bool IsNotAvailable { get { return Has(PrintQueueStatus.NotAvailable); } }
        public bool IsTonerLow { get { return Has(PrintQueueStatus.TonerLow); } }
        public bool IsOffline { get { return Has(PrintQueueStatus.Offline); } }
        public bool IsOutOfMemory { get { return Has(PrintQueueStatus.OutOfMemory); } }
        public bool IsOutputBinFull { get { return Has(PrintQueueStatus.OutputBinFull); } }
        public bool IsPaperJammed { get { return Has(PrintQueueStatus.PaperJam); } }
        public bool IsOutOfPaper { get { return Has(PrintQueueStatus.PaperOut); } }
        public bool IsPaused { get { return Has(PrintQueueStatus.Paused); } }
        public bool IsPendingDeletion { get { return Has(PrintQueueStatus.PendingDeletion); } }
        public bool IsPrinting { get { return Has(PrintQueueStatus.Printing); } }
        public bool IsProcessing { get { return Has(PrintQueueStatus.Processing); } }
        public bool IsServerUnknown { get { return Has(PrintQueueStatus.ServerUnknown); } }
    }

    public class PrintSystemJobInfo
    {
        internal PrintSystemJobInfo(PrintJobStatus status, DateTime submitted)
        {
            JobStatus = status;
            TimeJobSubmitted = submitted;
        }

        public PrintJobStatus JobStatus { get; private set; }

        public DateTime TimeJobSubmitted { get; private set; }
    }
}
