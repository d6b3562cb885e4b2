/*
 * Tests the main form's saved mode, where received films become Session rows and files under Root,
 * and later DoPrint passes print them. The fixture sends film boxes straight to PrintFilmBoxes and
 * marks CT01 as known. Mode sets saving, the third kernel and the save path on the UI thread, and
 * it stops timerPrint so that only the tests' own DoPrint calls print. Receive sends one film and
 * polls the Session table for a new UID. The tests check the status each pass leaves, the deletion
 * of old printed files and the third kernel removing what it prints.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrintServer.BLL;
using PrintServer.Model;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// The main form with its listener's film boxes handed to PrintFilmBoxes just behind the dongle check in
    /// ps_FilmBoxPrinting; sessions are stored under a temp folder (emptied first, left for a look), and the
    /// tests run each DoPrint pass themselves.
    /// </summary>
    public class SavedModeFixture : MainFormFixture
    {
        /// <summary>
        /// The path is the same on every run; the constructor deletes it so each run starts empty.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "SavedModeTests");

        public SavedModeFixture()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            PrintScp ps = (PrintScp)Field("ps");
            ps.FilmBoxPrinting -= (PrintScp.FilmBoxPrintingEventHandler)Delegate.CreateDelegate(typeof(PrintScp.FilmBoxPrintingEventHandler), Main, "ps_FilmBoxPrinting");
            // The call goes through the fixture's reflection helper, and only the event args are
            // passed on.
            ps.FilmBoxPrinting += (s, e) => Call("PrintFilmBoxes", e);
            // a known device, so the listener raises no UnknownModalityPrint (which checks the dongle too)
            ps.HostsLut["127.0.0.1_CT01"] = string.Empty;
        }

        /// <summary>
        /// Has to be called before Receive or DoPrint; it runs on the UI thread because it changes
        /// the form and its timer.
        /// </summary>
        public void Mode(bool save, bool kernel3)
        {
            Main.Invoke(new MethodInvoker(() =>
            {
                Set("isUseKernel3", kernel3);
                Main.IsSave = save;
                Main.DataSavePath = Root;
                ((System.Windows.Forms.Timer)Field("timerPrint")).Enabled = false;
            }));
        }

        /// <summary>Sends one film with print-film and returns the Session row it leaves.</summary>
        public Session Receive()
        {
            // Known UIDs are taken before sending, so the new row is found by difference.
            string[] before = SessionBLL.GetModels("").Select(s => s.SessionUID).ToArray();
            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SavedModeFixture).Assembly.Location), "../../../../shared/print-film"));
            Process p = Process.Start(new ProcessStartInfo("bash", script + " -h 127.0.0.1 -p " + Port) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            // The exit and the zero exit code are checked together, with the script output as the
            // message.
            Assert.True(p.WaitForExit(60000) && p.ExitCode == 0, output);
            // The sleep sits in the loop header, so the first check is immediate; the wait lasts
            // at most 10 s (50 × 200 ms).
            for (int i = 0; i < 50; i++, Thread.Sleep(200))
            {
                Session s = SessionBLL.GetModels("").FirstOrDefault(x => !before.Contains(x.SessionUID));
                if (s != null)
                    return s;
            }
            throw new Exception("no session saved");
        }
    }

    /// <summary>Saved mode, DoPrint, DeleteSessionFiles and third-kernel printing of Frmmain.</summary>
    public class SavedModeTests : IClassFixture<SavedModeFixture>
    {
        private readonly SavedModeFixture f;

        public SavedModeTests(SavedModeFixture fixture)
        {
            f = fixture;
        }

        private static DataRow Row(string uid)
        {
            // Read fresh from the database so the status after a pass is seen; throws if no row
            // has this UID.
            return SessionBLL.GetList("SessionUID='" + uid + "'").Tables[0].Rows[0];
        }

        private static string[] Pdfs()
        {
            string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf") : new string[0];
        }

        private static void AssertNewPdf(string[] before)
        {
            // Polls for up to 30 s (60 × 500 ms).
            for (int i = 0; i < 60 && Pdfs().Except(before).Count() == 0; i++)
                Thread.Sleep(500);
            Assert.NotEmpty(Pdfs().Except(before));
        }

        /// <summary>A printed session with a file, made the given number of days ago.</summary>
        private Session Printed(string uid, int daysAgo)
        {
            Directory.CreateDirectory(f.Root);
            // Marked as printed, with a real file holding its own UID as text.
            Session s = new Session { SessionUID = uid, IP = "127.0.0.1", AETitle = "CT01", Copies = 1, FileName = Path.Combine(f.Root, uid), PrintStatus = "已打印" };
            File.WriteAllText(s.FileName, uid);
            Assert.True(SessionBLL.Add(s));
            // The back-dated creation time is written by Update after Add.
            s.CreateDateTime = DateTime.Now.AddDays(-daysAgo);
            Assert.True(SessionBLL.Update(s));
            return s;
        }

        [Fact]
        public void SavedFilmIsPrintedByOnePass()
        {
            f.Mode(true, false);
            Session s = f.Receive();
            Assert.Equal("未打印", s.PrintStatus);
            // Saved under Root, then a folder named for today in yyyyMMdd form, then the UID.
            Assert.Equal(Path.Combine(f.Root, DateTime.Now.ToString("yyyyMMdd"), s.SessionUID), s.FileName);
            Assert.True(File.Exists(s.FileName));

            string[] before = Pdfs();
            // Called directly on the test thread, so exactly one pass runs.
            f.Call("DoPrint");
            Assert.Equal("已打印", Row(s.SessionUID)["PrintStatus"]);
            AssertNewPdf(before);
        }

        [Fact]
        public void SmartQueuePrintsFilmWithoutFixedPrinter()
        {
            f.Mode(true, false);
            // CT01 has no print setting: the default printer, as for a setting that names a group
            Session s = f.Receive();
            // Reset in finally so later tests print without the smart queue.
            f.Set("isSmartPrint", true);
            try
            {
                f.Call("DoPrint");
            }
            finally
            {
                f.Set("isSmartPrint", false);
            }
            Assert.Equal("已打印", Row(s.SessionUID)["PrintStatus"]);
        }

        [Fact]
        public void SessionWithoutFileFails()
        {
            f.Mode(true, false);
            // No file exists at this path, so the pass must mark the session as failed.
            Session s = new Session { SessionUID = "1.2.826.0.1.3680043.2.1125.8.1", IP = "127.0.0.1", AETitle = "CT01", Copies = 1, FileName = Path.Combine(f.Root, "gone") };
            Assert.True(SessionBLL.Add(s));
            f.Call("DoPrint");
            Assert.Equal("打印失败", Row(s.SessionUID)["PrintStatus"]);
        }

        [Fact]
        public void OldPrintedSessionFilesAreDeleted()
        {
            // One session is 20 days old and one is 1 day old; the cut-off must fall between them.
            Session old = Printed("1.2.826.0.1.3680043.2.1125.8.2", 20), recent = Printed("1.2.826.0.1.3680043.2.1125.8.3", 1);
            f.Call("DeleteSessionFiles");
            // Polled for up to 10 s, since the flag may be set after the call returns.
            for (int i = 0; i < 50 && !Convert.ToBoolean(Row(old.SessionUID)["DelFlag"]); i++)
                Thread.Sleep(200);
            Assert.True(Convert.ToBoolean(Row(old.SessionUID)["DelFlag"]));
            Assert.False(File.Exists(old.FileName));
            Assert.False(Convert.ToBoolean(Row(recent.SessionUID)["DelFlag"]));
            Assert.True(File.Exists(recent.FileName));
        }

        [Fact]
        public void ThirdKernelSessionIsPrintedAndRemoved()
        {
            f.Mode(true, false);
            Session s = f.Receive();
            // The film was stored in save mode and is now printed with saving off and the third
            // kernel on; the pass must print it and remove both its file and its row.
            f.Mode(false, true);
            string[] before = Pdfs();
            f.Call("DoPrint");
            Assert.False(File.Exists(s.FileName));
            Assert.False(SessionBLL.Exists(s.SessionUID));
            AssertNewPdf(before);
        }
    }
}
