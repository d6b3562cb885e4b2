using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrintServer.BLL;
using PrintServer.Model;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// The main listener (Frmmain's PrintScp) driven by DCMTK's print SCU. Frmmain's two listener handlers
    /// call Verify.Echo, which ends the process without the dongle, so they are taken off; the tests enter
    /// Frmmain's handling just behind that check (PrintFilmBoxes), or only where it runs before the check.
    /// </summary>
    public class PrintScpTests : IClassFixture<MainFormFixture>
    {
        /// <summary>
        /// Lookup flags for the private instance members reached by reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly MainFormFixture f;
        private readonly PrintScp ps;
        /// <summary>
        /// Kept so the form's own film box handler can be attached again in the unknown-device
        /// test.
        /// </summary>
        private readonly PrintScp.FilmBoxPrintingEventHandler frmmainPrinting;
        /// <summary>
        /// Filled by the listener when it reports an unknown device, and read by assertions after
        /// the sender has exited.
        /// </summary>
        private readonly List<string> unknown = new List<string>();

        public PrintScpTests(MainFormFixture fixture)
        {
            // The loop below polls the fixture's log for up to 10 s (100 tries of 100 ms) and
            // carries on without the line, leaving any failure to the test.
            f = fixture;
            // the listener is started on its own thread (多线程模式打印 is on by default)
            for (int i = 0; i < 100 && !f.Lines().Contains("监听 " + f.Port + " 成功"); i++)
                Thread.Sleep(100);
            ps = (PrintScp)f.Field("ps");
            // A delegate built for the same target and method equals the one the form subscribed,
            // which is what lets -= detach it; removing a handler that is already gone does
            // nothing, so repeating this in every constructor is harmless.
            frmmainPrinting = (PrintScp.FilmBoxPrintingEventHandler)Delegate.CreateDelegate(typeof(PrintScp.FilmBoxPrintingEventHandler), f.Main, "ps_FilmBoxPrinting");
            ps.FilmBoxPrinting -= frmmainPrinting;
            ps.UnknownModalityPrint -= (PrintScp.UnknownModalityPrintEventHandler)Delegate.CreateDelegate(typeof(PrintScp.UnknownModalityPrintEventHandler), f.Main, "ps_UnknownModalityPrint");
            ps.UnknownModalityPrint += (s, e) => unknown.Add(e.IP + "_" + e.AETitle);
            // The database outlives the test run, so CT01 is added only when missing; LoadModality
            // runs on the UI thread through Invoke.
            if (ModalityBLL.GetListArray("AETitle='CT01'").Count == 0)
            {
                Assert.True(ModalityBLL.Add(new Modality { IP = "127.0.0.1", AETitle = "CT01" }));
                f.Main.Invoke(new MethodInvoker(() => f.Call("LoadModality")));
            }
        }

        /// <summary>
        /// Resolved four folders up from the test assembly into shared/print-film.
        /// </summary>
        private static readonly string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(PrintScpTests).Assembly.Location), "../../../../shared/print-film"));

        private void Film(string args)
        {
            Process p = Process.Start(new ProcessStartInfo("bash", script + " -h 127.0.0.1 -p " + f.Port + " " + args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // All of stdout is read before stderr; the combined text becomes the failure message.
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            Assert.True(p.WaitForExit(60000));
            Assert.True(p.ExitCode == 0, output);
        }

        private static int Counter(string filmSize)
        {
            // The film size is pasted into the filter text; a size with no row counts as 0.
            var rows = CounterBLL.GetList("FilmSize='" + filmSize + "'").Tables[0].Rows;
            return rows.Count == 0 ? 0 : Convert.ToInt32(rows[0]["Value"]);
        }

        private static string[] Pdfs()
        {
            string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // A missing folder gives an empty list, so the first PDF ever written still shows up
            // as new.
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf") : new string[0];
        }

        /// <summary>
        /// The grey levels of the middle fifth of the PDF's first page, rendered by poppler's pdftoppm.
        /// </summary>
        internal static byte[] PageMiddle(string pdf)
        {
            string pgm = Path.Combine(Path.GetTempPath(), "page");
            // pdftoppm adds the .pgm extension to the base name, which the next line relies on;
            // -singlefile renders only the first page, and 20 dpi keeps the image small.
            Process.Start(new ProcessStartInfo("pdftoppm", "-gray -r 20 -singlefile \"" + pdf + "\" " + pgm) { UseShellExecute = false }).WaitForExit();
            byte[] data = File.ReadAllBytes(pgm + ".pgm");
            // binary PGM: "P5", width, height, maximum, each after white space, then one byte a pixel
            string[] header = System.Text.Encoding.ASCII.GetString(data, 0, 20).Split(new[] { ' ', '\n' }, 5);
            // The pixel data is taken as the last width × height bytes, which skips the header
            // whatever its length.
            int width = int.Parse(header[1]), height = int.Parse(header[2]), start = data.Length - width * height;
            // For a 170 × 220 image this takes rows 88 to 131 and columns 68 to 101, so 44 × 34 =
            // 1496 bytes.
            return Enumerable.Range(height * 2 / 5, height / 5).SelectMany(y => Enumerable.Range(width * 2 / 5, width / 5).Select(x => data[start + y * width + x])).ToArray();
        }

        [Fact]
        public void FilmIsPrintedCountedAndTakenOff()
        {
            // Saving is switched off so the film is printed as it arrives and not stored as a
            // session.
            f.Main.Invoke(new MethodInvoker(() => f.Main.IsSave = false));
            // from 20 films down m_PrintFinish beeps before the job is spooled
            Assert.True(SettingClass.SavePaperCount(15));
            // PrintFilmBoxes is private, so it is reached by reflection; anything it throws
            // surfaces wrapped in TargetInvocationException.
            PrintScp.FilmBoxPrintingEventHandler print = (s, e) => typeof(Frmmain).GetMethod("PrintFilmBoxes", Private).Invoke(f.Main, new object[] { e });
            string[] before = Pdfs();
            // Both counts are snapshots, so the asserts below check changes and not values left by
            // earlier tests.
            int counter = Counter("14INX17IN"), films = SettingClass.GetPaperCount();
            ps.FilmBoxPrinting += print;
            try
            {
                Film("-c CT01 -l 2 2");
            }
            finally
            {
                // Removed even when the send fails, so later tests do not end up with two print
                // handlers.
                ps.FilmBoxPrinting -= print;
            }

            Assert.Contains("打印尺寸为 14INX17IN 的胶片完成", f.Lines());
            Assert.Equal(counter + 1, Counter("14INX17IN"));
            // One printed film takes one sheet off the stored paper count.
            Assert.Equal(films - 1, SettingClass.GetPaperCount());
            string[] pdfs = null;
            // Polls for up to 30 s (60 × 500 ms) for a PDF that was not there before.
            for (int i = 0; i < 60 && (pdfs = Pdfs().Except(before).ToArray()).Length == 0; i++)
                Thread.Sleep(500);
            Assert.NotEmpty(pdfs);
            // Gives the file time to be finished before it is rendered.
            Thread.Sleep(1000);
            // the middle of the page carries the film's gradients on its black ground, not white paper
            byte[] middle = PageMiddle(pdfs[0]);
            // The sample must contain both dark pixels (below 64) and bright ones (above 192); a
            // blank white page fails the first bound.
            Assert.True(middle.Min() < 64 && middle.Max() > 192, "grey levels " + middle.Min() + ".." + middle.Max());
            Assert.Empty(unknown);
        }

        [Fact]
        public void MirroredLandscapeFilmWithOneLayoutImageIsPrinted()
        {
            f.Main.Invoke(new MethodInvoker(() => f.Main.IsSave = false));
            Assert.True(SettingClass.SavePaperCount(50));
            Modality ct = ModalityBLL.GetListArray("AETitle='CT01'").Single();
            // Header and footer images go in a Layout folder beside the executable, named from the
            // device ID padded to four digits, e.g. ID 7 gives 0007_MONO_FOOTER_14INX17IN.png.
            string layout = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "Layout");
            Directory.CreateDirectory(layout);
            PrintScp.FilmBoxPrintingEventHandler print = (s, e) => typeof(Frmmain).GetMethod("PrintFilmBoxes", Private).Invoke(f.Main, new object[] { e });
            int counter = Counter("14INX17IN");
            // Set writes private fields of the main form.
            f.Set("isFlipPrint", true);
            f.Set("IS_LANDSCAPE_HEADER", true);
            ps.FilmBoxPrinting += print;
            try
            {
                // mirrored, each side shows the other side's image, which is missing here
                foreach (string kind in new[] { "HOSPITALNAME", "FOOTER" })
                {
                    string file = Path.Combine(layout, ct.ModalityID.ToString("D4") + "_MONO_" + kind + "_14INX17IN.png");
                    // A blank 200 × 30 PNG is enough to be found.
                    using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(200, 30))
                    using (FileStream fs = File.Create(file))
                    {
                        b.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    try
                    {
                        // One landscape film for each image, so two films in all.
                        Film("-c CT01 -o LANDSCAPE");
                    }
                    finally
                    {
                        // Deleted after each send, so the next pass finds only its own image.
                        File.Delete(file);
                    }
                }
            }
            finally
            {
                ps.FilmBoxPrinting -= print;
                f.Set("isFlipPrint", false);
            }
            // Two sends, two films counted.
            Assert.Equal(counter + 2, Counter("14INX17IN"));
        }

        private static string Shell(string command)
        {
            // The command is wrapped in double quotes for bash -c, so commands passed here must
            // not contain double quotes themselves.
            using (Process p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                // Output is read before waiting, so a full pipe cannot block the child.
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void GroupWhosePrintersAreAllPrintingStillGetsOne()
        {
            // two queues whose first job waits for a printer that does not answer, so both stay "now printing"
            Shell("for p in BUSY1 BUSY2; do lpadmin -p $p -E -v socket://127.0.0.1:9 -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd; echo film | lp -d $p; done 2>/dev/null");
            try
            {
                // Waits up to 10 s (40 × 250 ms); LC_ALL=C keeps lpstat's text in English, so "now
                // printing" can match.
                for (int i = 0; i < 40 && Shell("LC_ALL=C lpstat -p").Split('\n').Count(x => x.Contains("now printing")) < 2; i++)
                    Thread.Sleep(250);
                Type type = typeof(Frmmain).Assembly.GetType("PrintServer.PrinterManager");
                // PrinterManager is created by reflection with the main form as its constructor
                // argument, and it is disposed afterwards.
                using (IDisposable pm = (IDisposable)Activator.CreateInstance(type, f.Main))
                {
                    object printer = type.GetMethod("GetPrinterByJobsCountMinium", Private).Invoke(pm, new object[] { new List<string> { "BUSY1", "BUSY2" } });
                    // Even when every printer is busy, the method still returns one, the first in
                    // the list.
                    Assert.Equal("BUSY1", printer);
                }
            }
            finally
            {
                // Cancels the jobs and removes both queues even after a failure.
                Shell("cancel -a BUSY1 BUSY2; lpadmin -x BUSY1; lpadmin -x BUSY2");
            }
        }

        [Fact]
        public void FilmsSentAtOnceFromOneDeviceAreAllTaken()
        {
            // three associations from CT01 overlap; the end of one leaves the others' films alone
            Process[] senders = Enumerable.Range(0, 3).Select(i => Process.Start(new ProcessStartInfo("bash", script + " -h 127.0.0.1 -p " + f.Port + " -c CT01 -l 3 3") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true })).ToArray();
            foreach (Process p in senders)
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                // The leading newline lets a line starting with "E: " match even at the very start
                // of the output; only error lines are checked here, not exit codes.
                Assert.DoesNotContain("\nE: ", "\n" + output);
            }
        }

        [Fact]
        public void ImageBoxesPerDisplayFormat()
        {
            MethodInfo count = typeof(PrintScp).GetMethod("GetImagesCount", Private);
            Func<string, int> boxes = format => (int)count.Invoke(ps, new object[] { format });
            // STANDARD multiplies its two numbers: 2 × 3 = 6.
            Assert.Equal(6, boxes("STANDARD\\2,3"));
            // Leading space and lower case are accepted; with a 0 the expected count is 3.
            Assert.Equal(3, boxes(" standard\\0,3"));
            // ROW and COL add up their numbers: 1 + 2 + 3 = 6 and 2 + 3 = 5.
            Assert.Equal(6, boxes("ROW\\1,2,3"));
            Assert.Equal(5, boxes("COL\\2,3"));
        }

        [Fact]
        public void UnknownDeviceIsReportedAndItsFirstRequestSkipped()
        {
            // No film may be counted for the unknown device.
            int counter = Counter("14INX17IN");
            // what ps_UnknownModalityPrint records behind its dongle check; Frmmain's ps_FilmBoxPrinting
            // skips the request before its own check
            List<string> added = (List<string>)f.Field("lsNewModalitys");
            // This entry must be gone after the send; that is how the skipped first request shows.
            added.Add("127.0.0.1_MR09");
            // The form's own handler this time, so its skip path runs.
            ps.FilmBoxPrinting += frmmainPrinting;
            try
            {
                Film("-c MR09 -l 1 1");
            }
            finally
            {
                ps.FilmBoxPrinting -= frmmainPrinting;
            }

            Assert.Contains("127.0.0.1_MR09", unknown);
            Assert.Empty(added);
            Assert.Equal(counter, Counter("14INX17IN"));
        }

        [Fact]
        public void StandardEditionKeepsFourDevices()
        {
            // CT01 and DR1 to DR3 fill the four places, leaving DR4 out, as the asserts below
            // expect.
            for (int i = 1; i <= 4; i++)
                Assert.True(ModalityBLL.Add(new Modality { IP = "127.0.0.1", AETitle = "DR" + i }));
            try
            {
                f.Main.Invoke(new MethodInvoker(() => f.Call("LoadModality")));
                Assert.Equal(4, ((List<Modality>)f.Field("hosts")).Count);
                // The form's host list and the listener's lookup table must both hold four
                // entries.
                Assert.Equal(4, ps.HostsLut.Count);

                // the listener does not know the fifth device (no print handler is on: nothing is printed)
                Film("-c DR4 -l 1 1");
                Assert.Contains("127.0.0.1_DR4", unknown);
                Assert.DoesNotContain("127.0.0.1_DR3", unknown);
            }
            finally
            {
                // Deletes every DR device, including any left by an earlier failed run, then
                // reloads the form's lists without them.
                foreach (Modality m in ModalityBLL.GetListArray("AETitle like 'DR%'"))
                    ModalityBLL.Delete(m.ModalityID);
                f.Main.Invoke(new MethodInvoker(() => f.Call("LoadModality")));
            }
        }
    }
}
