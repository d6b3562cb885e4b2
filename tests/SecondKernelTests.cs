using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using PrintServer.BLL;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// The main form run as Program.Main runs it behind the dongle check, loaded with the main listener and
    /// the second kernel each on a free port, over a fresh database, 100 films and direct printing; its log
    /// lines are caught. The second kernel's print requests enter just behind the dongle check, which ends
    /// the process here (Frmmain.HasFilmToPrint instead of CheckPrintRequest).
    /// </summary>
    public class MainFormFixture : IDisposable
    {
        private static readonly string dir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        private readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
        private readonly DatabaseFixture database = new DatabaseFixture();
        public readonly MemoryAppender Log = new MemoryAppender();
        public readonly int Port = FreePort(), Port2 = FreePort();
        public Frmmain Main;

        public MainFormFixture()
        {
            foreach (string name in new[] { "DcmPrintServer.db", "DcmPrintServer.ini" })
            {
                string path = Path.Combine(dir, name);
                saved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
            File.WriteAllText(Path.Combine(dir, "DcmPrintServer.ini"), "[选项]\r\n监听端口=" + Port + "\r\n存储打印数据=false\r\n开机自动运行=false\r\n退出后关机=false\r\n隐藏主窗口=false\r\n"
                + "[内核2]\r\n启用内核2=true\r\n监听端口=" + Port2 + "\r\n", Encoding.Unicode);
            Assert.True(SettingClass.NewFilmIni("Test Hospital", DateTime.Now, 100, "KEY-0002"));
            ((Hierarchy)log4net.LogManager.GetRepository()).Root.AddAppender(Log);
            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                Main = new Frmmain();
                Main.Load += delegate { loaded.Set(); };
                Application.Run(Main);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(loaded.WaitOne(30000));
            Dicom.PrintScp.NPrintService.CheckPrintRequest = (Func<PrintScp.FilmBoxPrintingEventArgs, bool>)Delegate.CreateDelegate(typeof(Func<PrintScp.FilmBoxPrintingEventArgs, bool>), Main, "HasFilmToPrint");
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public object Field(string name)
        {
            return typeof(Frmmain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
        }

        public void Set(string name, object value)
        {
            typeof(Frmmain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Main, value);
        }

        public void Call(string method, params object[] args)
        {
            typeof(Frmmain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Main, args);
        }

        public string[] Lines()
        {
            return Log.GetEvents().Select(e => e.RenderedMessage).ToArray();
        }

        public void Dispose()
        {
            Call("Frmmain_FormClosing", Main, new FormClosingEventArgs(CloseReason.None, false));
            Main.Invoke(new MethodInvoker(Application.ExitThread));
            ((Hierarchy)log4net.LogManager.GetRepository()).Root.RemoveAppender(Log);
            database.Dispose();
            foreach (KeyValuePair<string, byte[]> kv in saved)
            {
                if (kv.Value == null)
                    File.Delete(kv.Key);
                else
                    File.WriteAllBytes(kv.Key, kv.Value);
            }
        }
    }

    /// <summary>
    /// The second kernel (DcmServer of NPrintService, started by Frmmain's Load) driven by DCMTK's print SCU,
    /// and by a bare SCU for the print job, which DCMTK does not ask for.
    /// </summary>
    public class SecondKernelTests : IClassFixture<MainFormFixture>
    {
        private const string FilmSession = "1.2.840.10008.5.1.1.1";
        private readonly MainFormFixture f;

        public SecondKernelTests(MainFormFixture fixture)
        {
            f = fixture;
        }

        private static int Counter(string filmSize)
        {
            var rows = CounterBLL.GetList("FilmSize='" + filmSize + "'").Tables[0].Rows;
            return rows.Count == 0 ? 0 : Convert.ToInt32(rows[0]["Value"]);
        }

        private static string[] Pdfs()
        {
            string[] dirs = { Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF"), "/var/spool/cups-pdf/ANONYMOUS" };
            return dirs.Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, "*.pdf")).ToArray();
        }

        [Fact]
        public void FilmIsPrintedAndCounted()
        {
            Assert.Contains("监听 " + f.Port2 + " 成功", f.Lines());
            string[] before = Pdfs();
            int counter = Counter("14INX17IN");
            int films = SettingClass.GetPaperCount();

            string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SecondKernelTests).Assembly.Location), "../../../../shared/print-film"));
            Process p = Process.Start(new ProcessStartInfo("bash", script + " -h 127.0.0.1 -p " + f.Port2 + " -l 1 1") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            Assert.True(p.WaitForExit(60000));
            Assert.True(p.ExitCode == 0, output);

            Assert.Equal(counter + 1, Counter("14INX17IN"));
            Assert.Equal(films - 1, SettingClass.GetPaperCount());
            string[] pdfs = null;
            for (int i = 0; i < 60 && (pdfs = Pdfs().Except(before).ToArray()).Length == 0; i++)
                Thread.Sleep(500);
            Assert.Single(pdfs);
        }

        [Fact]
        public void MainOrBusyPortIsRefused()
        {
            object running = f.Field("_server");
            f.Set("_port2", f.Port);
            f.Call("InitSecondKernel");
            Assert.Contains("端口 " + f.Port + " 已使用，请修改监听端口！", f.Lines());

            TcpListener busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            int port = ((IPEndPoint)busy.LocalEndpoint).Port;
            f.Set("_port2", port);
            f.Call("InitSecondKernel");
            busy.Stop();
            f.Set("_port2", f.Port2);
            Assert.Contains("端口 " + port + " 被占用，请修改监听端口！", f.Lines());
            Assert.Same(running, f.Field("_server"));
        }

        [Fact]
        public void PrintJobAnswersItsStatus()
        {
            using (Scu scu = new Scu(f.Port2))
            {
                byte[][] r = scu.Send(Uid(0x00000002, FilmSession), US(0x00000100, 0x0140), US(0x00000110, 1), US(0x00000800, 0x0101));
                string session = Text(r[0], 0x00001000);
                r = scu.Send(Uid(0x00000003, FilmSession), US(0x00000100, 0x0130), US(0x00000110, 2), US(0x00000800, 0x0101), Uid(0x00001001, session), US(0x00001008, 1));
                Assert.Equal(0, BitConverter.ToUInt16(Value(r[0], 0x00000900), 0));
                string job = Text(r[1], 0x00081155);
                r = scu.Send(Uid(0x00000003, "1.2.840.10008.5.1.1.14"), US(0x00000100, 0x0110), US(0x00000110, 3), US(0x00000800, 0x0101), Uid(0x00001001, job));

                Assert.Equal(0, BitConverter.ToUInt16(Value(r[0], 0x00000900), 0));
                // a session without film boxes has nothing to print
                Assert.Equal("FAILURE", Text(r[1], 0x21000020));
                Assert.Equal("NGETSCU", Text(r[1], 0x21000070));
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), Text(r[1], 0x21000040));
            }
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(b => b).ToArray();
        }

        private static byte[] El(uint tag, byte[] value)
        {
            return Concat(BitConverter.GetBytes((ushort)(tag >> 16)), BitConverter.GetBytes((ushort)tag), BitConverter.GetBytes(value.Length), value);
        }

        private static byte[] Uid(uint tag, string uid)
        {
            return El(tag, Encoding.ASCII.GetBytes(uid.Length % 2 == 1 ? uid + "\0" : uid));
        }

        private static byte[] US(uint tag, int value)
        {
            return El(tag, BitConverter.GetBytes((ushort)value));
        }

        /// <summary>An element's value in implicit VR data, looked for inside sequence items too.</summary>
        private static byte[] Value(byte[] ds, uint tag)
        {
            for (int i = 0; i + 8 <= ds.Length; )
            {
                uint t = (uint)BitConverter.ToUInt16(ds, i) << 16 | BitConverter.ToUInt16(ds, i + 2);
                int len = BitConverter.ToInt32(ds, i + 4);
                if (t == tag)
                    return ds.Skip(i + 8).Take(len).ToArray();
                bool sequence = len >= 8 && BitConverter.ToUInt32(ds, i + 8) == 0xE000FFFE;
                i += sequence || t == 0xFFFEE000 ? 8 : 8 + len;
            }
            return null;
        }

        private static string Text(byte[] ds, uint tag)
        {
            return Encoding.ASCII.GetString(Value(ds, tag)).TrimEnd('\0', ' ');
        }

        /// <summary>A bare SCU: one association on the Basic Grayscale Print Management Meta context, implicit VR.</summary>
        private sealed class Scu : IDisposable
        {
            private readonly TcpClient tcp;
            private readonly NetworkStream s;

            public Scu(int port)
            {
                tcp = new TcpClient("127.0.0.1", port);
                s = tcp.GetStream();
                byte[] context = Concat(new byte[] { 1, 0, 0, 0 }, Item(0x30, "1.2.840.10008.5.1.1.9"), Item(0x40, "1.2.840.10008.1.2"));
                Pdu(1, Concat(new byte[] { 0, 1, 0, 0 }, Encoding.ASCII.GetBytes("PRINTSCP        NGETSCU         "), new byte[32],
                    Item(0x10, "1.2.840.10008.3.1.1.1"), Item(0x20, context), Item(0x50, Item(0x51, new byte[] { 0, 0, 0x40, 0 }))));
                Assert.Equal(2, Read(out context));
            }

            private static byte[] Item(byte type, string uid)
            {
                return Item(type, Encoding.ASCII.GetBytes(uid));
            }

            private static byte[] Item(byte type, byte[] value)
            {
                return Concat(new byte[] { type, 0, (byte)(value.Length >> 8), (byte)value.Length }, value);
            }

            private void Pdu(byte type, byte[] body)
            {
                byte[] p = Concat(new byte[] { type, 0, (byte)(body.Length >> 24), (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length }, body);
                s.Write(p, 0, p.Length);
            }

            private byte Read(out byte[] body)
            {
                byte[] h = new byte[6];
                Fill(h);
                body = new byte[h[2] << 24 | h[3] << 16 | h[4] << 8 | h[5]];
                Fill(body);
                return h[0];
            }

            private void Fill(byte[] b)
            {
                for (int n = 0, r; n < b.Length; n += r)
                    Assert.True((r = s.Read(b, n, b.Length - n)) > 0);
            }

            /// <summary>Sends a command without data set; returns the response's command and data set.</summary>
            public byte[][] Send(params byte[][] command)
            {
                byte[] c = Concat(command);
                Pdu(4, Concat(new byte[] { (byte)((c.Length + 2) >> 24), (byte)((c.Length + 2) >> 16), (byte)((c.Length + 2) >> 8), (byte)(c.Length + 2), 1, 3 }, c));
                MemoryStream rc = new MemoryStream(), rd = new MemoryStream();
                bool commandDone = false, dataDone = false;
                while (!commandDone || (!dataDone && BitConverter.ToUInt16(Value(rc.ToArray(), 0x00000800), 0) != 0x0101))
                {
                    byte[] p;
                    Assert.Equal(4, Read(out p));
                    for (int i = 0; i < p.Length; )
                    {
                        int len = p[i] << 24 | p[i + 1] << 16 | p[i + 2] << 8 | p[i + 3];
                        byte header = p[i + 5];
                        ((header & 1) != 0 ? rc : rd).Write(p, i + 6, len - 2);
                        commandDone |= header == 3;
                        dataDone |= header == 2;
                        i += 4 + len;
                    }
                }
                return new[] { rc.ToArray(), rd.ToArray() };
            }

            public void Dispose()
            {
                byte[] body;
                Pdu(5, new byte[4]);
                Read(out body);
                tcp.Close();
            }
        }
    }
}
