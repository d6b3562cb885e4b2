using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using PrintServer.BLL;
using PrintServer.Controls;
using PrintServer.Model;
using PrintServer.Utility;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// The settings dialogs opened on the main window's thread as its toolbar handlers open them
    /// behind Verify.Echo (those lines are repeated here), used through their own handlers while
    /// they are shown, and what they stored checked afterwards. Message boxes are answered Yes and
    /// their texts kept. With SHOTS set, each dialog is photographed into /tmp/settings-*.png.
    /// </summary>
    public class SettingsDialogTests : IClassFixture<MainFormFixture>
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private readonly MainFormFixture f;
        private readonly List<string> messages = new List<string>();
        private Exception error;

        public SettingsDialogTests(MainFormFixture fixture)
        {
            f = fixture;
        }

        private static T F<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, Any) == null)
            {
                t = t.BaseType;
            }
            return (T)t.GetField(name, Any).GetValue(o);
        }

        private static void Click(object o, string handler, EventArgs e = null)
        {
            Type t = o.GetType();
            while (t.GetMethod(handler, Any) == null)
            {
                t = t.BaseType;
            }
            t.GetMethod(handler, Any).Invoke(o, new object[] { o, e ?? EventArgs.Empty });
        }

        private static void Pick(object o, string combo, string item)
        {
            ComboBox c = F<ComboBox>(o, combo);
            c.SelectedIndex = c.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf(item);
            Assert.Equal(item, c.Text);
        }

        private Delegate Handler(Type type, string method)
        {
            return Delegate.CreateDelegate(type, f.Main, typeof(Frmmain).GetMethod(method, Any));
        }

        /// <summary>Runs on the main window's thread; message boxes shown meanwhile are answered Yes.</summary>
        private void UI(Action action)
        {
            error = null;
            f.Main.Invoke((MethodInvoker)delegate
            {
                using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
                {
                    answer.Interval = 100;
                    answer.Tick += delegate
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm" && x.Visible).ToList())
                        {
                            messages.Add(F<string>(box, "msgbox_text"));
                            box.DialogResult = DialogResult.Yes;
                        }
                    };
                    answer.Start();
                    action();
                }
            });
            if (error != null)
            {
                throw new Exception("in the dialog", error);
            }
        }

        /// <summary>Uses the next shown dialog of type T once, then closes it if it is still open.</summary>
        private void When<T>(Action<T> use, Func<T, bool> which = null) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (which == null || which(x)));
                if (form == null)
                {
                    return;
                }
                timer.Dispose();
                try
                {
                    use(form);
                }
                catch (Exception e)
                {
                    error = error ?? e;
                }
                if (form.Visible)
                {
                    form.Close();
                }
            };
            timer.Start();
        }

        private static void Shot(Form form, string name)
        {
            if (Environment.GetEnvironmentVariable("SHOTS") == null)
            {
                return;
            }
            form.Refresh();
            Application.DoEvents();
            using (Process p = Process.Start("import", "-window root /tmp/settings-" + name + ".png"))
            {
                p.WaitForExit();
            }
        }

        /// <summary>btnPrintSetting_ItemClick after Verify.Echo.</summary>
        private void OpenModality()
        {
            Frmmain main = f.Main;
            using (FrmModality frm = new FrmModality())
            {
                frm.Lang = (string)f.Field("lang");
                frm.DataSavePath = main.DataSavePath;
                frm.OnLUTChanged += (FrmModality.LUTChangedEventHandler)Handler(typeof(FrmModality.LUTChangedEventHandler), "frm_OnLUTChanged");
                frm.OnLutNameDeleted += (FrmModality.LutNameDeletedEventHandler)Handler(typeof(FrmModality.LutNameDeletedEventHandler), "frm_OnLutNameDeleted");
                frm.OnLutNameSelected += (FrmModality.LutNameSelectedEventHandler)Handler(typeof(FrmModality.LutNameSelectedEventHandler), "frm_OnLutNameSelected");
                frm.ParentBound = new Rectangle(main.Location, main.Size);
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog(main);
                if (frm.IsPrintSettingChanged)
                {
                    f.Call("LoadDictionaryPrintSetting");
                    SettingClass.LoadDictionaryPrintSetting();
                }
                if (frm.IsPrinterGroupChanged)
                {
                    f.Call("LoadGroupPrinter");
                    SettingClass.LoadGroupPrinter();
                }
                if (frm.IsModalityDeleted)
                {
                    f.Call("LoadModality");
                    SettingClass.LoadModality();
                }
                if (frm.IsPaperSourceChanged)
                {
                    f.Call("InitPaperSource");
                    SettingClass.InitPaperSource();
                }
                if (frm.IsOffsetChanged)
                {
                    f.Call("LoadOffset");
                    SettingClass.LoadOffset();
                }
            }
        }

        private static Modality AddDevice(string ip, string ae)
        {
            Assert.True(ModalityBLL.Add(new Modality { IP = ip, AETitle = ae, Description = string.Empty, Status = string.Empty }));
            return ModalityBLL.GetListArray("IP='" + ip + "'").Single();
        }

        [Fact]
        public void OptionSavedAndTakenUpByInit()
        {
            int port = MainFormFixture.FreePort();
            string data = Path.Combine(Path.GetTempPath(), "settings-data");
            UI(() =>
            {
                When<FrmOption>(o =>
                {
                    F<TextBox>(o, "txtPort").Text = port.ToString();
                    F<TextBox>(o, "txtPath").Text = data;
                    F<NumericUpDown>(o, "spnLock").Value = 7;
                    F<NumericUpDown>(o, "spnDeleteDays").Value = 9;
                    F<NumericUpDown>(o, "spnactualUsed").Value = 0.95m;
                    F<CheckBox>(o, "chkisMultiThreadPrint").Checked = true;
                    F<CheckBox>(o, "chkIsFlipPrint").Checked = true;
                    Click(o, "btnMore_Click");
                    Shot(o, "option");
                    Click(o, "btnSave_Click");
                });
                // btnOption_ItemClick after Verify.Echo
                using (FrmOption frm = new FrmOption())
                {
                    frm.Lang = (string)f.Field("lang");
                    frm.ParentBound = new Rectangle(f.Main.Location, f.Main.Size);
                    frm.StartPosition = FormStartPosition.CenterParent;
                    if (frm.ShowDialog(f.Main) == DialogResult.OK)
                    {
                        f.Call("Init");
                        SettingClass.LoadIniSetting();
                    }
                }
            });

            IniClass ini = new IniClass(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini");
            Assert.Equal(port.ToString(), ini.GetString("选项", "监听端口", ""));
            Assert.Equal("9", ini.GetString("选项", "删除几天前的数据", ""));
            Assert.Equal(port, f.Main.Port);
            Assert.Equal(data, f.Main.DataSavePath);
            Assert.Equal(9, (int)f.Field("DeleteDays"));
            Assert.True((bool)f.Field("isMultiThreadPrint"));
            Assert.Equal(0.95, (double)f.Field("actualUsed"), 3);
            Assert.Equal(7 * 60000, ((System.Windows.Forms.Timer)f.Field("timer")).Interval);
            Assert.True(SettingClass.isFlipPrint);
            Assert.Equal(0.95, SettingClass.actualUsed, 3);
            Assert.Contains(port.ToString(), ((BarStaticItem)f.Field("lblListen")).Caption);
            using (TcpClient c = new TcpClient("127.0.0.1", port))
            {
                Assert.True(c.Connected);
            }
            using (FrmOption again = new FrmOption())
            {
                Assert.Equal(port.ToString(), F<TextBox>(again, "txtPort").Text);
                Assert.Equal(7, F<NumericUpDown>(again, "spnLock").Value);
                Assert.True(F<CheckBox>(again, "chkIsFlipPrint").Checked);
            }
        }

        [Fact]
        public void OptionsAtTheirMaximumComeBackAsThemselves()
        {
            IniClass ini = new IniClass(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini");
            ini.WriteValue("选项", "定时锁定", "30");
            ini.WriteValue("选项", "延时多少秒启动", "150");
            ini.WriteValue("选项", "删除几天前的数据", "30");
            using (FrmOption frm = new FrmOption())
            {
                Assert.Equal(30, F<NumericUpDown>(frm, "spnLock").Value);
                Assert.Equal(150, F<NumericUpDown>(frm, "spnDelay").Value);
                Assert.Equal(30, F<NumericUpDown>(frm, "spnDeleteDays").Value);
            }
            ini.WriteValue("选项", "延时多少秒启动", "0");
            f.Main.Invoke(new MethodInvoker(() => f.Call("Init")));
            Assert.Equal(30 * 60000, ((System.Windows.Forms.Timer)f.Field("timer")).Interval);
        }

        [Fact]
        public void PrintSettingSavedForDeviceAndSizeAndLoaded()
        {
            Modality m = AddDevice("10.9.0.1", "MOD1"), empty = AddDevice("10.9.0.2", "MOD2");
            UI(() =>
            {
                When<FrmModality>(d =>
                {
                    Pick(d, "cmbModality", "10.9.0.1_MOD1");
                    Pick(d, "cmbPrintType", "Grayscale");
                    Pick(d, "cmb14INX17IN_Printer", "PDF2");
                    Pick(d, "cmb14INX17IN", "A5");
                    Pick(d, "cmb8INX10IN", "A5");
                    Click(d, "btnSave_Click");
                    Pick(d, "cmbPrintType", "Color");
                    Pick(d, "cmbA4_Printer", "PDF");
                    Pick(d, "cmbA4", "A4");
                    Shot(d, "modality");
                    Click(d, "btnSave_Click");
                });
                OpenModality();
            });

            var loaded = (Dictionary<string, Dictionary<string, PrintSetting>>)f.Field("dictionaryPrintSetting");
            Assert.Equal("PDF2", loaded["10.9.0.1_MOD1"]["14INX17IN_GRAYSCALE"].Printer);
            Assert.Equal("A5", loaded["10.9.0.1_MOD1"]["14INX17IN_GRAYSCALE"].Paper);
            Assert.Equal("A4", SettingClass.dictionaryPrintSetting["10.9.0.1_MOD1"]["A4_COLOR"].Paper);
            Assert.Equal(24, PrintSettingBLL.GetListArray("Modality.ModalityID=" + m.ModalityID).Count);

            // reopened it shows what was saved; then the device is deleted with its settings
            UI(() =>
            {
                When<FrmModality>(d =>
                {
                    Pick(d, "cmbModality", "10.9.0.1_MOD1");
                    Pick(d, "cmbPrintType", "Grayscale");
                    Assert.Equal("PDF2", F<ComboBox>(d, "cmb14INX17IN_Printer").Text);
                    Assert.Equal("A5", F<ComboBox>(d, "cmb14INX17IN").Text);
                    // a device with nothing saved shows the default paper, also beside the default printer
                    Assert.Equal("A5", F<ComboBox>(d, "cmb8INX10IN").Text);
                    Pick(d, "cmbModality", "10.9.0.2_MOD2");
                    Assert.Equal("默认纸张", F<ComboBox>(d, "cmb8INX10IN").Text);
                    Pick(d, "cmbModality", "10.9.0.1_MOD1");
                    Click(d, "btnDeleteModality_Click");
                });
                OpenModality();
            });
            Assert.Empty(ModalityBLL.GetListArray("IP='10.9.0.1'"));
            Assert.Empty(PrintSettingBLL.GetListArray("Modality.ModalityID=" + m.ModalityID));
            Assert.DoesNotContain((List<Modality>)f.Field("hosts"), x => x.ModalityID == m.ModalityID);
            Assert.True(ModalityBLL.Delete(empty.ModalityID));
        }

        [Fact]
        public void PaperSourceChangeIsTakenUp()
        {
            // paper sources belong to the high edition, which only the dongle reports; the test begins behind
            // that check, where FrmModality's IsPaperSourceChanged has both maps reloaded
            Verify.IsHightEdition = true;
            try
            {
                Assert.True(PaperSourceEntityBLL.Add(new PaperSourceEntity { Printer = "PDF2", PaperSize = "A4", PaperSource = "Tray3" }));
                f.Call("InitPaperSource");
                SettingClass.InitPaperSource();
                Assert.True(PaperSourceEntityBLL.Delete("PDF2", "Tray3"));
                Assert.True(PaperSourceEntityBLL.Add(new PaperSourceEntity { Printer = "PDF2", PaperSize = "A4", PaperSource = "Tray4" }));
                f.Call("InitPaperSource");
                SettingClass.InitPaperSource();
                Assert.Equal("TRAY4", ((Dictionary<string, Dictionary<string, string>>)f.Field("DicPaperSource"))["PDF2"]["A4"]);
                Assert.Equal("TRAY4", SettingClass.DicPaperSource["PDF2"]["A4"]);
            }
            finally
            {
                Verify.IsHightEdition = false;
                PaperSourceEntityBLL.Delete("PDF2", "Tray4");
            }
        }

        [Fact]
        public void GroupWithTwoPrinters()
        {
            // Groups belong to the high edition, which only the dongle reports; the test begins behind
            // that check, at the group dialog the print settings' group button opens.
            UI(() =>
            {
                When<FrmModality>(d =>
                {
                    When<FrmGroup>(g =>
                    {
                        F<ComboBox>(g, "cmb").Text = "G-Test";
                        CheckedListBox lst = F<CheckedListBox>(g, "lst");
                        foreach (string p in new[] { "PDF", "PDF2" })
                        {
                            lst.SetItemChecked(lst.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf(p), true);
                        }
                        Click(g, "btnAdd_Click");
                        Shot(g, "group");
                        // the same name again is refused
                        Pick(g, "cmb", "G-Test");
                        Click(g, "btnAdd_Click");
                        Assert.Equal(new[] { "PDF", "PDF2" }, GroupPrinterBLL.GetListArray(" GroupID=" + GroupBLL.GetListArray(string.Empty).Single(x => x.GroupName == "G-Test").GroupID).Select(x => x.Printer).OrderBy(x => x));
                        // then PDF2 is taken out of it, and the group deleted
                        lst.SetItemChecked(lst.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf("PDF2"), false);
                        Click(g, "btnModify_Click");
                        Assert.Equal("PDF", GroupPrinterBLL.GetListArray(" GroupID=" + GroupBLL.GetListArray(string.Empty).Single(x => x.GroupName == "G-Test").GroupID).Single().Printer);
                        Click(g, "btnDelete_Click");
                    });
                    Click(d, "btnGroup_Click");
                });
                OpenModality();
            });
            Assert.Equal("该打印机阵列已经存在！", messages.First());
            Assert.False(GroupBLL.Exists("GroupName='G-Test'"));
        }

        [Fact]
        public void LutSavedAppliedToDeviceAndDeleted()
        {
            // the device's last film, stored by the second kernel in saving mode
            Modality m = AddDevice("127.0.0.1", "LUTCT");
            UI(() => f.Call("LoadModality"));
            f.Main.DataSavePath = Path.Combine(Path.GetTempPath(), "settings-data");
            SettingClass.IsSave = true;
            try
            {
                string script = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SettingsDialogTests).Assembly.Location), "../../../../shared/print-film"));
                Process p = Process.Start(new ProcessStartInfo("bash", script + " -h 127.0.0.1 -p " + f.Port2 + " -c LUTCT") { UseShellExecute = false, RedirectStandardOutput = true });
                p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
            }
            finally
            {
                SettingClass.IsSave = false;
            }
            Assert.True(File.Exists(SessionBLL.GetModels("AETitle='LUTCT'").Single().FileName));

            string lut = Path.Combine(Application.StartupPath, "LUT", "TestLut.lut");
            double before = 0, after = 0;
            bool selected = false;
            UI(() =>
            {
                When<FrmModality>(d =>
                {
                    Pick(d, "cmbModality", "127.0.0.1_LUTCT");
                    When<FrmLUT>(l =>
                    {
                        Assert.Equal("灰阶胶片", F<ComboBox>(l, "cmbType").Items[0].ToString());
                        PictureBox pic = F<PictureBox>(l, "pic");
                        before = Mean((Bitmap)pic.Image);
                        F<ImageCurve>(l, "imageCurve").SetKeyPoints(new List<Point> { new Point(0, 264), new Point(133, 40), new Point(266, 0) });
                        after = Mean((Bitmap)pic.Image);
                        F<ComboBox>(l, "cmbLut").Text = "TestLut";
                        Shot(l, "lut");
                        Click(l, "btnApply_Click");
                    });
                    Click(d, "btnLut_Click");
                    Assert.True(File.Exists(lut));
                    Assert.Equal("TestLut", ModalityBLL.GetListArray("IP='127.0.0.1'").Single().Lut);
                    // one entry for each grey level
                    Assert.Equal(256, ((Dictionary<string, int[]>)f.Field("dicLut"))["TestLut"].Length);
                    Assert.Equal("TestLut", ((List<Modality>)f.Field("hosts")).Single(x => x.ModalityID == m.ModalityID).Lut);

                    // reopened, the device's LUT is chosen; the Delete key removes it
                    When<FrmLUT>(l =>
                    {
                        ComboBox combo = F<ComboBox>(l, "cmbLut");
                        selected = combo.Text == "TestLut";
                        l.GetType().GetMethod("cmbLut_PreviewKeyDown", Any).Invoke(l, new object[] { combo, new PreviewKeyDownEventArgs(Keys.Delete) });
                    });
                    Click(d, "btnLut_Click");
                });
                OpenModality();
            });
            Assert.True(before > 0 && after > before + 20, before + " -> " + after);
            Assert.True(selected);
            Assert.False(File.Exists(lut));
            Assert.False(((Dictionary<string, int[]>)f.Field("dicLut")).ContainsKey("TestLut"));
            Assert.Equal(string.Empty, ((List<Modality>)f.Field("hosts")).Single(x => x.ModalityID == m.ModalityID).Lut);
        }

        private static double Mean(Bitmap bmp)
        {
            double sum = 0;
            for (int y = 0; y < bmp.Height; y += 4)
            {
                for (int x = 0; x < bmp.Width; x += 4)
                {
                    sum += bmp.GetPixel(x, y).R;
                }
            }
            return sum / ((bmp.Height + 3) / 4) / ((bmp.Width + 3) / 4);
        }

        [Fact]
        public void HeaderImageSavedWherePrintingFindsIt()
        {
            Modality m = AddDevice("10.9.0.3", "HDR1");
            Assert.True(PrintSettingBLL.Add(new PrintSetting { ModalityID = m.ModalityID, FilmSize = "14INX17IN", Printer = "PDF", Paper = "A4", PrintType = "Grayscale" }));
            string footer = Path.Combine(Path.GetTempPath(), "settings-open", "footer.png");
            Directory.CreateDirectory(Path.GetDirectoryName(footer));
            using (Bitmap b = new Bitmap(300, 40))
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                g.DrawString("Test Hospital - footer", SystemFonts.DefaultFont, Brushes.Black, 4, 12);
                b.Save(footer);
            }
            bool created = false;
            UI(() =>
            {
                When<FrmHeader>(h =>
                {
                    Pick(h, "cmbModality", "10.9.0.3_HDR1");
                    Assert.Equal("14INX17IN", F<ComboBox>(h, "cmbFilmSize").Text);
                    Click(h, "btn_mono_hospitalname_new_Click");
                    created = F<PictureBox>(h, "pic_mono_hospitalname").Image != null;
                    // the new file edited in another program, and OK pressed without Refresh
                    using (Bitmap edited = new Bitmap(120, 30))
                    using (FileStream file = File.Create((string)F<PictureBox>(h, "pic_mono_hospitalname").Tag))
                    {
                        edited.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    When<Form>(dlg =>
                    {
                        // Mono's open-file dialog: the path typed into its file name box, then Open
                        for (int i = 0; i < 40; i++)
                        {
                            // lets the dialog's thumbnail thread finish first
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        FileDialog open = F<FileDialog>(dlg, "owner");
                        F<ComboBox>(open, "fileNameComboBox").Text = footer;
                        Click(open, "OnClickOpenSaveButton");
                    }, x => x.GetType().Name == "DialogForm");
                    Click(h, "btn_mono_footer_open_Click");
                    F<TabControl>(h, "tb").SelectedIndex = 1;
                    Shot(h, "header");
                    Click(h, "btnOk_Click");
                });
                // btnHeader_ItemClick
                using (FrmHeader frm = new FrmHeader())
                {
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.Lang = (string)f.Field("lang");
                    frm.HeaderPercent = (double)f.Field("headerPercent");
                    frm.ShowDialog(f.Main);
                }
            });
            Assert.True(created);
            Assert.Equal(new Size(120, 30), PageImage(m, "HOSPITALNAME").Size);
            Assert.Equal(new Size(300, 40), PageImage(m, "FOOTER").Size);

            string blocked = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "Layout", m.ModalityID.ToString("D4") + "_COLOR_FOOTER_14INX17IN.png");
            UI(() =>
            {
                When<FrmHeader>(h =>
                {
                    Pick(h, "cmbModality", "10.9.0.3_HDR1");
                    // an opened image whose file cannot be written is reported
                    F<PictureBox>(h, "pic_color_footer").Image = new Bitmap(10, 10);
                    Directory.CreateDirectory(blocked);
                    Click(h, "btnOk_Click");
                    Directory.Delete(blocked);
                    Click(h, "btn_mono_hospitalname_del_Click");
                    Click(h, "btn_mono_footer_del_Click");
                });
                using (FrmHeader frm = new FrmHeader())
                {
                    frm.ShowDialog(f.Main);
                }
            });
            Assert.Contains(messages, x => x.Contains("_COLOR_FOOTER_14INX17IN.png"));
            Assert.Null(PageImage(m, "HOSPITALNAME"));
            Assert.Null(PageImage(m, "FOOTER"));
        }

        /// <summary>PrinterManager.GetPageImage for a grey 14INX17IN film of the device.</summary>
        private Image PageImage(Modality m, string kind)
        {
            Type type = typeof(Frmmain).Assembly.GetType("PrintServer.PrinterManager");
            using (IDisposable pm = (IDisposable)Activator.CreateInstance(type, f.Main))
            {
                type.GetProperty("DictionaryModality").SetValue(pm, new Dictionary<string, int> { { m.IP + "_" + m.AETitle, m.ModalityID } });
                return (Image)type.GetMethod("GetPageImage", Any).Invoke(pm, new object[] { m.IP + "_" + m.AETitle, "14INX17IN", "MONO", kind });
            }
        }

        [Fact]
        public void WrongVerificationCodeRefusedCountUnchanged()
        {
            int films = SettingClass.GetPaperCount();
            string id = null;
            UI(() =>
            {
                When<FrmFilmControl>(c =>
                {
                    id = F<TextBox>(c, "txtID").Text;
                    TextBox count = F<TextBox>(c, "txtCount"), sn = F<TextBox>(c, "txtSn");
                    Click(c, "btnOk_Click");
                    count.Text = "99999999999";
                    Click(c, "btnOk_Click");
                    count.Text = "10";
                    Click(c, "btnOk_Click");
                    sn.Text = "0123456789ABCDEF";
                    Shot(c, "film");
                    Click(c, "btnOk_Click");
                    Assert.Equal(string.Empty, sn.Text);
                });
                // btnSn_ItemClick
                using (FrmFilmControl frm = new FrmFilmControl())
                {
                    frm.Lang = (string)f.Field("lang");
                    frm.Count = SettingClass.GetPaperCount();
                    frm.OnCheckedOk += (EventHandler)Handler(typeof(EventHandler), "frm_OnCheckedOk");
                    frm.ShowDialog(f.Main);
                }
            });
            Assert.Equal(8, id.Length);
            Assert.Equal(new[] { "请输入授权使用的胶片数！", "请输入正确的胶片数！", "请输入验证码！", "请输入正确的验证码！" }, messages);
            Assert.Equal(films, SettingClass.GetPaperCount());

            // what a right code leads to (the check itself stays): the film is added and shown
            UI(() =>
            {
                using (FrmFilmControl frm = new FrmFilmControl())
                {
                    frm.pageCount = 10;
                    F<TextBox>(frm, "txtSn").Text = "TEST-ADD-10";
                    f.Call("frm_OnCheckedOk", frm, EventArgs.Empty);
                }
                f.Call("timerDeamon_Tick", null, EventArgs.Empty);
            });
            Assert.Equal(films + 10, SettingClass.GetPaperCount());
            Assert.Contains((films + 10).ToString(), ((BarStaticItem)f.Field("lblFilmCount")).Caption);
        }
    }
}
