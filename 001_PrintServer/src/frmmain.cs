/*
 * Runs the whole print service from one form. The constructor sends log4net output to a trace
 * sink, a memory buffer and a rolling file, and a watcher thread copies buffered events into the
 * on-screen text box. On Load the form reads the INI options and loads LUTs, per-device print
 * settings, printer groups, paper sources and offsets, then starts the DICOM print listener (ps)
 * and the optional second and third kernels. Film boxes from ps_FilmBoxPrinting are either printed
 * at once through PrinterManager or saved as a file plus a Session row, which the timer-driven
 * DoPrint loop picks up later. Each finished sheet raises m_PrintFinish, which bumps the per-size
 * counter and takes one film off the card chip or the local count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DevExpress.XtraBars;
using System.Threading;
using System.Drawing;
using Dicom.PrintScp;
using Dicom.Network.Server;
using Dicom.Network;
using PrintServer.Model;
using PrintServer.BLL;
using DicomObjects;
using PrintServer.Utility;
using System.IO.Pipes;
using log4net;
using System.Linq;
using System.Text;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Printing;
using System.Security.Cryptography;
using System.Drawing.Printing;
using log4net.Repository.Hierarchy;
using log4net.Appender;
using log4net.Layout;
using log4net.Core;
namespace PrintServer
{
    /// <summary>
    /// Holds every piece of shared state (hosts, LUT, print-setting, group, paper-source and offset
    /// dictionaries) in fields. Worker threads read these fields while printing, and the dialog
    /// handlers clear and refill them in place.
    /// </summary>
    public class Frmmain : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Windows sends this message when the session is about to end. WndProc answers it itself,
        /// using blockWindows.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x11;

        /// <summary>
        /// Logging is configured in code, not from a config file. One PatternLayout is shared by
        /// three root appenders, and the root level is opened fully before any other start-up work
        /// runs, so that Init and Load can log from the start.
        /// </summary>
        public Frmmain()
        {
            // log4net pattern: date, thread name, level padded to five characters, logger name,
            // NDC, then the message and a newline.
            var pattern = "%d [%t] %-5p %c [%x] - %m%n";
            var fileName = Path.Combine(Application.StartupPath, "DcmPrintServer.log");
            // The default log4net repository is cast to Hierarchy so appenders can be added to its
            // root logger directly. Setting Configured to true further down marks the repository
            // as set up without any XML configuration.
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Name = "DcmPrintServer";

            // TraceAppender forwards every event to System.Diagnostics.Trace, so a debugger or
            // trace listener sees the same lines as the file.
            TraceAppender tracer = new TraceAppender();
            PatternLayout patternLayout = new PatternLayout();
            patternLayout.ConversionPattern = pattern;
            patternLayout.ActivateOptions();
            tracer.Layout = patternLayout;
            tracer.ActivateOptions();
            hierarchy.Root.AddAppender(tracer);

            // MemoryAppender keeps events in memory until LogWatcher reads and clears them. It is
            // the only source for the text box on the form.
            logger = new MemoryAppender();
            logger.Layout = patternLayout;
            logger.ActivateOptions();
            hierarchy.Root.AddAppender(logger);

            // Rolls by size. Once the file reaches 10MB it is renamed, and at most four backups
            // are kept, so about five files of up to 10MB exist at once. StaticLogFileName keeps
            // the live file under the same name, DcmPrintServer.log in the startup folder, and the
            // text is written as Unicode.
            RollingFileAppender roller = new RollingFileAppender();
            roller.Encoding = Encoding.Unicode;
            roller.Layout = patternLayout;
            roller.AppendToFile = true;
            roller.RollingStyle = RollingFileAppender.RollingMode.Size;
            roller.MaxSizeRollBackups = 4;
            roller.MaximumFileSize = "10MB";
            roller.StaticLogFileName = true;
            roller.File = fileName;
            roller.ActivateOptions();
            hierarchy.Root.AddAppender(roller);

            // Level.All lets every event from every logger reach all three appenders; nothing is
            // filtered here.
            hierarchy.Root.Level = Level.All;
            hierarchy.Configured = true;

            // The watcher is a foreground thread, because IsBackground is left false. FormClosing
            // must clear logWatching and Join it, otherwise the thread would keep the process
            // running.
            logWatcher = new Thread(LogWatcher);
            logWatcher.Start();

            InitializeComponent();
            // Cleared here; Frmmain_Load fills it later from GetCompany.
            this.lblCompany.Caption = string.Empty;
            this.btnWarning.Visibility = BarItemVisibility.Never;
            // timerPrint stays off until Init decides, from isSave and isUseKernel3, whether
            // DoPrint needs to run at all.
            timerPrint.Enabled = false;
            timerPrint.Tick += new EventHandler(timerPrint_Tick);
            SettingClass.Init();
            // InitMWIC decides IsHaveCardReader, which picks the count source for the label below
            // and for every later film check.
            InitMWIC();
            // With a reader the label shows whatever ReadCardPaperCount returns. That is either
            // the digits of the remaining count or a localized card error message, placed where
            // {0} stands.
            if (IsHaveCardReader)
            {
                lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", ReadCardPaperCount().ToString());
            }
            else
            {
                lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", SettingClass.GetPaperCount().ToString());
            }
        }

        #region 记录日志
        /// <summary>
        /// Thread that runs LogWatcher; started by the constructor and joined by FormClosing.
        /// </summary>
        Thread logWatcher;
        /// <summary>
        /// Buffer that LogWatcher drains every half second.
        /// </summary>
        MemoryAppender logger;
        /// <summary>
        /// Loop flag for LogWatcher; FormClosing sets it to false so the loop ends after its
        /// current sleep.
        /// </summary>
        private bool logWatching = true;

        delegate void delOneStr(String text);
        /// <summary>
        /// Called from the watcher thread, so it re-enters itself on the UI thread through Invoke.
        /// Invoke is synchronous, which makes lines arrive in order and makes the watcher wait
        /// until each line is drawn. When the box holds more than 300 lines it is cleared and
        /// starts again with the newest line, so it never grows much past 300 lines.
        /// </summary>
        private void AppendLog(String _log)
        {
            if (this.rtb.InvokeRequired)
            {
                delOneStr onestr = new delOneStr(AppendLog);
                // Posted, not waited for: FormClosing joins this thread on the UI thread.
                this.rtb.BeginInvoke(onestr, new object[] { _log });
            }
            else
            {
                if (this.rtb.Lines.Length > 300)
                {
                    this.rtb.Clear();
                    this.rtb.AppendText(_log);
                }
                else
                    this.rtb.AppendText(_log);
            }
        }
        /// <summary>
        /// Polls the memory buffer every 500 ms, takes out the events it finds in one step and
        /// appends each message to the text box. Only RenderedMessage is used, not the shared
        /// layout.
        /// </summary>
        void LogWatcher()
        {
            while (logWatching)
            {
                var events = logger.PopAllEvents();
                if (events != null
                    && events.Length > 0)
                {
                    foreach (var log in events)
                    {
                        // The time shown is the moment of display, not the event's own timestamp,
                        // so it can trail the event by up to half a second. Example output: two
                        // spaces, [HH:mm:ss], three spaces, message, CRLF.
                        var msg = "  [" + DateTime.Now.ToString("HH:mm:ss") + "]   " + log.RenderedMessage + "\r\n";
                        AppendLog(msg);
                    }
                }
                Thread.Sleep(500);
            }
        }
        #endregion

        #region 读卡器
        /// <summary>
        /// Set once by InitMWIC. When true, film is counted on the card chip (ReadCardPaperCount,
        /// CardCounter); otherwise through SettingClass or PaperCountClass.
        /// </summary>
        bool IsHaveCardReader = false;
        //读卡器
        private void InitMWIC()
        {
            Boolean bOK;
            bOK = MWIC.MW_URD_R310.Init();
            if (bOK)
            {
                IsHaveCardReader = true;
                this.btnSn.Visibility = BarItemVisibility.Never;
                this.btnAddFilm.Visibility = BarItemVisibility.Never;
            }
        }
        /// <summary>
        /// Encodes the text as GB2312, hashes it with MD5 and keeps bytes 4 to 11 of the 16-byte
        /// digest. BitConverter turns those 8 bytes into "AB-CD-..." (23 characters), and removing
        /// the dashes leaves 16 upper-case hex digits. CardCounter writes checksums and
        /// ReadCardPaperCount checks them with this same method, so changing the encoding or the
        /// byte range would make every existing card fail.
        /// </summary>
        public static string MD5_16(string str)
        {
            MD5CryptoServiceProvider md5CryptProvider;
            UTF8Encoding enTextUTF_8 = null;
            byte[] hashBytes;
            byte[] dataBytes;
            string strHex = null;
            md5CryptProvider = new MD5CryptoServiceProvider();

            enTextUTF_8 = new UTF8Encoding();
            Encoding gb = System.Text.Encoding.GetEncoding("GB2312");
            dataBytes = gb.GetBytes(str);
            hashBytes = md5CryptProvider.ComputeHash(dataBytes);
            strHex = BitConverter.ToString(hashBytes, 4, 8);
            strHex = strHex.Replace("-", "");
            return strHex;

        }
        /// <summary>
        /// Zero-pads a non-negative value to len digits by adding 10^len and keeping the last len
        /// characters. Example: value 37, len 8 gives 100000037, which becomes "00000037". Values
        /// of 10^len or more lose their high digits, and len must stay at 9 or below for 10^len to
        /// fit in an int. Callers always pass 8.
        /// </summary>
        String FormatNumber(int value, int len)
        {
            int t = (int)(System.Math.Pow(10, (len)));
            t += value;
            string r = t.ToString();
            return r.Substring(r.Length - len, len);
        }
        //读取读卡器内记忆片的计数
        private String ReadCardPaperCount()
        {
            if (false == MWIC.MW_URD_R310.GetStatus())
            {
                return MW_URD_CardNotFound;
            }

            // A counter of 0 from the reader is reported as a locked or missing card before any
            // password check.
            if (MWIC.MW_URD_R310.GetCounter() == 0)
            {
                return MW_URD_CardLocked;
            }
            if (MWIC.MW_URD_R310.CheckPassword("CARD_PASSWORD"))
            {
                String strFilmNum = MWIC.MW_URD_R310.ReadData8(32);
                String strMd5 = MWIC.MW_URD_R310.ReadData16(48);
                int filmnum = 0;
                // Count text that is not an integer means the card was never written in this
                // format, and it is reported as not valid.
                if (!int.TryParse(strFilmNum, out filmnum))
                {
                    return MW_URD_NotAvalide;
                }
                // GetCompany reads and decrypts the institution name from the INI file. Because
                // that name is part of the checksum, a card written under one institution name
                // fails verification under another, and an empty name is replaced by "n/a".
                string ss = GetCompany().Trim();
                if (ss == string.Empty)
                {
                    strFilmNum = "n/a";
                }
                else
                {
                    strFilmNum = ss.ToUpper().Trim();
                }

                // Example: company "ABC" and count 120 give "ABC00000120" followed by the fixed
                // suffix. MD5_16 of that string must equal the 16 hex digits read from address 48.
                strFilmNum += FormatNumber(filmnum, 8);
                strFilmNum += "CARD_SALT";
                strFilmNum = MD5_16(strFilmNum);
                if (strMd5 == strFilmNum)
                {
                    // A correctly signed card whose count is 0 or below asks for a new card rather
                    // than returning "0".
                    if (filmnum <= 0)
                    {
                        return MW_URD_ChangeCard;
                    }
                    return filmnum.ToString();
                }
                else
                {
                    return MW_URD_CardError;
                }
            }
            else
            {
                return MW_URD_NotAvalide;
            }

        }

        /// <summary>
        /// Same verification steps as ReadCardPaperCount, then one film is taken off: the count
        /// drops by one and both count and checksum are written back. It returns true only when at
        /// least one film is still left after the deduction; every failure puts the matching
        /// localized text in msg. DoPrint calls this before a saved job is sent, and m_PrintFinish
        /// calls it after each finished sheet.
        /// </summary>
        Boolean CardCounter(out string msg)
        {
            msg = string.Empty;
            if (false == MWIC.MW_URD_R310.GetStatus())
            {
                msg = MW_URD_CardNotFound;
                return false;
            }

            if (MWIC.MW_URD_R310.GetCounter() == 0)
            {
                msg = MW_URD_CardLocked;
                return false;
            }
            if (MWIC.MW_URD_R310.CheckPassword("CARD_PASSWORD"))
            {
                String strFilmNum = MWIC.MW_URD_R310.ReadData8(32);
                String strMd5 = MWIC.MW_URD_R310.ReadData16(48);
                int filmnum = 0;
                if (!int.TryParse(strFilmNum, out filmnum))
                {
                    msg = MW_URD_NotAvalide;
                    return false;
                }
                string ss = GetCompany().Trim();
                if (ss == string.Empty)
                {
                    strFilmNum = "n/a";
                }
                else
                {
                    strFilmNum = ss.ToUpper().Trim();
                }
                strFilmNum += FormatNumber(filmnum, 8);
                strFilmNum += "CARD_SALT";
                strFilmNum = MD5_16(strFilmNum);
                if (strMd5 == strFilmNum)
                {
                    // The deduction happens before any write, so the values written below always
                    // describe the new count.
                    filmnum--;
                    // Example: a chip holding 0 gives -1 here. The reader beeps three times and
                    // nothing is written, so the card stays at 0.
                    if (filmnum < 0)
                    {
                        MWIC.MW_URD_R310.Beep(10);
                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);
                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);
                        msg = MW_URD_ChangeCard;
                        return false;
                    }
                    // The checksum is rebuilt over the new count, exactly as ReadCardPaperCount
                    // rebuilds it, so that the next read of this card still verifies.
                    strFilmNum = string.Empty;
                    if (ss == string.Empty)
                    {
                        strFilmNum = "n/a";
                    }
                    else
                    {
                        strFilmNum = ss.ToUpper().Trim();
                    }
                    strFilmNum += FormatNumber(filmnum, 8);
                    strFilmNum += "CARD_SALT";
                    strFilmNum = MD5_16(strFilmNum);
                    // Count and checksum go to the same addresses ReadCardPaperCount reads from: 8
                    // digits at 32 and 16 hex digits at 48.
                    MWIC.MW_URD_R310.WriteData8(32, FormatNumber(filmnum, 8));
                    MWIC.MW_URD_R310.WriteData16(48, strFilmNum);
                    // Example: a chip holding 1 is written as 0 here. The film is still counted,
                    // but the method returns false with the change-card message, so the caller
                    // shows it at once.
                    if (filmnum <= 0)
                    {
                        MWIC.MW_URD_R310.Beep(10);
                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);
                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);
                        msg = MW_URD_ChangeCard;
                        return false;
                    }
                    // One longer beep marks a successful deduction; three short ones mark every
                    // refusal.
                    MWIC.MW_URD_R310.Beep(15);
                    return true;
                }
                else
                {
                    msg = MW_URD_CardError;
                    return false;
                }
            }
            else
            {
                msg = MW_URD_NotAvalide;
                return false;
            }

        }
        #endregion

        #region 语言处理
        /// <summary>
        /// Empty until Init sets it. The setter only reacts to a real change, so setting the same
        /// value again does not reload the captions.
        /// </summary>
        string lang = string.Empty;
        /// <summary>
        /// Init and the language menu items assign the upper-case form ("ZH-CHS" or "EN-GB"), and
        /// the code elsewhere compares lang to "EN-GB" exactly, case included, to pick English log
        /// text.
        /// </summary>
        public string Lang
        {
            get { return lang; }
            set
            {
                if (lang != value)
                {
                    lang = value;
                    SetLanguage();
                }
            }
        }
        /// <summary>
        /// These Chinese defaults hold until UpdateUI replaces them with resource strings for the
        /// chosen culture. UpdateUI also copies them into PaperCountClass so both classes report
        /// card errors in the same language.
        /// </summary>
        string MW_URD_CardNotFound = "未找到卡片！";
        string MW_URD_CardLocked = "无卡或卡片已锁定！";
        string MW_URD_NotAvalide = "卡片无效！";
        string MW_URD_ChangeCard = "胶片已用完，请更换卡片！";
        string MW_URD_CardError = "验证卡片信息错误！";
        string MW_URD_CardDown = "请将卡片芯片朝下插入读卡器！";

        string RES_ERROR = "错误";
        string RES_INFOMATION = "提示";
        string RES_LISTEN_PORT_SUCCESS = "监听 {0} 成功";
        string RES_LISTEN_PORT_FAILED = "监听 {0} 失败";
        string RES_FILMCOUNT_ZERO = "可用胶片数为 0，请与供应商联系！";
        string RES_RESET = "确定要重新启动吗？";
        string RES_ADDFILM_SUCCESS = "胶片添加成功！";
        string RES_EXIT = "确定要退出吗？";
        string RES_CLEAR_COUNTER = "确定要清除当前的打印计数吗？";
        string RES_AUTORUN_ERROR = "由于用户权限的问题，操作注册表失败！\n您可以将在启动组中创建本程序的快捷方式，以便开机自动运行！";
        string RES_NOTIFYICON_NO_COMPANY = "DcmPrintServer\n可用胶片数：{0} 张";
        string RES_NOTIFYICON_COMPANY = "DcmPrintServer\n仅供〖{0}〗使用\n可用胶片数：{1} 张";
        string RES_REMAINING_AMOUNT = "可用胶片数：{0}";
      
        /// <summary>
        /// Any value other than zh-CHS or en-GB, compared without regard to case, falls back to
        /// zh-CHS. Only the current thread's UI culture is changed, which is enough because
        /// UpdateUI reads every resource string at once into fields that the worker threads then
        /// use.
        /// </summary>
        private void SetLanguage()
        {
            string strLanguage = string.Empty;
            strLanguage = lang.Trim();
            if (lang.Trim() == string.Empty)
            {
                strLanguage = "zh-CHS";
            }
            if (lang.Trim().ToUpper() != ("ZH-CHS") && lang.Trim().ToUpper() != "EN-GB")
            {
                strLanguage = "zh-CHS";
            }
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(strLanguage);
            UpdateUI();
        }
        /// <summary>
        /// A ResourceManager for Frmmain reads every caption and message by key under the current
        /// UI culture. This covers toolbar items, tray menu items and the RES_/MW_URD_ strings. The
        /// film-count and listen labels are rebuilt at the end so they switch language at once.
        /// </summary>
        private void UpdateUI()
        {
            System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Frmmain));
            mn_enGB.Caption = res.GetString("mn_enGB.Caption");
            mn_zhCHS.Caption = res.GetString("mn_zhCHS.Caption");
            mnAbout.Caption = res.GetString("mnAbout.Caption");
            mnCounter.Caption = res.GetString("mnCounter.Caption");
            mnExit.Caption = res.GetString("mnExit.Caption");
            mnHeader.Caption = res.GetString("mnHeader.Caption");
            mnLogin.Caption = res.GetString("mnLogin.Caption");
            mnOption.Caption = res.GetString("mnOption.Caption");
            mnPrintSetting.Caption = res.GetString("mnPrintSetting.Caption");
            mnViewLog.Caption = res.GetString("mnViewLog.Caption");
            btnSn.Caption = res.GetString("btnSn.Caption");
            btnReset.Caption = res.GetString("btnReset.Caption");
            barLang.Caption = res.GetString("barLang.Caption");
            RES_ERROR = res.GetString("RES_ERROR");
            RES_INFOMATION = res.GetString("RES_INFOMATION");
            RES_LISTEN_PORT_SUCCESS = res.GetString("RES_LISTEN_PORT_SUCCESS");
            RES_LISTEN_PORT_FAILED = res.GetString("RES_LISTEN_PORT_FAILED");
            RES_FILMCOUNT_ZERO = res.GetString("RES_FILMCOUNT_ZERO");
            RES_RESET = res.GetString("RES_RESET");
            RES_ADDFILM_SUCCESS = res.GetString("RES_ADDFILM_SUCCESS");
            RES_EXIT = res.GetString("RES_EXIT");
            RES_CLEAR_COUNTER = res.GetString("RES_CLEAR_COUNTER");
            RES_AUTORUN_ERROR = res.GetString("RES_AUTORUN_ERROR");
            // The resource text holds a backslash followed by n as two characters; replacing them
            // with a real line break lets the tray tooltip show several lines.
            RES_NOTIFYICON_COMPANY = res.GetString("RES_NOTIFYICON_COMPANY").Replace(@"\n", "\n");
            RES_NOTIFYICON_NO_COMPANY = res.GetString("RES_NOTIFYICON_NO_COMPANY").Replace(@"\n", "\n");
            RES_REMAINING_AMOUNT = res.GetString("RES_REMAINING_AMOUNT");
            MW_URD_CardNotFound = res.GetString("MW_URD_CardNotFound");
            MW_URD_CardLocked = res.GetString("MW_URD_CardLocked");
            MW_URD_NotAvalide = res.GetString("MW_URD_NotAvalide");
            MW_URD_ChangeCard = res.GetString("MW_URD_ChangeCard");
            MW_URD_CardError = res.GetString("MW_URD_CardError");
            MW_URD_CardDown = res.GetString("MW_URD_CardDown");
            // PaperCountClass keeps its own static copies of the card messages, so they have to be
            // pushed there on every language change.
            PaperCountClass.MW_URD_CardNotFound = MW_URD_CardNotFound;
            PaperCountClass.MW_URD_CardLocked = MW_URD_CardLocked;
            PaperCountClass.MW_URD_NotAvalide = MW_URD_NotAvalide;
            PaperCountClass.MW_URD_ChangeCard = MW_URD_ChangeCard;
            PaperCountClass.MW_URD_CardError = MW_URD_CardError;
            PaperCountClass.MW_URD_CardDown = MW_URD_CardDown;
            btnLogin.Caption = res.GetString("btnLogin.Caption");
            btnLogin.Description = res.GetString("btnLogin.Description");
            btnLogin.Hint = res.GetString("btnLogin.Hint");

            btnOption.Caption = res.GetString("btnOption.Caption");
            btnOption.Description = res.GetString("btnOption.Description");
            btnOption.Hint = res.GetString("btnOption.Hint");

            btnPrintSetting.Caption = res.GetString("btnPrintSetting.Caption");
            btnPrintSetting.Description = res.GetString("btnPrintSetting.Description");
            btnPrintSetting.Hint = res.GetString("btnPrintSetting.Hint");

            btnCounter.Caption = res.GetString("btnCounter.Caption");
            btnCounter.Description = res.GetString("btnCounter.Description");
            btnCounter.Hint = res.GetString("btnCounter.Hint");

            btnViewLog.Caption = res.GetString("btnViewLog.Caption");
            btnViewLog.Description = res.GetString("btnViewLog.Description");
            btnViewLog.Hint = res.GetString("btnViewLog.Hint");

            btnAbout.Caption = res.GetString("btnAbout.Caption");
            btnAbout.Description = res.GetString("btnAbout.Description");
            btnAbout.Hint = res.GetString("btnAbout.Hint");

            btnHeader.Caption = res.GetString("btnHeader.Caption");
            btnHeader.Description = res.GetString("btnHeader.Description");
            btnHeader.Hint = res.GetString("btnHeader.Hint");

            btnAddFilm.Caption = res.GetString("btnAddFilm.Caption");
            btnAddFilm.Description = res.GetString("btnAddFilm.Description");
            btnAddFilm.Hint = res.GetString("btnAddFilm.Hint");

            // Rebuilt from _port with the success text only; InitPrintSCP and the Port setter are
            // the places that choose between success and failure.
            lblListen.Caption = RES_LISTEN_PORT_SUCCESS.Replace("{0}", _port.ToString());
            if (this.IsHaveCardReader)
            {
                lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", ReadCardPaperCount().ToString());
            }
            else
            {
                lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", SettingClass.GetPaperCount().ToString());
            }

            // The company label is shown only in the Chinese UI. Here lang is compared without
            // regard to case, so both "zh-CHS" and "ZH-CHS" match.
            if (lang.ToUpper() == ("zh-CHS".ToUpper()))
            {
                this.lblCompany.Visibility = BarItemVisibility.Always;
            }
            else
            {
                this.lblCompany.Visibility = BarItemVisibility.Never;
            }
        }
        #endregion

        #region 打印线程
        /// <summary>
        /// Age in days after which printed sessions are deleted by DeleteSessionFiles. Init reads
        /// it from the INI file and resets values of 0 or below to 15.
        /// </summary>
        int DeleteDays = 15;//删除天数之前的文件
        /// <summary>
        /// When true, DoPrint sends a saved job only if the target printer's Windows queue is empty
        /// (CanPrint).
        /// </summary>
        bool isSmartPrint = true;//是否智能排队打印
        /// <summary>
        /// LUT name, meaning the file name without .lut, mapped to its first 255 values. LoadLut
        /// and the LUT dialog events keep it filled, and every PrinterManager receives this same
        /// dictionary.
        /// </summary>
        Dictionary<string, int[]> dicLut = new Dictionary<string, int[]>();

        /// <summary>
        /// Known devices from the database. LoadModality trims the list to four in the standard
        /// edition, and ps_UnknownModalityPrint appends newly seen devices.
        /// </summary>
        List<Modality> hosts = new List<Modality>();
        /// <summary>
        /// The outer key is the device's ModalityKey, the same IP_AETitle form that GetPrinter
        /// builds from a session. The inner key is film size, underscore, upper-case print type,
        /// for example "14INX17IN_GRAYSCALE".
        /// </summary>
        Dictionary<string, Dictionary<string, PrintSetting>> dictionaryPrintSetting = new Dictionary<string, Dictionary<string, PrintSetting>>();
        /// <summary>
        /// IP_AETitle (AE title stripped of CR, LF and NUL) mapped to ModalityID; rebuilt by
        /// LoadModality and handed to every PrinterManager.
        /// </summary>
        Dictionary<string, int> dictionaryModality = new Dictionary<string, int>();

        /// <summary>
        /// Main listener port; Init replaces this default with the INI value, which itself defaults
        /// to 104.
        /// </summary>
        int _port = 5040;
        string _dataSavePath = @"d:\PrintData";
        /// <summary>
        /// Log mode passed to LogMan. Init reduces it modulo 3, and mode 2 also switches on
        /// DicomObjects logging through InitDicomLog.
        /// </summary>
        int _logType = 1;
        /// <summary>
        /// Fraction of the blank page area given to the header. Init keeps it between 0 and 1 and
        /// falls back to 0.5.
        /// </summary>
        double headerPercent = 0.8F;

        /// <summary>
        /// Fires every 5 seconds (set in Init) and drives DoPrint. It runs only while saving or the
        /// third kernel is enabled.
        /// </summary>
        System.Windows.Forms.Timer timerPrint = new System.Windows.Forms.Timer();
        /// <summary>
        /// True saves each film box as a file plus a Session row to be printed later by DoPrint.
        /// False prints straight from the listener event and then removes the job from the
        /// listener.
        /// </summary>
        bool isSave = true;
        double imageCellPercent = 1F;
        /// <summary>
        /// Chooses between a background thread and the calling thread, both for the listener
        /// start-up and for each print request and DoPrint pass.
        /// </summary>
        bool isMultiThreadPrint = true;
        /// <summary>
        /// Fraction of the paper actually used. Init divides values above 1 by 100, so an INI value
        /// of 98 becomes 0.98.
        /// </summary>
        double actualUsed = 0.98F;
        bool IS_LANDSCAPE_HEADER = true;
        bool isDrawBlackWholePrintable = true;
        /// <summary>
        /// Port of the second kernel's DcmServer; read from the second-kernel section of the INI
        /// file with 5041 as fallback.
        /// </summary>
        int _port2 = 5041;
        Thread PrintThread;

        /// <summary>
        /// Each print thread runs DoPrint once and then ends. timerPrint_Tick starts the next one
        /// only after the previous has stopped, so timer-driven passes never overlap. BelowNormal
        /// priority keeps a long print pass from starving the UI and the listener.
        /// </summary>
        void NewPrintThread()
        {
            PrintThread = new Thread(() => { DoPrint(); });
            PrintThread.IsBackground = true;
            PrintThread.Priority = ThreadPriority.BelowNormal;
            PrintThread.Start();
        }
        /// <summary>
        /// Runs once at start-up on its own thread. It selects sessions that are not yet deleted,
        /// marked printed and at least DeleteDays days old, deletes each session's file when it
        /// exists, and sets the session's delete flag. A failed query ends the thread quietly, and
        /// the delete flag is set even when the file could not be removed, so that row is never
        /// picked again.
        /// </summary>
        void DeleteSessionFiles()
        {
            Thread t = new Thread(new ThreadStart(() => {
                DataSet ds = new DataSet();
                try
                {
                    ds = PrintServer.BLL.SessionBLL.GetList(" delFlag=0 and PrintStatus='已打印' and  DATEDIFF('D', CreateDateTime,Now() )>=" + DeleteDays);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
                if (ds.Tables.Count == 0)
                    return;
                string SessionUID = string.Empty;
                string fileName = string.Empty;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Rows without a SessionUID are skipped entirely, because the flag update
                    // needs the UID as its key.
                    if (!row.IsNull("SessionUID"))
                    {
                        SessionUID = row["SessionUID"].ToString().Trim();

                        if (row.IsNull("FileName"))
                        {
                            fileName = string.Empty;
                        }
                        else
                        {
                            fileName = row["FileName"].ToString().Trim();
                        }
                        if (File.Exists(fileName))
                        {
                            try
                            {
                                File.Delete(fileName);
                            }
                            catch (Exception ex)
                            {
                                ex.ToString();
                            }
                        }
                        PrintServer.BLL.SessionBLL.UpdateDelFlag(SessionUID, true);
                    }
                }
            }));
            t.Priority = ThreadPriority.AboveNormal;
            t.Start();
        }
        /// <summary>
        /// In multithread mode a tick only checks whether the last print thread has stopped and, if
        /// so, starts a new one. PrintThread must therefore already exist, which Frmmain_Load
        /// ensures by calling NewPrintThread. In single-thread mode the timer is switched off while
        /// DoPrint runs on the UI thread, so that a tick cannot re-enter it, and is switched back
        /// on afterwards.
        /// </summary>
        private void timerPrint_Tick(object sender, EventArgs e)
        {
            if (isMultiThreadPrint)
            {
                // ThreadState is a set of flags, and a background thread also carries Background.
                if ((PrintThread.ThreadState & System.Threading.ThreadState.Stopped) != 0
                   || (PrintThread.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
                {
                    NewPrintThread();
                }
            }
            else
            {
                timerPrint.Enabled = false;
                DoPrint();
                timerPrint.Enabled = isSave || isUseKernel3;
            }
        }

        /// <summary>
        /// Loads a saved film box with DicomObjects. Any read error is logged and null is returned,
        /// which DoPrint turns into the failed status.
        /// </summary>
        private DicomDataSet ReadFilmBox(string fn)
        {
            DicomDataSets sets = new DicomDataSetsClass();
            DicomDataSet filmBox = null;
            try
            {
                filmBox = sets.ReadFile(fn);
            }
            catch (Exception ex)
            {
                LogMan.LogException(_logType, "ReadFilmBox", ex);
            }

            return filmBox;
        }
        /// <summary>
        /// Maps a session to the printer chosen for its device, film size and print type, returned
        /// upper-case and trimmed. An empty print type is read as GRAYSCALE, to match the inner
        /// keys built by LoadDictionaryPrintSetting. The method returns empty when no setting
        /// exists and also when the setting names a printer group, so CanPrint lets sessions that
        /// map to the default printer or to a group print at once.
        /// </summary>
        private string GetPrinter(PrintServer.Model.Session session)
        {
            string key = session.IP.Trim() + "_" + session.AETitle.Trim();
            string printType = session.PrintType.Trim().ToUpper();
            if (printType.Trim() == string.Empty)
            {
                printType = "GRAYSCALE";
            }
            if (dictionaryPrintSetting.ContainsKey(key))
            {
                Dictionary<string, PrintSetting> dict = dictionaryPrintSetting[key];
                if (dict.ContainsKey(session.FilmSize + "_" + printType))
                {
                    PrintSetting printSetting = dict[session.FilmSize + "_" + printType];
                    if (printSetting != null)
                    {
                        string printerGroupName = printSetting.Printer.ToUpper().Trim();
                        if (dicGroupPrinter.ContainsKey(printerGroupName))
                        {
                            return string.Empty;
                        }
                        else
                        {
                            return printerGroupName;
                        }
                    }
                }
            }
            return string.Empty;

        }
        /// <summary>
        /// True when the session has no one fixed printer (the default printer, or a group's least
        /// busy member), or when its printer's Windows queue reports zero jobs. A printer whose
        /// queue cannot be found counts as zero jobs and so is allowed.
        /// </summary>
        private bool CanPrint(PrintServer.Model.Session session)
        {
            string printer = GetPrinter(session);
            if (printer.Trim() == string.Empty)
            {
                return true;
            }
            int count = GetPrinterJobsCount(printer);
            if (count > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns 0 when no queue by that name is found, so an unknown printer looks idle.
        /// </summary>
        private int GetPrinterJobsCount(string PrinterName)
        {
            PrintQueue pq = GetPrintQueue(PrinterName);
            if (pq == null)
            {
                return 0;
            }
            return pq.NumberOfJobs;
        }
        /// <summary>
        /// Builds a new LocalPrintServer on every call and scans local and connected queues. Names
        /// are compared after upper-casing and trimming, and the first match wins; null is returned
        /// if none matches.
        /// </summary>
        private PrintQueue GetPrintQueue(string PrinterName)
        {
            LocalPrintServer lps = new LocalPrintServer();
            lps.Refresh();
            EnumeratedPrintQueueTypes[] enumerationFlags = { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections };
            foreach (PrintQueue pq in lps.GetPrintQueues(enumerationFlags))
            {
                if (pq.Name.ToUpper().Trim() == PrinterName.ToUpper().Trim())
                {
                    return pq;
                }
            }
            return null;
        }
        /// <summary>
        /// One pass over saved jobs. It returns at once unless saving or the third kernel is on,
        /// then loads unprinted sessions created within the last 12 hours, oldest first. Each
        /// session must first find film: in card mode CardCounter deducts one film before the job
        /// is sent, while in local mode the pass ends once the count reaches 0. A missing or
        /// unreadable file sets the failed status; otherwise the film box goes to a fresh
        /// PrinterManager, and m_PrintFinish marks it printed.
        /// </summary>
        private void DoPrint()
        {
            if (!isSave && !isUseKernel3)
                return;
            List<PrintServer.Model.Session> sessions = new List<PrintServer.Model.Session>();
            try
            {
                // A database error is only logged, and the empty list makes the pass do nothing.
                // Unprinted sessions older than 12 hours fall outside this filter and are never
                // retried.
                sessions = PrintServer.BLL.SessionBLL.GetModels("  PrintStatus='未打印' and  DATEDIFF('h', CreateDateTime,Now() )<=12 order by createdatetime");
            }
            catch (Exception ex)
            {
                if ("EN-GB" == lang)
                    LogMan.LogException(_logType, "DoPrint->SessionBLL.GetModels Error ", ex);
                else
                    LogMan.LogException(_logType, "DoPrint->SessionBLL.GetModels 数据库操作失败 ", ex);
            }

            string msg = string.Empty;
            int tmpCount = 0;
            foreach (var s in sessions)
            {
                // Hidden btnSn is the card-mode test, matching InitMWIC.
                if (btnSn.Visibility == BarItemVisibility.Never)
                {
                    msg = string.Empty;
                    if (!CardCounter(out msg))
                    {
                        // A card failure shows its message on the label and ends the pass; the
                        // remaining sessions wait for the next pass.
                        lblFilmCount.Caption = msg;
                        break;
                    }
                    lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", ReadCardPaperCount().ToString());
                }
                else
                {
                    // The local count is only checked here, never reduced; the deduction happens
                    // in m_PrintFinish after a sheet has printed.
                    tmpCount = SettingClass.GetPaperCount();
                    if (tmpCount <= 0)
                    {
                        break;
                    }
                }
                // With smart printing off every session is sent at once. With it on, a session
                // whose printer is busy is skipped and stays unprinted for a later pass.
                if ((isSmartPrint && CanPrint(s)) || (!isSmartPrint))
                {
                    if (!File.Exists(s.FileName))
                    {
                        PrintServer.BLL.SessionBLL.UpdatePrintStatus(s.SessionUID, "打印失败");
                        if ("EN-GB" == lang)
                            LogMan.LogInfo(_logType, "DoPrint() File Not Found " + s.FileName);
                        else
                            LogMan.LogInfo(_logType, "DoPrint() 未找到文件 " + s.FileName);
                    }
                    else
                    {
                        var FilmBox = ReadFilmBox(s.FileName);
                        if (FilmBox == null)
                        {
                            PrintServer.BLL.SessionBLL.UpdatePrintStatus(s.SessionUID, "打印失败");
                        }
                        else
                        {
                            #region
                            // A new PrinterManager is built for every job. It receives references
                            // to the shared option values and dictionaries, and the LUT name maps
                            // are rebuilt from hosts each time, so LUT changes made in the dialogs
                            // apply to the next job.
                            using (PrinterManager m = new PrinterManager(this))
                            {
                                m.IsEnglish = ("EN-GB" == lang);
                                m.DicOffset = DicOffset;
                                m.IsPrintColorBlock = isPrintColorBlock;
                                m.ImageCellPercent = imageCellPercent;
                                m.IsDrawBlackWholePrintable = isDrawBlackWholePrintable;
                                m.IS_STRETCH_PRINT = IS_STRETCH_PRINT;
                                m.IS_STRETCH_IMAGE = IS_STRETCH_IMAGE;
                                m.HeaderPercent = headerPercent;
                                m.IS_LANDSCAPE_HEADER = IS_LANDSCAPE_HEADER;
                                m.IsFlipPrint = isFlipPrint;
                                m.DictionaryPaperSource = DicPaperSource;
                                m.DicGroupPrinter = dicGroupPrinter;
                                m.SessionUID = s.SessionUID;
                                m.DicLut = dicLut;
                                m.ActualUsed = actualUsed;
                                m.IsSaveBmp = isSaveBmp;

                                // These maps use IP_AETitle exactly as stored in hosts, without
                                // the CR, LF and NUL stripping that LoadModality applies to
                                // hostsLut. Later duplicates overwrite earlier ones.
                                Dictionary<string, string> hostsLutTemp = new Dictionary<string, string>();
                                Dictionary<string, string> hostsCLutTemp = new Dictionary<string, string>();
                                foreach (Modality host in hosts)
                                {
                                    string _key = host.IP + "_" + host.AETitle;
                                    if (hostsLutTemp.ContainsKey(_key))
                                        hostsLutTemp[_key] = host.Lut;
                                    else
                                        hostsLutTemp.Add(_key, host.Lut);

                                    if (hostsCLutTemp.ContainsKey(_key))
                                        hostsCLutTemp[_key] = host.CLut;
                                    else
                                        hostsCLutTemp.Add(_key, host.CLut);
                                }
                                m.DictionaryModality = dictionaryModality;
                                m.HostsLut = hostsLutTemp;
                                m.HostsCLut = hostsCLutTemp;
                                // The handler is attached before Print and removed after it, so
                                // m_PrintFinish runs for each sheet of this job only, on this
                                // thread.
                                m.PrintFinish += new PrinterManager.PrintFinishEventHandler(m_PrintFinish);
                                m.DictionaryPrintSetting = dictionaryPrintSetting;
                                // An exception during printing marks the session failed; the
                                // printed status is set only by m_PrintFinish.
                                try
                                {
                                    m.Print(FilmBox, s.IP, s.AETitle);
                                }
                                catch (Exception ex)
                                {
                                    LogMan.LogException(_logType, "DoPrint->m.Print(FilmBox, s.IP, s.AETitle);", ex);
                                    PrintServer.BLL.SessionBLL.UpdatePrintStatus(s.SessionUID, "打印失败");
                                }
                                m.PrintFinish -= m_PrintFinish;
                                m.Dispose();
                            }
                            #endregion

                            // A forced collection and a half-second pause between jobs; each job
                            // loads full image data through DicomObjects and GDI.
                            GC.Collect();
                            Thread.Sleep(500);

                            // With the third kernel on and saving off, each session is handled
                            // once: after the print attempt its file and its database row are both
                            // removed, whether the print succeeded or not.
                            if (!isSave && isUseKernel3)
                            {
                                //打印完成的同时删除文件
                                if (File.Exists(s.FileName))
                                {
                                    try
                                    {
                                        File.Delete(s.FileName);
                                        LogMan.LogInfo(_logType, "打印任务 " + s.FileName + " 已删除！");
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.ToString();
                                    }
                                }
                                //打印完成的同时删除记录
                                PrintServer.BLL.SessionBLL.Delete(s.SessionUID);
                            }
                        }
                    }
                }
            }
            // The final pause keeps every print thread alive for at least half a second, which
            // spaces out the timer-driven passes.
            Thread.Sleep(500);
        }

        public bool IsFlipPrint
        {
            get { return isFlipPrint; }
            set
            {
                isFlipPrint = value;
            }
        }

        /// <summary>
        /// Reads one integer per line, with surrounding spaces trimmed. Lines that are not integers
        /// become 0, so every value keeps its line position. Values are returned in file order.
        /// </summary>
        private List<int> ReadLut(string filename)
        {
            List<int> values = new List<int>();
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            String line = string.Empty;
            int i = 0;
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine().Trim();
                if (!int.TryParse(line, out i))
                {
                    i = 0;
                }
                values.Add(i);
            }
            sr.Close();
            fs.Close();
            return values;
        }

        /// <summary>
        /// Rebuilds dicLut from the *.lut files in the LUT folder next to the executable; if that
        /// folder is missing the map stays empty. Only files with more than 255 lines are used, and
        /// their first 256 values, one per grey level, are stored. Example: a 256-line file gives
        /// 256 entries, while a 255-line file is left out.
        /// </summary>
        private void LoadLut()
        {
            dicLut.Clear();
            string path = Path.Combine(Application.StartupPath, "LUT");
            if (!Directory.Exists(path)) return;
            string fileName = string.Empty;
            List<int> values = new List<int>();
            List<int> levels = new List<int>();
            foreach (string lutFile in Directory.GetFiles(path, "*.lut"))
            {
                fileName = Path.GetFileNameWithoutExtension(lutFile);
                values = ReadLut(lutFile);
                if (values.Count > 255)
                {
                    levels = values.Take(256).ToList<int>();
                    if (!dicLut.ContainsKey(fileName))
                    {
                        dicLut.Add(fileName, levels.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Clears and rebuilds the two-level setting map from every PrintSetting row. When two rows
        /// share device, film size and print type, the later row wins. The map object itself is
        /// kept, so PrinterManager instances that already hold it see the new contents.
        /// </summary>
        private void LoadDictionaryPrintSetting()
        {
            dictionaryPrintSetting.Clear();
            GC.Collect();
            List<PrintSetting> printSettings = PrintServer.BLL.PrintSettingBLL.GetListArray(string.Empty);
            Dictionary<string, PrintSetting> dict = null;
            string key = string.Empty;
            foreach (PrintSetting setting in printSettings)
            {
                dict = null;
                key = setting.FilmSize + "_" + setting.PrintType.Trim().ToUpper();
                if (dictionaryPrintSetting.ContainsKey(setting.ModalityKey))
                {
                    dict = dictionaryPrintSetting[setting.ModalityKey];
                    if (dict.ContainsKey(key))
                    {
                        dict[key] = setting;
                    }
                    else
                    {
                        dict.Add(key, setting);
                    }
                }
                else
                {
                    dict = new Dictionary<string, PrintSetting>();
                    dict.Add(key, setting);
                    dictionaryPrintSetting.Add(setting.ModalityKey, dict);
                }
            }
        }

        /// <summary>
        /// Changing the port stops the listener, stores the value, restarts the listener on the new
        /// port and shows success or failure on the label. During the first Init call ps does not
        /// exist yet, so only the field is set, and InitPrintSCP later starts the listener on it.
        /// </summary>
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                if (_port != value)
                {
                    if (ps != null)
                        ps.Stop();
                    _port = value;
                    if (ps != null)
                    {
                        ps.Port = value;
                        if (ps.Start())
                        {
                            this.lblListen.Caption = RES_LISTEN_PORT_SUCCESS.Replace("{0}", (ps.Port).ToString());
                        }
                        else
                        {
                            this.lblListen.Caption = RES_LISTEN_PORT_FAILED.Replace("{0}", (ps.Port).ToString());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Passed on to the listener when it exists. SaveSession reads this property for each film
        /// box it stores.
        /// </summary>
        public string DataSavePath
        {
            get
            {
                return _dataSavePath;
            }
            set
            {
                if (_dataSavePath != value)
                {
                    _dataSavePath = value;
                    if (ps != null)
                    {
                        ps.DataSavePath = value;
                    }
                }
            }
        }
        /// <summary>
        /// Stored and passed to the listener only when the value actually changes.
        /// </summary>
        public int LogType
        {
            get
            {
                return _logType;
            }
            set
            {
                if (_logType != value)
                {
                    _logType = value;
                    if (ps != null)
                    {
                        ps.LogType = value;
                    }
                }
            }
        }
        public double HeaderPercent
        {
            get
            {
                return headerPercent;
            }
            set
            {
                headerPercent = value;
            }
        }
        /// <summary>
        /// Saving mode drives three things together. It enables timerPrint (also needed for the
        /// third kernel), enables the timer that releases the listener's held images, and updates
        /// the listener's own flag.
        /// </summary>
        public bool IsSave
        {
            get
            {
                return isSave;
            }
            set
            {
                isSave = value;
                timerPrint.Enabled = isSave || isUseKernel3;
                this.timerPrintScpTags.Enabled = isSave;
                if (ps != null)
                    ps.IsSave = isSave;
            }
        }

        /// <summary>
        /// Saves the current lang into the INI file beside the running executable, so the next
        /// start uses the same language.
        /// </summary>
        private void SaveLang()
        {
            string path = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            IniClass ini = new IniClass(path);
            ini.WriteValue("选项", "系统语言", lang);
        }
        /// <summary>
        /// Reads every option from the INI file beside the executable; it runs on Load and again
        /// after the options dialog returns OK. Port, DataSavePath, LogType, Lang and IsSave go
        /// through their properties, so the running listener, timers and captions follow at once.
        /// Each missing key is written with its default, so the file always lists every option
        /// after one run.
        /// </summary>
        private void Init()
        {
            timerPrint.Interval = 5000;
            string path = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";

            IniClass ini = new IniClass(path);
            //端口
            this.Port = ini.GetInt32("选项", "监听端口", 104);

            //存储
            this.DataSavePath = ini.GetString("选项", "存储路径", @"d:\PrintData");

            //日志
            this.LogType = ini.GetInt32("选项", "日志模式", 1);

            // Keeps the mode within 0 to 2, for example 4 becomes 1 and 5 becomes 2. A negative
            // value stays negative, because C# remainders take the sign of the dividend.
            LogType = LogType % 3;
            if (LogType == 2)
            {
                InitDicomLog();
            }

            // Key names are read once here, before the defaults below are written, so each
            // Contains test reflects the file as it was on disk.
            List<string> keys = ini.GetKeyNames("选项").ToList<string>();
            // Any language other than the two supported falls back to ZH-CHS. The value is
            // upper-cased before it reaches Lang, whose setter reloads all captions.
            string language = ini.GetString("选项", "系统语言", "zh-CHS").Trim();
            if (language.ToUpper() != "ZH-CHS" && language.ToUpper() != "EN-GB")
            {
                language = "ZH-CHS";
            }
            Lang = language.ToUpper().Trim();

            // Missing keys get default values; existing values are never overwritten.
            if (!keys.Contains("删除几天前的数据"))
            {
                ini.WriteValue("选项", "删除几天前的数据", this.DeleteDays);
            }
            if (!keys.Contains("多线程模式打印"))
            {
                ini.WriteValue("选项", "多线程模式打印", "false");
            }

            if (!keys.Contains("DICOM通讯兼容模式"))
                ini.WriteValue("选项", "DICOM通讯兼容模式", "false");
            if (!keys.Contains("隐藏主窗口"))
                ini.WriteValue("选项", "隐藏主窗口", "true");

            if (!keys.Contains("实际使用纸张的百分比"))
                ini.WriteValue("选项", "实际使用纸张的百分比", "0.98");
            if (!keys.Contains("图像缩放比例"))
                ini.WriteValue("选项", "图像缩放比例", "1");
            if (!keys.Contains("反转打印"))
                ini.WriteValue("选项", "反转打印", "false");

            if (!keys.Contains("按原始宽高比打印"))
                ini.WriteValue("选项", "按原始宽高比打印", "true");

            if (!keys.Contains("不按原始宽高比打印时拉伸图像"))
                ini.WriteValue("选项", "不按原始宽高比打印时拉伸图像", "false");

            if (!keys.Contains("激光打印机输出灰阶胶片时打印色块"))
                ini.WriteValue("选项", "激光打印机输出灰阶胶片时打印色块", "true");

            if (!keys.Contains("智能排队打印"))
                ini.WriteValue("选项", "智能排队打印", "false");

            if (!keys.Contains("横向打印时打印页眉页脚"))
                ini.WriteValue("选项", "横向打印时打印页眉页脚", "True");

            if (!keys.Contains("系统语言"))
                ini.WriteValue("选项", "系统语言", "zh-CHS");

            //页眉占空白区域的比例
            if (!keys.Contains("页眉占空白区域的比例"))
                ini.WriteValue("选项", "页眉占空白区域的比例", 0.5);

            if (!keys.Contains("以黑色填充整个可打印区域"))
                ini.WriteValue("选项", "以黑色填充整个可打印区域", "False");
            //actualUsed
            actualUsed = ini.GetDouble("选项", "实际使用纸张的百分比", 0.98);
            //HeaderPercent
            HeaderPercent = ini.GetDouble("选项", "页眉占空白区域的比例", 0.5);
            // A header fraction outside 0 to 1 is replaced with 0.5.
            if (headerPercent < 0 || headerPercent > 1)
                HeaderPercent = 0.5;

            // The image scale must also lie within 0 to 1; outside that range it falls back to 1,
            // meaning no shrinking.
            imageCellPercent = ini.GetDouble("选项", "图像缩放比例", 1);
            if (imageCellPercent < 0 || imageCellPercent > 1)
                imageCellPercent = 1;
            // Values above 1 are read as percentages: 98 becomes 0.98.
            if (actualUsed > 1)
                actualUsed = actualUsed / 100;
            if (HeaderPercent > 1)
                HeaderPercent = HeaderPercent / 100;

            // On a first run the key was just written from the field (15), so 15 is read back; 14
            // applies only when the file itself cannot supply a value. Values of 0 or below are
            // corrected to 15 in the file too.
            DeleteDays = ini.GetInt32("选项", "删除几天前的数据", 14);
            if (DeleteDays <= 0)
            {
                DeleteDays = 15;
                ini.WriteValue("选项", "删除几天前的数据", this.DeleteDays);
            }
            //开机运行
            bool value = true;
            // bool.TryParse sets value to false when the text cannot be parsed, so an unreadable
            // value turns autorun off.
            bool.TryParse(ini.GetString("选项", "开机自动运行", "true"), out value);
            try
            {
                // Passes the executable's name, path and the flag to Registry.SetAutoRun. A
                // failure is logged, and the error box appears only when autorun was wanted.
                Registry.SetAutoRun(Path.GetFileNameWithoutExtension(Application.ExecutablePath), Application.ExecutablePath, value);
            }
            catch (Exception ex)
            {
                LogMan.LogException(_logType, ex);
                ex.ToString();
                if (value)
                    XtraMessageBox.Show(RES_AUTORUN_ERROR, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The default "true" applies only if reading fails, because a missing key was already
            // written as "false" above. Unparsable text also gives false.
            bool.TryParse(ini.GetString("选项", "多线程模式打印", "true"), out isMultiThreadPrint);

            //退出时自动关机
            if (!bool.TryParse(ini.GetString("选项", "退出后关机", "true"), out exitShutdown))
                exitShutdown = false;
            //当图像需要拉伸才能和胶片尺寸匹配时，是否允许拉伸
            bool.TryParse(ini.GetString("选项", "按原始宽高比打印", "true"), out IS_STRETCH_PRINT);
            // The INI option means "keep the original aspect ratio", so the stored flag is its
            // inverse. Example: "true" in the file leaves IS_STRETCH_PRINT false.
            IS_STRETCH_PRINT = !IS_STRETCH_PRINT;
            bool.TryParse(ini.GetString("选项", "不按原始宽高比打印时拉伸图像", "false"), out IS_STRETCH_IMAGE);

            // Unparsable text leaves isSaveBmp false.
            if (!bool.TryParse(ini.GetString("选项", "存储最后的打印图像", "false"), out isSaveBmp))
            {
                isSaveBmp = false;
            }
            value = false;
            // Unlike most flags here, unparsable compatibility-mode text turns the mode on.
            if (bool.TryParse(ini.GetString("选项", "DICOM通讯兼容模式", "false"), out value))
            {
                compatibilityMode = value;
            }
            else
            {
                compatibilityMode = true;
            }

            value = false;
            // When the window is always hidden it is made fully transparent and kept off the
            // taskbar; it is then reached only through the tray icon.
            if (bool.TryParse(ini.GetString("选项", "隐藏主窗口", "true"), out value))
            {
                this.isAlwaysHidden = value;
            }
            else
            {
                this.isAlwaysHidden = true;
            }
            if (isAlwaysHidden)
            {
                this.Opacity = 0;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.Opacity = 1;
                this.ShowInTaskbar = true;
            }
            value = true;
            if (bool.TryParse(ini.GetString("选项", "激光打印机输出灰阶胶片时打印色块", "true"), out value))
            {
                isPrintColorBlock = value;
            }
            else
            {
                isPrintColorBlock = true;
            }
            value = true;
            // With blockWindows true, WndProc refuses the end-of-session query.
            if (bool.TryParse(ini.GetString("选项", "阻止Windows退出", "true"), out value))
            {
                blockWindows = value;
            }
            else
            {
                blockWindows = true;
            }

            value = true;
            // Although the default is false, unparsable text turns black filling on.
            if (bool.TryParse(ini.GetString("选项", "以黑色填充整个可打印区域", "false"), out value))
            {
                isDrawBlackWholePrintable = value;
            }
            else
            {
                isDrawBlackWholePrintable = true;
            }
            value = true;
            if (bool.TryParse(ini.GetString("选项", "反转打印", "false"), out value))
            {
                isFlipPrint = value;
            }
            else
            {
                isFlipPrint = true;
            }

            value = true;
            // The "true" default applies only if reading fails, because a missing key was written
            // as "false" above.
            if (bool.TryParse(ini.GetString("选项", "智能排队打印", "true"), out value))
            {
                isSmartPrint = value;
            }
            else
            {
                isSmartPrint = true;
            }
            value = true;
            if (bool.TryParse(ini.GetString("选项", "横向打印时打印页眉页脚", "true"), out value))
            {
                IS_LANDSCAPE_HEADER = value;
            }
            else
            {
                IS_LANDSCAPE_HEADER = true;
            }
            value = true;
            // Goes through the IsSave setter, so the print timer, the image-release timer and the
            // listener flag change with it.
            if (bool.TryParse(ini.GetString("选项", "存储打印数据", "false"), out value))
            {
                IsSave = value;
            }
            else
            {
                IsSave = true;
            }

            //定时锁定
            string s = ini.GetString("选项", "定时锁定", "5").Trim();
            // Auto-lock delay in minutes, taken modulo 30 above 30; results of 0 or below reset to 5
            // and are written back. Examples: 45 becomes 15, 30 stays 30, 60 becomes 0 and then 5,
            // and -3 becomes 5, so the delay always ends up between 1 and 30 minutes.
            int lockMinutes = 5;
            if (!int.TryParse(s, out lockMinutes))
            {
                lockMinutes = 5;
            }
            if (lockMinutes > 30)
                lockMinutes = lockMinutes % 30;
            if (lockMinutes <= 0)
            {
                lockMinutes = 5;
                ini.WriteValue("选项", "定时锁定", "5");
            }
            // Minutes are converted to milliseconds for the login timer that timer_Tick uses to
            // log out.
            this.timer.Interval = lockMinutes * 60000;

            this.timerPrintScpTags.Enabled = isSave;
            // Second-kernel section: an enable flag and a listen port, each written with its
            // default when missing. InitSecondKernel reads the resulting fields on Load.
            keys = ini.GetKeyNames("内核2").ToList<string>();
            if (keys.Contains("启用内核2"))
            {
                value = false;
                if (!bool.TryParse(ini.GetString("内核2", "启用内核2", "false"), out value))
                {
                    value = false;
                }
                this.enableSecondKernel = value;
            }
            else
            {
                ini.WriteValue("内核2", "启用内核2", "false");
                enableSecondKernel = false;
            }
            if (keys.Contains("监听端口"))
            {
                s = ini.GetString("内核2", "监听端口", "5041");
                // A failed parse sets _port2 to 0 through the out argument, so it is reset to 5041
                // explicitly.
                if (!int.TryParse(s, out this._port2))
                {
                    this._port2 = 5041;
                }
            }
            else
            {
                ini.WriteValue("内核2", "监听端口", "5041");
                this._port2 = 5041;
            }

            // Third-kernel section: the enable flag is read here and a missing port key is written
            // with a default. InitKernel3 starts the kernel process only when the flag is true.
            keys = ini.GetKeyNames("内核3").ToList<string>();
            if (keys.Contains("启用内核3"))
            {
                value = false;
                if (!bool.TryParse(ini.GetString("内核3", "启用内核3", "false"), out value))
                {
                    value = false;
                }
                this.isUseKernel3 = value;
            }
            else
            {
                ini.WriteValue("内核3", "启用内核3", "false");
                isUseKernel3 = false;
            }
            if (!keys.Contains("监听端口"))
            {
                ini.WriteValue("内核3", "监听端口", "5043");
            }
            port3 = ini.GetInt32("内核3", "监听端口", 5043);
            // Recomputed last, because both inputs may have changed above.
            timerPrint.Enabled = isSave || isUseKernel3;
        }
        /// <summary>
        /// Set by Init. When true, the form hides on minimise and on activation and the tray icon
        /// is its only entry point.
        /// </summary>
        bool isAlwaysHidden;
        /// <summary>
        /// Passed to the PrintScp listener when InitPrintSCP creates it.
        /// </summary>
        bool compatibilityMode = false;
        /// <summary>
        /// Passed as the only command-line argument to the third-kernel process and shown in its
        /// start-up log line.
        /// </summary>
        int port3;
        bool isUseKernel3 = false;
        /// <summary>
        /// Named pipe on which the third-kernel process sends log lines back.
        /// </summary>
        NamedPipeServerStream pipeServer;
        /// <summary>
        /// Third-kernel process; FormClosing kills it when it was started.
        /// </summary>
        Process processKernel3;
        bool enableSecondKernel;
        /// <summary>
        /// Second listener, a DcmServer running NPrintService on _port2; stopped and cleared by
        /// FormClosing.
        /// </summary>
        DcmServer<NPrintService> _server;
        /// <summary>
        /// Starts DcmPrintServerKernel.exe only when the file exists beside the executable and the
        /// third kernel is enabled. The pipe server is created before the process starts, so that
        /// the child finds it when it connects. It allows up to four instances and uses message
        /// mode with asynchronous operation. Success is logged as soon as Process.Start returns
        /// true.
        /// </summary>
        void InitKernel3()
        {
            string path = Path.Combine(Application.StartupPath, "DcmPrintServerKernel.exe");
            if (!File.Exists(path))
            {
                return;
            }
            if (!this.isUseKernel3)
            {
                return;
            }

            pipeServer = new NamedPipeServerStream("DcmPrintServerPipe", PipeDirection.InOut, 4, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            processKernel3 = new Process();
            processKernel3.StartInfo.FileName = path;
            processKernel3.StartInfo.CreateNoWindow = true;

            processKernel3.StartInfo.Arguments = port3.ToString();
            processKernel3.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            if (processKernel3.Start())
            {
                if ("EN-GB" == lang)
                    LogMan.LogInfo(LogType, "The third core listen " + port3 + " success! ");
                else
                    LogMan.LogInfo(LogType, "内核3 监听 " + port3 + " 成功");

                if ("EN-GB" == lang)
                    LogMan.LogInfo(LogType, "The third core is on!");
                else
                    LogMan.LogInfo(LogType, "内核3启用！");
                // The wait for a connection starts from a pool thread. After one client connects,
                // the callback reads its lines until the stream ends and sends each non-empty line
                // to LogMan with log type 1. No new wait is started afterwards, so only that first
                // connection is served.
                ThreadPool.QueueUserWorkItem((object c) =>
                {
                    pipeServer.BeginWaitForConnection(o =>
                    {
                        //获取到在等待异步操作中传递的信息，这里是NamedPipeServerStream pipeServer 
                        var pipe = (NamedPipeServerStream)o.AsyncState;
                        //结束异步等待
                        pipe.EndWaitForConnection(o);
                        //以下就是连接上之后的处理
                        StreamReader reader = new StreamReader(pipe);
                        StreamWriter writer = new StreamWriter(pipe);
                        string line = null;
                        while (true)
                        {
                            // ReadLine returns null once the client closes its end, which ends the
                            // loop.
                            line = reader.ReadLine();
                            if (line == null)
                                break;
                            if (line != null && line.Trim() != string.Empty)
                            {
                                LogMan.LogInfo(1, line);
                            }
                        }
                    }, pipeServer);
                });
            }
        }
        /// <summary>
        /// The second listener starts only when it is enabled, has a positive port, does not share
        /// the main port and finds that port free among the TCP listeners. After starting it waits
        /// half a second and checks the port again before logging success. The "second core" line
        /// is written whether or not that check passed.
        /// </summary>
        void InitSecondKernel()
        {
            if (!enableSecondKernel)
                return;
            if (_port2 <= 0)
                return;
            if (this._port == this._port2)
            {
                if ("EN-GB" == lang)
                    LogMan.LogInfo(LogType, "Port " + _port2 + " has been used, please change the listening port!");
                else
                    LogMan.LogInfo(LogType, "端口 " + _port2 + " 已使用，请修改监听端口！");
                return;
            }
            if (PortInUse(_port2))
            {
                if ("EN-GB" == lang)
                    LogMan.LogInfo(LogType, "Port " + _port2 + " has been used, please change the listening port!");
                else
                    LogMan.LogInfo(LogType, "端口 " + _port2 + " 被占用，请修改监听端口！");
                return;
            }
            NPrintService.CheckPrintRequest = CheckPrintRequest;
            this._server = new DcmServer<NPrintService>();
            this._server.AddPort(_port2, DcmSocketType.TCP);
            this._server.Start();
            System.Threading.Thread.Sleep(500);
            if (PortInUse(_port2))
            {
                if ("EN-GB" == lang)
                    LogMan.LogInfo(LogType, "Listen " + _port2 + " success! ");
                else
                    LogMan.LogInfo(LogType, "监听 " + _port2 + " 成功");
            }

            if ("EN-GB" == lang)
                LogMan.LogInfo(LogType, "The second core is on!");
            else
                LogMan.LogInfo(LogType, "内核2启用！");
        }
        /// <summary>
        /// Scans the machine's active TCP listeners on all local addresses and stops at the first
        /// one on the given port. Established connections and UDP are not checked.
        /// </summary>
        public static bool PortInUse(int port)
        {
            bool inUse = false;

            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }
        /// <summary>
        /// In always-hidden mode the form hides itself whenever it is activated while the tray icon
        /// is visible, for example after a dialog calls Activate. Nothing else happens on
        /// activation.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            if (isAlwaysHidden)
            {
                if (this.notifyIcon.Visible)
                {
                    this.Hide();
                }
            }
        }
        /// <summary>
        /// Binds the counter table to the grid and sets the two column captions to fixed Chinese
        /// text, whatever the UI language.
        /// </summary>
        private void RefreshGrid()
        {
            var ds = PrintServer.BLL.CounterBLL.GetList(String.Empty);
            this.grd.DataSource = ds.Tables[0];
            this.grdView.Columns["FilmSize"].Caption = "胶片尺寸";
            this.grdView.Columns["Value"].Caption = "打印数量";

        }
        /// <summary>
        /// Counts the image boxes that carry image data. It returns 0 when the sequence attribute
        /// (2010,0510) is missing or is not a DicomDataSets. Items are indexed from 1, and an item
        /// counts when it has either attribute (2020,0110) or (2020,0111). Example: four items, one
        /// of which has neither attribute, give 3.
        /// </summary>
        internal int GetImagesCount(DicomDataSet ds)
        {
            int count = 0;
            if (!ds.Attributes.Item(0x2010, 0x510).Exists)
                return 0;
            DicomDataSets imageBoxes = null;
            try
            {
                imageBoxes = (DicomDataSets)ds.Attributes.Item(0x2010, 0x510).Value;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return 0;
            }

            DicomDataSet imageBox = null;
            for (int j = 1; j <= imageBoxes.Count; j++)
            {
                imageBox = imageBoxes[j];
                if (imageBox.Attributes.Item(0x2020, 0x110).Exists)
                {
                    count++;
                }
                else if (imageBox.Attributes.Item(0x2020, 0x111).Exists)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Printer name mapped to a map from paper size to paper source, all upper-cased and
        /// trimmed; filled only in the high edition and passed to every PrinterManager.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> DicPaperSource = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// IP_AETitle (AE title stripped of CR, LF and NUL) mapped to LUT name. It is rebuilt by
        /// LoadModality and given to the listener as its HostsLut in InitPrintSCP.
        /// </summary>
        Dictionary<string, string> hostsLut = new Dictionary<string, string>();
        /// <summary>
        /// High edition only. The map is not cleared first, and only sizes not already present are
        /// added, so on a reload existing printer and size pairs keep their first source.
        /// </summary>
        private void InitPaperSource()
        {
            if (!Verify.IsHightEdition)
                return;
            List<PrintServer.Model.PaperSourceEntity> ls = PrintServer.BLL.PaperSourceEntityBLL.GetListArray(string.Empty);
            Dictionary<string, string> dt = new Dictionary<string, string>();
            DicPaperSource.Clear();
            foreach (var pr in ls)
            {
                if (DicPaperSource.ContainsKey(pr.Printer.ToUpper().Trim()))
                {
                    dt = DicPaperSource[pr.Printer.ToUpper().Trim()];
                    if (!dt.ContainsKey(pr.PaperSize.ToUpper().Trim()))
                    {
                        dt.Add(pr.PaperSize.ToUpper().Trim(), pr.PaperSource.ToUpper().Trim());
                    }
                }
                else
                {
                    dt = new Dictionary<string, string>();
                    dt.Add(pr.PaperSize.ToUpper().Trim(), pr.PaperSource.ToUpper().Trim());
                    DicPaperSource.Add(pr.Printer.ToUpper().Trim(), dt);
                }
            }
        }
        /// <summary>
        /// Creates a DicomLog folder beside the executable and switches on DicomObjects logging
        /// into it through its registry values. If logging is already on, or the folder cannot be
        /// created, nothing is changed.
        /// </summary>
        private void InitDicomLog()
        {
            DicomGlobal glob = new DicomGlobalClass();
            String path = Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "DicomLog");
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
            }
            // Log equal to 1 means logging was already switched on, so the existing location and
            // level are left as they are.
            if (1 == glob.get_RegWord("Log"))
            {
                return;
            }
            glob.set_RegString("LogLocation", path);
            glob.set_RegWord("LogLevel", 0x3f);
            glob.set_RegWord("Log", 1);
        }
        /// <summary>
        /// Reloads hosts from the database. In the standard edition only the first four devices
        /// (indexes 0 to 3) are kept, removed from the end so the indexes stay valid. The LUT and
        /// ModalityID maps are then rebuilt with AE titles stripped of CR, LF and NUL, and later
        /// duplicates overwrite earlier ones.
        /// </summary>
        private void LoadModality()
        {
            hosts = PrintServer.BLL.ModalityBLL.GetListArray(string.Empty);
            for (int i = hosts.Count - 1; i >= 0; i--)
            {
                if (!Verify.IsHightEdition)
                {
                    if (i >= 4)
                        hosts.RemoveAt(i);
                }
            }
            hostsLut.Clear();
            dictionaryModality.Clear();
            foreach (Modality host in hosts)
            {
                string key = host.IP + "_" + host.AETitle.Trim().Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
                if (hostsLut.ContainsKey(key))
                {
                    hostsLut[key] = host.Lut;
                }
                else
                {
                    hostsLut.Add(key, host.Lut);
                }
                if (dictionaryModality.ContainsKey(key))
                    dictionaryModality[key] = host.ModalityID;
                else
                    dictionaryModality.Add(key, host.ModalityID);
            }
        }
        /// <summary>
        /// Upper-case IP_AETitle keys of devices that ps_UnknownModalityPrint has just registered.
        /// ps_FilmBoxPrinting ignores the next print request from each such device and removes its
        /// key.
        /// </summary>
        List<string> lsNewModalitys = new List<string>();

        /// <summary>
        /// Start-up order matters. Init runs before anything that reads its options, and the
        /// dictionaries are loaded before the listener starts so that the first film boxes find
        /// their settings. NewPrintThread must come before the first timerPrint tick, because the
        /// tick reads PrintThread's state. The kernels come last, because InitSecondKernel compares
        /// its port with the main port that Init set.
        /// </summary>
        private void Frmmain_Load(object sender, EventArgs e)
        {
            DeleteUserClosedFile();
            RunDeamon();
            InitPaperSource();
            Init();
            if (!this.IsHaveCardReader)
            {
                // A zero local count only warns here; the listener still starts, and each request
                // is refused later in ps_FilmBoxPrinting.
                int count = PaperCountClass.GetPaperCount();
                if (count <= 0)
                {
                    XtraMessageBox.Show(RES_FILMCOUNT_ZERO, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            //足够老的数据，清理掉 
            DeleteSessionFiles();
            LoadGroupPrinter();
            //加载LUT
            LoadLut();
            //打印类型与胶片
            LoadDictionaryPrintSetting();
            LoadModality();
            LoadOffset();
            // Read again on each start because GetCompany decrypts the current INI value.
            this.lblCompany.Caption = GetCompany();
            //PrintSCP线程
            if (isMultiThreadPrint)
            {
                // In multithread mode the listener starts on its own background thread. Until that
                // thread assigns ps it is null, which is why the property setters test ps for
                // null.
                PrintScpThread = new Thread(() => { InitPrintSCP(); });
                PrintScpThread.Priority = ThreadPriority.Normal;
                PrintScpThread.IsBackground = true;
                PrintScpThread.Start();
            }
            else
            {
                InitPrintSCP();
            }

            // The first DoPrint pass; it returns at once unless saving or the third kernel is on.
            NewPrintThread();
            InitSecondKernel();
            InitKernel3();
        }

        /// <summary>
        /// Film sessions whose images the listener still holds in saving mode. PrintFilmBoxes
        /// inserts them at the front, and timerPrintScpTags_Tick releases them from the back.
        /// </summary>
        List<PrintScpTag> lsPrintScpTags = new List<PrintScpTag>();
        /// <summary>
        /// Set by Init; FormClosed powers the machine off through WindowsController when this is
        /// true.
        /// </summary>
        bool exitShutdown = false;
        bool isSaveBmp = false;
        /// <summary>
        /// Upper-case group name mapped to the installed printers in that group. GetPrinter uses
        /// the keys to recognise that a setting names a group rather than one printer.
        /// </summary>
        Dictionary<string, List<string>> dicGroupPrinter = new Dictionary<string, List<string>>();
        bool IS_STRETCH_IMAGE = false;
        /// <summary>
        /// Inverse of the INI option to keep the original aspect ratio (see Init).
        /// </summary>
        bool IS_STRETCH_PRINT = true;
        bool isPrintColorBlock;
        bool isFlipPrint;
        bool blockWindows;
        /// <summary>
        /// The main DICOM print listener; null until InitPrintSCP runs and again after FormClosing.
        /// </summary>
        PrintScp ps;
        Thread PrintScpThread;
        /// <summary>
        /// Creates the listener with the current options, attaches the two event handlers and
        /// starts it on Port. The label and the log show the result. On failure a message box also
        /// appears, and in multithread mode it is raised on the start-up thread.
        /// </summary>
        private void InitPrintSCP()
        {
            ps = new PrintScp();
            ps.CompatibilityMode = compatibilityMode;
            ps.LogType = LogType;
            ps.IsSave = isSave;
            ps.HostsLut = hostsLut;
            ps.Port = Port;
            ps.FilmBoxPrinting += new PrintScp.FilmBoxPrintingEventHandler(ps_FilmBoxPrinting);
            ps.UnknownModalityPrint += new PrintScp.UnknownModalityPrintEventHandler(ps_UnknownModalityPrint);
            if (ps.Start())
            {
                this.lblListen.Caption = RES_LISTEN_PORT_SUCCESS.Replace("{0}", (ps.Port).ToString());
            }
            else
            {
                this.lblListen.Caption = RES_LISTEN_PORT_FAILED.Replace("{0}", (ps.Port).ToString());
                XtraMessageBox.Show(this.lblListen.Caption, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            LogMan.LogInfo(_logType, this.lblListen.Caption);
        }

        /// <summary>
        /// Handles a device the listener does not know. It cleans the AE title, writes it back into
        /// e, logs the pair and runs the Verify check. In the standard edition it refuses once four
        /// devices exist. Otherwise it records the key, stores a new Modality in the database and,
        /// on success, adds it to hosts and to the listener's LUT map.
        /// </summary>
        private void ps_UnknownModalityPrint(object sender, PrintScp.UnknownModalityPrintEventArgs e)
        {

            e.AETitle = e.AETitle.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
            if ("EN-GB" == lang)
                LogMan.LogInfo(_logType, "Unknown Device IP=" + e.IP + "  AETitle=" + e.AETitle);
            else
                LogMan.LogInfo(_logType, "未知的设备 IP=" + e.IP + "  AETitle=" + e.AETitle);
            // When Verify.Echo fails, Verify.CloseDog is called and the process ends at once
            // through Environment.Exit, so FormClosing and its cleanup never run.
            if (!Verify.Echo())
            {
                Verify.CloseDog();
                Environment.Exit(0);
            }
            if (!Verify.IsHightEdition)
            {
                if (hosts.Count >= 4)
                {
                    LogMan.LogInfo(_logType, "标准版软件最多只能添加四个设备，添加设备[IP=" + e.IP + "  AETitle=" + e.AETitle + "]失败,请在打印设置中移除部分不使用的设备标识！");
                    return;
                }
            }
            // The key is recorded before the database insert, so the next print request from this
            // device is skipped even if the insert fails.
            string key = (e.IP + "_" + e.AETitle).ToUpper().Trim();
            if (!lsNewModalitys.Contains(key))
            {
                lsNewModalitys.Add(key);
            }

            Modality mod = new Modality();
            mod.AETitle = e.AETitle;
            mod.IP = e.IP;
            mod.Description = string.Empty;
            mod.Status = string.Empty;
            if (PrintServer.BLL.ModalityBLL.Add(mod))
            {
                hosts.Add(mod);
                // This key is neither upper-cased nor trimmed on the IP side, unlike the key
                // recorded above.
                string k = e.IP + "_" + e.AETitle;
                if (!this.ps.HostsLut.ContainsKey(k))
                {
                    this.ps.HostsLut.Add(k, mod.Lut);
                }
            }
        }

        /// <summary>
        /// Runs the delegate on the control's thread, directly when already there.
        /// </summary>
        private void ThreadSafeInvoke(System.Windows.Forms.Control control, MethodInvoker invoker)
        {
            if (control.InvokeRequired)
                control.Invoke(invoker);//不建议使用BeginInvoke，因为API执行顺序会乱得一塌糊涂
            else
                invoker();
        }

        /// <summary>
        /// Raised by the listener for each print request. The first request after a device's
        /// registration is skipped, and then the Verify check runs. A request without film boxes is
        /// logged and dropped. Film must also be available: the card is only read here, not
        /// charged, while the local count comes from PaperCountClass. Anything that cannot be read
        /// as a positive count cancels the request. Otherwise PrintFilmBoxes runs on a new thread
        /// or inline.
        /// </summary>
        private void ps_FilmBoxPrinting(object sender, PrintScp.FilmBoxPrintingEventArgs e)
        {
            string key = (e.PrinterIP + "_" + e.PrinterAE).Trim().ToUpper();
            if (lsNewModalitys.Contains(key))
            {
                lsNewModalitys.Remove(key);
                return;
            }
            if (!CheckPrintRequest(e))
                return;
            // In multithread mode each request gets its own AboveNormal background thread, so
            // several requests can print at the same time.
            if (this.isMultiThreadPrint)
            {
                Thread td = new Thread(() => { PrintFilmBoxes(e); });
                td.Priority = ThreadPriority.AboveNormal;
                td.IsBackground = true;
                td.Start();
            }
            else
            {
                PrintFilmBoxes(e);
            }

        }
        /// <summary>
        /// The checks every print request passes, the second kernel's too: the dongle, then HasFilmToPrint.
        /// </summary>
        internal bool CheckPrintRequest(PrintScp.FilmBoxPrintingEventArgs e)
        {
            if ("EN-GB" == lang)
                LogMan.LogInfo(_logType, "PrinterIP=" + e.PrinterIP + "  AETitle=" + e.PrinterAE + "  Start printing!");
            else
                LogMan.LogInfo(_logType, "PrinterIP=" + e.PrinterIP + "  AETitle=" + e.PrinterAE + "  的设备发出打印指令");
            if (!Verify.Echo())
            {
                Verify.CloseDog();
                Environment.Exit(0);
            }
            return HasFilmToPrint(e);
        }
        /// <summary>
        /// Refuses a request without film boxes, or when no film is left (on the card, or in the count file).
        /// </summary>
        internal bool HasFilmToPrint(PrintScp.FilmBoxPrintingEventArgs e)
        {
            if (e.FilmBoxes.Count == 0)
            {
                if ("EN-GB" == lang)
                    LogMan.LogInfo(_logType, "PrinterIP=" + e.PrinterIP + "  AETitle=" + e.PrinterAE + " It does not include image data, print cancel!");
                else
                    LogMan.LogInfo(_logType, "PrinterIP=" + e.PrinterIP + "  AETitle=" + e.PrinterAE + "  的设备发出打印的指令中不包含图像数据，打印取消！");
                return false;
            }
            int intReturn = 0;

            if (this.IsHaveCardReader)
            {
                string s = ReadCardPaperCount();
                // A card error text fails TryParse, which leaves intReturn at 0, so the request is
                // cancelled by the zero check below.
                if (!int.TryParse(s, out intReturn))
                {
                    MWIC.MW_URD_R310.Beep(10);
                    Thread.Sleep(100);
                    MWIC.MW_URD_R310.Beep(10);
                    Thread.Sleep(100);
                    MWIC.MW_URD_R310.Beep(10);
                    if ("EN-GB" == lang)
                        LogMan.LogInfo(_logType, "When reading counter card error: " + s + ", to cancel the print!");
                    else
                        LogMan.LogInfo(_logType, "PrintFilmBoxes()时读取计数卡错误：" + s + "，取消打印！");
                    lblFilmCount.Caption = s;

                }
                else if (intReturn <= 0)
                {
                    MWIC.MW_URD_R310.Beep(10);
                    Thread.Sleep(100);
                    MWIC.MW_URD_R310.Beep(10);
                    Thread.Sleep(100);
                    MWIC.MW_URD_R310.Beep(10);
                }
            }
            else
            {
                intReturn = PaperCountClass.GetPaperCount();
            }
            if (intReturn <= 0)
            {
                // The message box appears only in local mode; in card mode the label and the beeps
                // already show the problem.
                if (!this.IsHaveCardReader)
                {
                    XtraMessageBox.Show(RES_FILMCOUNT_ZERO, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if ("EN-GB" == lang)
                    LogMan.LogInfo(_logType, "The film is not available, please contact your supplier!");
                else
                    LogMan.LogInfo(_logType, "可用胶片数为 0，请与供应商联系！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Handles one print request's film boxes in order. A box without images is skipped. In
        /// saving mode each box is written through SaveSession for DoPrint; otherwise it goes
        /// straight to a PrinterManager. An error on one box is logged and the loop moves on, with
        /// a 50 ms pause and a collection after every box.
        /// </summary>
        private void PrintFilmBoxes(PrintScp.FilmBoxPrintingEventArgs e)
        {
            string key = (e.PrinterIP + "_" + e.PrinterAE).Trim().ToUpper();

            foreach (var FilmBox in e.FilmBoxes)
            {

                int imageCount = GetImagesCount(FilmBox);
                if (imageCount == 0)
                {
                    if ("EN-GB" == lang)
                        LogMan.LogInfo(_logType, "PrinterIP=" + e.PrinterIP + "  AETitle=" + e.PrinterAE + "   It does not include image data, print cancel!");
                    else
                        LogMan.LogInfo(_logType, "PrinterIP=" + e.PrinterIP + "  AETitle=" + e.PrinterAE + "  的设备发出打印的指令中不包含图像数据，打印取消！");

                    continue;
                }
                try
                {
                    if (isSave)
                    {
                        SaveSession(FilmBox, e.PrinterIP, e.PrinterAE);
                    }
                    else
                    {
                        #region
                        using (PrinterManager m = new PrinterManager(this))
                        {
                            m.IsEnglish = ("EN-GB" == lang);
                            m.DicOffset = DicOffset;
                            m.IsPrintColorBlock = isPrintColorBlock;
                            m.ImageCellPercent = imageCellPercent;
                            m.IsDrawBlackWholePrintable = isDrawBlackWholePrintable;
                            m.IS_STRETCH_PRINT = IS_STRETCH_PRINT;
                            m.IS_STRETCH_IMAGE = IS_STRETCH_IMAGE;
                            // Direct printing has no Session row, so the film box's own
                            // InstanceUID is used. m_PrintFinish updates the status only in saving
                            // mode, so this value is never looked up there.
                            m.SessionUID = FilmBox.InstanceUID;
                            m.HeaderPercent = headerPercent;
                            m.IS_LANDSCAPE_HEADER = IS_LANDSCAPE_HEADER;
                            m.IsFlipPrint = isFlipPrint;
                            m.DictionaryPaperSource = DicPaperSource;
                            m.DicGroupPrinter = dicGroupPrinter;
                            m.DicLut = dicLut;
                            m.IsSaveBmp = isSaveBmp;
                            m.ActualUsed = actualUsed;
                            m.HospitalName = Program.hospitalName;
                            Dictionary<string, string> hostsLutTemp = new Dictionary<string, string>();
                            Dictionary<string, string> hostsCLutTemp = new Dictionary<string, string>();
                            foreach (Modality host in hosts)
                            {
                                string hostKey = host.IP + "_" + host.AETitle;
                                if (hostsLutTemp.ContainsKey(hostKey))
                                    hostsLutTemp[hostKey] = host.Lut;
                                else
                                    hostsLutTemp.Add(hostKey, host.Lut);

                                if (hostsCLutTemp.ContainsKey(hostKey))
                                    hostsCLutTemp[hostKey] = host.CLut;
                                else
                                    hostsCLutTemp.Add(hostKey, host.CLut);
                            }
                            m.DictionaryModality = dictionaryModality;
                            m.HostsLut = hostsLutTemp;
                            m.HostsCLut = hostsCLutTemp;
                            m.PrintFinish += new PrinterManager.PrintFinishEventHandler(m_PrintFinish);
                            m.DictionaryPrintSetting = dictionaryPrintSetting;
                            m.Print(FilmBox, e.PrinterIP, e.PrinterAE);
                            m.PrintFinish -= m_PrintFinish;
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    if ("EN-GB" == lang)
                        LogMan.LogException(_logType, "ps_FilmBoxPrinting Error", ex);
                    else
                        LogMan.LogException(_logType, "执行到 ps_FilmBoxPrinting 时发生错误 ", ex);
                }
                Thread.Sleep(50);
                GC.Collect();
            }

            // In saving mode the listener's held images are released later by
            // timerPrintScpTags_Tick. In direct mode the job is removed from the listener as soon
            // as all boxes have been handled.
            if (isSave)
            {
                lock (lsPrintScpTags)
                    lsPrintScpTags.Insert(0, new PrintScpTag() { Key = key, RClass = e.rclass, RUID = e.ruid });
            }
            else
            {
                //直接删除任务
                ps.Remove(e.rclass, e.ruid);
            }
        }
        /// <summary>
        /// Decides the print type from the first image box only. A box that lacks (2020,0110) is
        /// COLOR and every other case is GRAYSCALE, including a missing value or an empty sequence.
        /// SaveSession stores the result, and GetPrinter and PrinterManager use it for the setting
        /// lookup.
        /// </summary>
        private string GetFilmType(DicomDataSet filmbox)
        {
            if ((DicomDataSets)filmbox.Attributes.Item(0x2010, 0x510).Value == null)
                return "GRAYSCALE";
            var imageBoxes = (DicomDataSets)filmbox.Attributes.Item(0x2010, 0x510).Value;
            if (imageBoxes.Count == 0)
                return "GRAYSCALE";
            var imageBox = imageBoxes[1];
            var attr = imageBox.Attributes.Item(0x2020, 0x110);
            if (!attr.Exists)
                return "COLOR";
            return "GRAYSCALE";
        }

        /// <summary>
        /// Stores one film box for later printing. The file goes to DataSavePath, then an
        /// eight-digit year-month-day folder, then a file named after the film box's UID with no
        /// extension. Then a Session row is added, or updated when the UID already exists, holding
        /// the box's presentation values, the device's IP and AE title, and the print type. A
        /// failed file write is logged but the row is still written, so DoPrint later finds no file
        /// and marks the session failed.
        /// </summary>
        internal void SaveSession(DicomDataSet ds, string ip, string ae)
        {
            // The AE title is stripped of CR, LF and NUL so it matches the keys LoadModality
            // builds from the same device.
            ae = ae.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
            Session session = new Session();
            session.AETitle = ae;
            session.SessionUID = GetElement(ds, 8, 24).Trim();
            session.BoderDensity = GetElement(ds, 8208, 256).Trim();
            session.Copies = 1;
            session.CreateDateTime = DateTime.Now;
            session.EmptyImageDensity = GetElement(ds, 8208, 272).Trim();
            string savePath = this.DataSavePath;
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            savePath = Path.Combine(savePath, session.CreateDateTime.Value.ToString("yyyyMMdd"));
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            string dayPath = savePath;
            // Path.Combine returns the second part unchanged when it is rooted, and ".." parts can
            // climb out of the day folder; IsInsideFolder rejects both cases before anything is
            // written.
            savePath = Path.Combine(savePath, session.SessionUID);
            if (!IsInsideFolder(dayPath, savePath))
            {
                LogMan.LogInfo(_logType, "SaveSession invalid SessionUID=" + session.SessionUID);
                return;
            }
            session.FileName = savePath;
            session.FilmDestination = GetElement(ds, 8192, 64).Trim();
            session.FilmSize = GetElement(ds, 8208, 80).Trim();
            session.Format = GetElement(ds, 8208, 16).Trim();
            session.IP = ip;
            session.MagnificationType = GetElement(ds, 8208, 96).Trim();
            session.MaxDensity = GetElement(ds, 8208, 304).Trim();
            session.MinDensity = GetElement(ds, 8208, 288).Trim();
            session.MediumType = GetElement(ds, 8192, 48).Trim();
            session.Orientation = GetElement(ds, 8208, 64).Trim();
            session.Priority = GetElement(ds, 8192, 32).Trim();
            session.PrintType = GetFilmType(ds);
            session.Trim = GetElement(ds, 8208, 320).Trim();
            session.ConfigurationInformation = GetElement(ds, 8208, 336).Trim();
            try
            {
                ds.WriteFile(session.FileName, true, ds.ReceivedSyntax, 100);
            }
            catch (Exception ex)
            {
                LogMan.LogInfo(_logType, "ds.Children.Count =" + ds.Children.Count.ToString());
                LogMan.LogException(_logType, "SaveSession FileName=" + session.FileName, ex);
            }
            if (PrintServer.BLL.SessionBLL.Exists(session.SessionUID))
            {
                PrintServer.BLL.SessionBLL.Update(session);
            }
            else
            {
                PrintServer.BLL.SessionBLL.Add(session);
            }
        }
        /// <summary>
        /// Normalises both paths with GetFullPath and adds a trailing separator to the folder, so a
        /// sibling folder whose name starts the same does not match. Example: folder C:\data\a
        /// becomes C:\data\a\, and C:\data\ab\x fails the StartsWith test while C:\data\a\x passes.
        /// The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Returns an attribute as text, or "" when the dataset is null, the attribute is absent or
        /// its value is null. Arrays are joined with the backslash that DICOM uses between multiple
        /// values, for example {1, 2} gives "1\2". When the upper bound exceeds 32, only "Array of
        /// N elements" is returned, where N is the upper bound, one less than the count for a
        /// zero-based array.
        /// </summary>
        private string GetElement(DicomDataSet image, int group, int element)
        {
            if (image == null)
                return "";

            if (image.Attributes.Item(group, element).Exists)
            {
                object value = image.Attributes.Item(group, element).Value;
                if (!object.Equals(null, value))
                {
                    if (Microsoft.VisualBasic.Information.VarType(value) >= Microsoft.VisualBasic.VariantType.Array)
                    {
                        Array values = value as Array;
                        if (Microsoft.VisualBasic.Information.UBound(values) > 32)
                        {
                            return "Array of " + Microsoft.VisualBasic.Information.UBound(values) + " elements";
                        }
                        else
                        {
                            string joined = string.Empty;
                            for (int i = Microsoft.VisualBasic.Information.LBound(values); i <= Microsoft.VisualBasic.Information.UBound(values); i++)
                                joined = joined + values.GetValue(i) + "\\";
                            return joined.TrimEnd("\\".ToCharArray());
                        }
                    }
                    else
                    {
                        return image.Attributes.Item(group, element).Value.ToString();
                    }
                }
                else
                    return "";
            }
            else
                return "";
        }

        /// <summary>
        /// PrinterManager raises this once per finished sheet on the printing thread. It logs the
        /// sheet, bumps the counter for its film size and, in saving mode, marks the session
        /// printed. Then one film is taken off: in card mode through CardCounter, otherwise from
        /// the local count, which never drops below 0.
        /// </summary>
        internal void m_PrintFinish(object sender, PrinterManager.PrintFinishEventArgs e)
        {
            if ("EN-GB" == lang)
                LogMan.LogInfo(_logType, "Print complete!  Filmsize:" + e.FilmSize);
            else
                LogMan.LogInfo(_logType, "打印尺寸为 " + e.FilmSize + " 的胶片完成");
            PrintServer.BLL.CounterBLL.NewCount(e.FilmSize);
            PrinterManager m = sender as PrinterManager;
            if (isSave && m != null)
            {
                PrintServer.BLL.SessionBLL.UpdatePrintStatus(m.SessionUID, "已打印");

            }
            //读卡器操作
            int i = 0;
            if (this.IsHaveCardReader)
            {
                string msg = string.Empty;
                if (CardCounter(out msg))
                {
                    lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", ReadCardPaperCount().ToString());
                }
                else
                {
                    lblFilmCount.Caption = msg;
                    MWIC.MW_URD_R310.Beep(10);
                    Thread.Sleep(100);
                    MWIC.MW_URD_R310.Beep(10);
                    Thread.Sleep(100);
                    MWIC.MW_URD_R310.Beep(10);
                }
            }
            else
            {
                i = SettingClass.GetPaperCount();
                if (i > 0)
                {
                    i--;
                }
                SettingClass.SavePaperCount(i);

                // Warnings follow the remaining count. From 11 to 20 there are two 600 ms beeps,
                // from 1 to 10 three 350 ms beeps, and at 0 one 3-second beep and a message box.
                // Example: 15 becomes 14 and gives the two long beeps; 0 stays 0 and warns again.
                if (i <= 20 && i > 10)
                {
                    Beep(2500, 600);
                    Thread.Sleep(200);
                    Beep(2500, 600);
                }
                else if (i > 0 && i <= 10)
                {
                    Beep(2500, 350);
                    Thread.Sleep(50);
                    Beep(2500, 350);
                    Thread.Sleep(50);
                    Beep(2500, 350);
                }

                if (i == 0)
                {
                    Beep(2500, 3000);
                    XtraMessageBox.Show(RES_FILMCOUNT_ZERO, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

        }

        /// <summary>
        /// Backing field for IsLogin; false at start, so the protected items begin locked.
        /// </summary>
        bool isLogin = false;
        /// <summary>
        /// Switches the lock glyph and the protected toolbar buttons and tray menu items together.
        /// Logging out disables and hides the tray items and disables the toolbar buttons. The
        /// toolbar's view-log button is not affected by this setter.
        /// </summary>
        public bool IsLogin
        {
            get { return this.isLogin; }
            set
            {
                isLogin = value;
                if (value)
                {
                    this.btnLogin.Glyph = PrintServer.Properties.Resources.身份认证_UNLOCK;
                    btnCounter.Enabled = true;
                    btnOption.Enabled = true;
                    btnPrintSetting.Enabled = true;
                    btnHeader.Enabled = true;

                    mnCounter.Enabled = true;
                    mnOption.Enabled = true;
                    mnPrintSetting.Enabled = true;
                    mnHeader.Enabled = true;
                    mnViewLog.Enabled = true;

                    this.mnHeader.Visibility = BarItemVisibility.Always;
                    this.mnCounter.Visibility = BarItemVisibility.Always;
                    this.mnOption.Visibility = BarItemVisibility.Always;
                    this.mnPrintSetting.Visibility = BarItemVisibility.Always;
                    this.mnViewLog.Visibility = BarItemVisibility.Always;
                }
                else
                {
                    this.btnLogin.Glyph = PrintServer.Properties.Resources.身份认证_LOCK;

                    btnCounter.Enabled = false;
                    btnOption.Enabled = false;
                    btnPrintSetting.Enabled = false;
                    btnHeader.Enabled = false;

                    mnCounter.Enabled = false;
                    mnOption.Enabled = false;
                    mnPrintSetting.Enabled = false;
                    mnViewLog.Enabled = false;
                    this.mnHeader.Visibility = BarItemVisibility.Never;
                    mnHeader.Enabled = false;
                    this.mnCounter.Visibility = BarItemVisibility.Never;
                    this.mnOption.Visibility = BarItemVisibility.Never;
                    this.mnPrintSetting.Visibility = BarItemVisibility.Never;
                    this.mnViewLog.Visibility = BarItemVisibility.Never;
                }
            }
        }
        /// <summary>
        /// A click while logged in logs out at once. A successful login also starts the auto-lock
        /// timer, whose interval Init set from the INI minutes; timer_Tick stops it again, so each
        /// login restarts the timer.
        /// </summary>
        private void btnLogin_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsLogin)
            {
                IsLogin = false;
                return;
            }
            using (FrmLogin frm = new FrmLogin())
            {
                frm.Lang = lang;
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    IsLogin = true;
                    this.timer.Enabled = true;
                }
            }
            GC.Collect();
            this.Activate();
        }

        /// <summary>
        /// After OK, Init rereads every option, which may restart the listener when the port
        /// changed, and SettingClass reloads its own copy of the INI settings.
        /// </summary>
        private void btnOption_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!Verify.Echo())
            {
                Verify.CloseDog();
                Environment.Exit(0);
            }
            using (FrmOption frm = new FrmOption())
            {
                frm.Lang = lang;
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.StartPosition = FormStartPosition.CenterParent;
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    Init();
                    SettingClass.LoadIniSetting();
                }
            }
            this.Activate();
        }

        /// <summary>
        /// The three LUT events update LUT data and device assignments while the dialog is still
        /// open. After it closes, only the areas the dialog reports as changed are reloaded, each
        /// in this form and again in SettingClass.
        /// </summary>
        private void btnPrintSetting_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!Verify.Echo())
            {
                Verify.CloseDog();
                Environment.Exit(0);
            }
            using (FrmModality frm = new FrmModality())
            {
                frm.Lang = lang;
                frm.DataSavePath = DataSavePath;
                frm.OnLUTChanged += new FrmModality.LUTChangedEventHandler(frm_OnLUTChanged);
                frm.OnLutNameDeleted += new FrmModality.LutNameDeletedEventHandler(frm_OnLutNameDeleted);
                frm.OnLutNameSelected += new FrmModality.LutNameSelectedEventHandler(frm_OnLutNameSelected);
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog(this);
                if (frm.IsPrintSettingChanged)
                {
                    LoadDictionaryPrintSetting();
                    SettingClass.LoadDictionaryPrintSetting();
                }
                if (frm.IsPrinterGroupChanged)
                {
                    LoadGroupPrinter();
                    SettingClass.LoadGroupPrinter();
                }
                // Removing with new delegate instances works because delegates compare equal when
                // their target and method match.
                frm.OnLUTChanged -= new FrmModality.LUTChangedEventHandler(frm_OnLUTChanged);
                frm.OnLutNameDeleted -= new FrmModality.LutNameDeletedEventHandler(frm_OnLutNameDeleted);
                frm.OnLutNameSelected -= new FrmModality.LutNameSelectedEventHandler(frm_OnLutNameSelected);
                if (frm.IsModalityDeleted)
                {
                    LoadModality();
                    SettingClass.LoadModality();
                }
                if (frm.IsPaperSourceChanged)
                {
                    InitPaperSource();
                    SettingClass.InitPaperSource();
                }
                if (frm.IsOffsetChanged)
                {
                    LoadOffset();
                    SettingClass.LoadOffset();
                }
            }
            this.Activate();
        }

        /// <summary>
        /// Reloads the chosen LUT file into dicLut (again only when it has more than 255 lines,
        /// keeping the first 255 values). Then it stores the name as colour LUT or grey LUT on the
        /// matching device in hosts. When the LUT folder is missing it returns before touching
        /// hosts.
        /// </summary>
        private void frm_OnLutNameSelected(object sender, FrmModality.LutNameSelectedEventArgs e)
        {
            string path = Path.Combine(Application.StartupPath, "LUT");
            if (!Directory.Exists(path)) return;
            List<int> values = new List<int>();
            List<int> levels = new List<int>();
            string fileName = Path.Combine(path, e.LutName.Trim() + ".lut");
            values = ReadLut(fileName);
            if (values.Count > 255)
            {
                levels = values.Take(256).ToList<int>();
                if (!dicLut.ContainsKey(e.LutName.Trim()))
                {
                    dicLut.Add(e.LutName.Trim(), levels.ToArray());
                }
                else
                {
                    dicLut[e.LutName.Trim()] = levels.ToArray();
                }
            }
            foreach (Modality m in hosts)
            {
                if (m.ModalityID == e.ModalityID)
                {
                    if (e.IsColor)
                    {
                        m.CLut = e.LutName;
                    }
                    else
                    {
                        m.Lut = e.LutName;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the LUT from dicLut, matching the name exactly. Any device whose grey or colour
        /// LUT has that name, compared without regard to case, is cleared, so later jobs stop using
        /// it.
        /// </summary>
        private void frm_OnLutNameDeleted(object sender, FrmModality.LutNameDeletedEventArgs e)
        {
            if (dicLut.ContainsKey(e.LutName))
            {
                dicLut.Remove(e.LutName);
            }
            foreach (Modality m in hosts)
            {
                if (m.Lut.Trim().ToUpper() == e.LutName.Trim().ToUpper())
                {
                    m.Lut = string.Empty;
                }
                if (m.CLut.Trim().ToUpper() == e.LutName.Trim().ToUpper())
                {
                    m.CLut = string.Empty;
                }
            }
        }

        /// <summary>
        /// Keeps the listener's LUT map in step with the dialog. For a device already in the map,
        /// the change is also saved to the database and copied to hosts. A device not yet in the
        /// map is only added to it.
        /// </summary>
        private void frm_OnLUTChanged(object sender, FrmModality.LUTChangedEventArgs e)
        {
            if (e.Modality == null)
            {
                return;
            }
            if (ps.HostsLut != null)
            {
                string key = e.Modality.IP + "_" + e.Modality.AETitle;
                if (ps.HostsLut.ContainsKey(key))
                {
                    ps.HostsLut[key] = e.LutName;
                    PrintServer.BLL.ModalityBLL.UpdateLUT(e.Modality.ModalityID, e.LutName);
                    foreach (Modality mod in hosts)
                    {
                        if (mod.ModalityID == e.Modality.ModalityID)
                        {
                            mod.Lut = e.LutName;
                        }
                    }
                }
                else
                {
                    ps.HostsLut.Add(key, e.LutName);
                }
            }
        }

        /// <summary>
        /// Opens the log named after the executable in the executable's folder with the program
        /// Windows assigns to .log files; does nothing if that file does not exist.
        /// </summary>
        private void btnViewLog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string path = Application.ExecutablePath;
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(path);//取得文件名字符串，不含后缀名
            path = Path.GetDirectoryName(path) + "\\";
            path += fileNameWithoutExt + ".log";
            if (File.Exists(path))
                Process.Start(path);
        }

        private void btnCounter_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (FrmCounter frm = new FrmCounter())
            {
                frm.Lang = lang;
                frm.LogType = _logType;
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog(this);
            }
        }

        private void btnAbout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (AboutBox frm = new AboutBox())
            {
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.ShowDialog(this);
            }
            this.Activate();
        }

        /// <summary>
        /// Auto-lock: logs out when the interval has passed and stops itself.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (IsLogin)
            {
                IsLogin = false;
            }
            timer.Enabled = false;
        }
        /// <summary>
        /// Answers the end-of-session query without calling the base handler: 0 refuses it when
        /// blockWindows is set, and 1 allows it. Every other message goes to the base form.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            int result = 0;
            if (WM_QUERYENDSESSION == m.Msg)
            {
                if (blockWindows)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                m.Result = (IntPtr)result;
                return;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Starts Deamon.exe from the executable's folder when that file exists and no process is
        /// already running from that exact path. Load calls this once and timerDeamon every 10
        /// seconds.
        /// </summary>
        private void RunDeamon()
        {
            string exePath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\Deamon.exe";
            if (File.Exists(exePath))
            {
                if (!IsDeamonRunning())
                {
                    Process.Start(exePath);
                }
            }
        }
        /// <summary>
        /// Compares the lower-cased full main-module path of every process with Deamon.exe's path.
        /// Processes whose module cannot be read, such as system processes, are skipped.
        /// </summary>
        private bool IsDeamonRunning()
        {
            Process current = Process.GetCurrentProcess();
            Process[] all = Process.GetProcesses();

            string exePath1 = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\Deamon.exe";
            exePath1 = exePath1.Replace('\\', Path.DirectorySeparatorChar).ToLower().Trim();
            string fileName = string.Empty;

            foreach (Process process in all)
            {
                try
                {
                    fileName = process.MainModule.FileName.ToLower().Trim();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    continue;
                }
                if (fileName == exePath1)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Clears the marker that CreateUserClosedFile left after a confirmed exit; a failure to
        /// delete it is ignored.
        /// </summary>
        private void DeleteUserClosedFile()
        {
            string markerPath = @"c:\userclosed.dat";
            if (File.Exists(markerPath))
            {
                try
                {
                    File.Delete(markerPath);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }
        /// <summary>
        /// Creates a hidden, empty marker in the root of drive C after the user confirms exit, but
        /// only when Deamon.exe is present. Errors are ignored.
        /// </summary>
        private void CreateUserClosedFile()
        {
            if (!File.Exists(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\Deamon.exe"))
            {
                return;
            }
            string markerPath = @"c:\userclosed.dat";
            try
            {
                FileStream fs = File.Create(markerPath);
                fs.Close();
                FileInfo info = new FileInfo(markerPath);
                info.Attributes = FileAttributes.Hidden;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Same hidden-marker pattern for a user restart; written by btnReset before the process
        /// restarts.
        /// </summary>
        private void CreateUserResetFile()
        {
            string markerPath = @"c:\userreset.dat";
            try
            {
                FileStream fs = File.Create(markerPath);
                fs.Close();
                FileInfo info = new FileInfo(markerPath);
                info.Attributes = FileAttributes.Hidden;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Only a user close asks for confirmation, with No as the default, and writes the closed
        /// marker. Shutdowns and other close reasons skip the question. Then the second listener,
        /// the main listener and the third-kernel process are stopped, and the log watcher is asked
        /// to end and joined so its foreground thread does not keep the process alive.
        /// </summary>
        private void Frmmain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (
                    XtraMessageBox.Show(RES_EXIT, RES_INFOMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                CreateUserClosedFile();
            }
            // The tray icon is taken down before the window; left visible it makes Mono crash or hang on exit.
            notifyIcon.Visible = false;
            if (this._server != null)
            {
                this._server.Stop();
                this._server = null;
            }
            if (ps != null)
            {
                ps.Stop();
                ps = null;
            }
            try
            {
                if (processKernel3 != null)
                {
                    processKernel3.Kill();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            if ("EN-GB" == lang)
                LogMan.LogInfo(_logType, "DcmPrintServer Exit");
            else
                LogMan.LogInfo(_logType, "DcmPrintServer 退出");
            logWatching = false;
            logWatcher.Join();
        }

        /// <summary>
        /// Kills the parent process when it is another copy of this same executable, then powers
        /// the machine off when exitShutdown is set. Errors while finding or killing the parent are
        /// ignored.
        /// </summary>
        private void Frmmain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Process p = SearchParentProcess(Process.GetCurrentProcess().Id);
                if (p != null && p.MainModule.FileName.ToLower() == Application.ExecutablePath.ToLower())
                {
                    p.Kill();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            if (exitShutdown)
            {
                WindowsController.ExitWindows(RestartOptions.PowerOff, true);
                if ("EN-GB" == lang)
                    LogMan.LogInfo(_logType, "DcmPrintServer Exit,Shutdown!");
                else
                    LogMan.LogInfo(_logType, "DcmPrintServer 退出，系统关机");
            }
        }

        /// <summary>
        /// In always-hidden mode minimising hides the form completely and leaves only the tray
        /// icon.
        /// </summary>
        private void Frmmain_SizeChanged(object sender, EventArgs e)
        {
            if (isAlwaysHidden)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.Hide();
                    notifyIcon.Visible = true;
                }
            }
        }

        private void notifyIcon_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Restoring from the tray works only when the window is not set to stay hidden.
        /// </summary>
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            if (!isAlwaysHidden)
            {
                notifyIcon.Visible = false;
                this.Visible = true;
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// A right-click on the tray icon opens the popup menu at the cursor; this is the only menu
        /// in always-hidden mode.
        /// </summary>
        private void notifyIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.popupMenu.ShowPopup(Cursor.Position);
            }
        }

        /// <summary>
        /// Tray version of btnLogin_ItemClick: the same toggle and auto-lock start, without
        /// centring the dialog.
        /// </summary>
        private void mnLogin_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (IsLogin)
            {
                IsLogin = false;
                return;
            }
            using (FrmLogin frm = new FrmLogin())
            {
                frm.Lang = lang;
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    IsLogin = true;
                    this.timer.Enabled = true;
                }
            }
            this.Activate();
        }

        /// <summary>
        /// Tray version of btnOption_ItemClick with the same Verify check and reload after OK.
        /// </summary>
        private void mnOption_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!Verify.Echo())
            {
                Verify.CloseDog();
                Environment.Exit(0);
            }
            using (FrmOption frm = new FrmOption())
            {
                frm.Lang = lang;
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    Init();
                    SettingClass.LoadIniSetting();
                }
            }
        }

        /// <summary>
        /// Tray version of btnPrintSetting_ItemClick; it reloads exactly the same areas after the
        /// dialog closes.
        /// </summary>
        private void mnPrintSetting_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!Verify.Echo())
            {
                Verify.CloseDog();
                Environment.Exit(0);
            }
            using (FrmModality frm = new FrmModality())
            {
                frm.Lang = lang;
                frm.DataSavePath = DataSavePath;
                frm.OnLUTChanged += new FrmModality.LUTChangedEventHandler(frm_OnLUTChanged);
                frm.OnLutNameDeleted += new FrmModality.LutNameDeletedEventHandler(frm_OnLutNameDeleted);
                frm.OnLutNameSelected += new FrmModality.LutNameSelectedEventHandler(frm_OnLutNameSelected);
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.ShowDialog(this);
                if (frm.IsPrintSettingChanged)
                {
                    LoadDictionaryPrintSetting();
                    SettingClass.LoadDictionaryPrintSetting();
                }
                if (frm.IsPrinterGroupChanged)
                {
                    LoadGroupPrinter();
                    SettingClass.LoadGroupPrinter();
                }
                frm.OnLUTChanged -= new FrmModality.LUTChangedEventHandler(frm_OnLUTChanged);
                frm.OnLutNameDeleted -= new FrmModality.LutNameDeletedEventHandler(frm_OnLutNameDeleted);
                frm.OnLutNameSelected -= new FrmModality.LutNameSelectedEventHandler(frm_OnLutNameSelected);
                if (frm.IsModalityDeleted)
                {
                    LoadModality();
                    SettingClass.LoadModality();
                }
                if (frm.IsPaperSourceChanged)
                {
                    InitPaperSource();
                    SettingClass.InitPaperSource();
                }
                if (frm.IsOffsetChanged)
                {
                    LoadOffset();
                    SettingClass.LoadOffset();
                }
            }
        }

        private void mnCounter_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (FrmCounter frm = new FrmCounter())
            {
                frm.Lang = lang;
                frm.LogType = _logType;
                frm.ParentBound = new Rectangle(this.Location, this.Size);
                frm.ShowDialog(this);
            }
        }

        private void mnViewLog_ItemClick(object sender, ItemClickEventArgs e)
        {
            string path = Application.ExecutablePath;
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(path);//取得文件名字符串，不含后缀名
            path = Path.GetDirectoryName(path) + "\\";
            path += fileNameWithoutExt + ".log";
            if (File.Exists(path))
                Process.Start(path);
        }

        private void mnAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (AboutBox frm = new AboutBox())
            {
                frm.ShowDialog(this);
            }
        }

        private void mnExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Upper-case printer name mapped to a print offset; filled by LoadOffset and handed to
        /// every PrinterManager.
        /// </summary>
        Dictionary<string, Point> DicOffset = new Dictionary<string, Point>();
        /// <summary>
        /// High edition only. For each printer group it keeps the member printers that are actually
        /// installed (names compared upper-case) and skips duplicates. Each group is stored under
        /// its upper-case name even when no member is installed, so GetPrinter still recognises the
        /// name as a group. Dictionary.Add throws on a second group with the same upper-case name.
        /// </summary>
        private void LoadGroupPrinter()
        {
            if (!Verify.IsHightEdition)
                return;
            List<string> ls = new List<string>();
            foreach (string p in PrinterSettings.InstalledPrinters)
            {
                ls.Add(p.ToUpper().Trim());
            }
            this.dicGroupPrinter.Clear();
            List<PrintServer.Model.Group> lg = PrintServer.BLL.GroupBLL.GetListArray(string.Empty);
            List<string> lsP = new List<string>();
            List<PrintServer.Model.GroupPrinter> lsGp = new List<GroupPrinter>();
            foreach (var g in lg)
            {
                lsP = new List<string>();
                lsGp = PrintServer.BLL.GroupPrinterBLL.GetListArray(" GroupID=" + g.GroupID);
                foreach (var gp in lsGp)
                {
                    if (!lsP.Contains(gp.Printer)
                        && ls.Contains(gp.Printer.ToUpper().Trim()))
                        lsP.Add(gp.Printer);
                }
                this.dicGroupPrinter.Add(g.GroupName.Trim().ToUpper(), lsP);
            }
        }
        /// <summary>
        /// Opens the film-control dialog with the current local count; frm_OnCheckedOk records the
        /// added film.
        /// </summary>
        private void btnSn_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (FrmFilmControl frm = new FrmFilmControl())
            {
                frm.Lang = lang;
                frm.Count = SettingClass.GetPaperCount();
                frm.OnCheckedOk += new EventHandler(frm_OnCheckedOk);
                frm.ShowDialog(this);
            }
        }
        /// <summary>
        /// Reads Institution from the OEM section and writes an empty key when none exists, with
        /// the key name compared without regard to case. An empty value returns "". Otherwise the
        /// value is decrypted through Encrypt.DecryptString, and a decryption failure also returns
        /// "". The result feeds the company label and every card checksum.
        /// </summary>
        private string GetCompany() //读系统配置文件
        {
            string path = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            IniClass ini = new IniClass(path);
            string str = ini.GetString("OEM", "Institution", "");
            List<string> keys = ini.GetKeyNames("OEM").ToList<string>();
            bool flag = false;
            foreach (string key in keys)
            {
                if (key.Trim().ToUpper() == "Institution".ToUpper())
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                ini.WriteValue("OEM", "Institution", "");
            }
            if (str.Trim() == string.Empty)
            {
                return string.Empty;
            }
            try
            {
                Encrypt md = new Encrypt();
                str = md.DecryptString(str);
            }
            catch (Exception ex)
            {
                ex.ToString();
                str = string.Empty;
            }
            return str.Trim();
        }
        /// <summary>
        /// The new total is the dialog's pageCount plus the current count, for example 100 added to
        /// 50 on hand gives 150. It is saved with the company, the current time and the entered
        /// serial through SettingClass.NewFilmIni.
        /// </summary>
        private void frm_OnCheckedOk(object sender, EventArgs e) //保存包片控制
        {
            FrmFilmControl frm = sender as FrmFilmControl;
            int intCount = frm.pageCount;
            string co = GetCompany();
            int i = SettingClass.GetPaperCount();
            intCount = intCount + i;
            SettingClass.NewFilmIni(co, DateTime.Now, intCount, frm.txtSn.Text.Trim());
            XtraMessageBox.Show(RES_ADDFILM_SUCCESS, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        private void notifyIcon_BalloonTipShown(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Refreshes the tray tooltip whenever the mouse moves over the icon. In card mode it shows
        /// the count in the tooltip text, or the bare error message when the card read did not
        /// return a number; in local mode it shows the PaperCountClass count.
        /// </summary>
        private void notifyIcon_MouseMove(object sender, MouseEventArgs e)
        {
            string co = this.GetCompany();
            if (this.btnSn.Visibility == BarItemVisibility.Never)
            {
                int temp = 0;
                string result = this.ReadCardPaperCount();
                if (int.TryParse(result, out temp))
                {
                    this.notifyIcon.Text = RES_NOTIFYICON_NO_COMPANY.Replace("{0}", result);
                }
                else
                {
                    this.notifyIcon.Text = result;
                }
            }
            else
            {
                this.notifyIcon.Text = RES_NOTIFYICON_NO_COMPANY.Replace("{0}", PaperCountClass.GetPaperCount().ToString());
            }
        }

        private void mnHeader_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (FrmHeader frm = new FrmHeader())
            {
                frm.Lang = lang;
                frm.HeaderPercent = headerPercent;
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Restarts the program after confirmation (No is the default). It writes the reset marker,
        /// stops the listener, kills a parent process running the same executable, ends the UI
        /// message loop and then starts a new copy of the executable.
        /// </summary>
        private void btnReset_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (
                    XtraMessageBox.Show(RES_RESET, RES_INFOMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            CreateUserResetFile();
            if (ps != null)
            {
                ps.Stop();
            }
            try
            {
                Process p1 = SearchParentProcess(Process.GetCurrentProcess().Id);
                if (p1 != null && p1.MainModule.FileName.ToLower() == Application.ExecutablePath.ToLower())
                {
                    p1.Kill();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            System.Windows.Forms.Application.ExitThread();
            Restart();
        }
        /// <summary>
        /// Asks WMI for processes whose parent is the given id and returns the first one found; it
        /// throws when there is none.
        /// </summary>
        private Process searchSonProcess(int processId)//查找子进程
        {
            string query = string.Format("SELECT ProcessId FROM Win32_Process WHERE ParentProcessId = {0}", processId);

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", query))
            using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    throw new Exception("Huh?");

                var result = enumerator.Current;
                uint childProcessId = (uint)result["ProcessId"];

                return Process.GetProcessById((int)childProcessId);
            }
        }
        /// <summary>
        /// Asks WMI for the given process's parent id and returns that process. Any failure returns
        /// null, including a parent that has already exited, because GetProcessById throws for a
        /// missing id.
        /// </summary>
        private Process SearchParentProcess(int processId)//查找父进程
        {
            try
            {
                string query = string.Format("SELECT ParentProcessId FROM Win32_Process WHERE ProcessId= {0}", processId);

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", query))
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator())
                {
                    if (!enumerator.MoveNext())
                        throw new Exception("Huh?");

                    var result = enumerator.Current;
                    uint parentProcessId = (uint)result["ParentProcessId"];

                    return Process.GetProcessById((int)parentProcessId);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }
        /// <summary>
        /// The two-second sleep runs on the calling thread before the new-process thread starts,
        /// giving the current instance time to release its resources first.
        /// </summary>
        private void Restart()
        {
            Thread ProcessThread = new Thread(new ParameterizedThreadStart(Run));
            Thread.Sleep(2000);
            ProcessThread.Start(Application.ExecutablePath);
        }
        /// <summary>
        /// Starts a new process from the path passed in as obj.
        /// </summary>
        private void Run(object obj)
        {
            Process exe = new Process();
            exe.StartInfo.FileName = obj.ToString();
            exe.StartInfo.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            exe.Start();
        }
        /// <summary>
        /// Runs every 5 seconds in saving mode. It asks the listener to drop the held images of
        /// each queued film session, from the back of the list (the oldest) to the front, and
        /// empties the list.
        /// </summary>
        private void timerPrintScpTags_Tick(object sender, EventArgs e)
        {
            if (!isSave) return;
            lock (lsPrintScpTags)
            for (int i = lsPrintScpTags.Count - 1; i >= 0; i--)
            {
                var tag = lsPrintScpTags[i];
                ps.RemoveImages(tag.Key, tag.RClass, tag.RUID);
                lsPrintScpTags.RemoveAt(i);
            }
        }

        /// <summary>
        /// Switches the UI to English, shows the item's caption on the language menu and saves the
        /// choice to the INI file.
        /// </summary>
        private void mn_enGB_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Lang = "EN-GB";
            this.barLang.Caption = this.mn_enGB.Caption;
            SaveLang();
        }

        /// <summary>
        /// Switches the UI to Chinese and saves the choice, the same way as the English item.
        /// </summary>
        private void mn_zhCHS_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Lang = "ZH-CHS";
            this.barLang.Caption = this.mn_zhCHS.Caption;
            SaveLang();
        }
        /// <summary>
        /// Win32 Beep: frequency in hertz and duration in milliseconds; the call blocks until the
        /// tone ends.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "Beep")]
        public static extern int Beep(int dwFreq, int dwDuration);

        /// <summary>
        /// Every 10 seconds it makes sure Deamon.exe is running. With a card reader and the second
        /// kernel enabled, the card count is reread every third tick, about every 30 seconds.
        /// Without a reader, the local count is refreshed only while the window is actually on
        /// screen.
        /// </summary>
        private void timerDeamon_Tick(object sender, EventArgs e)
        {
            RunDeamon();
            if (IsHaveCardReader)
            {
                if (enableSecondKernel)
                {
                    this.iTimerDeamon += 1;
                    if (this.iTimerDeamon == 3)
                    {
                        this.iTimerDeamon = 0;
                        this.lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", ReadCardPaperCount().ToString());
                    }
                }
            }
            else if (this.Visible && !this.isAlwaysHidden && this.WindowState != FormWindowState.Minimized)
            {

                this.lblFilmCount.Caption = RES_REMAINING_AMOUNT.Replace("{0}", SettingClass.GetPaperCount().ToString());
            }
        }
        /// <summary>
        /// Tick counter for the card refresh in timerDeamon_Tick; it wraps back to 0 at 3.
        /// </summary>
        int iTimerDeamon = 0;

        /// <summary>
        /// Rebuilds the printer offset map from the database; when a printer appears twice, the
        /// first row wins.
        /// </summary>
        private void LoadOffset()
        {
            DicOffset.Clear();
            List<Offset> ls = OffsetBLL.GetListArray(string.Empty);
            foreach (var o in ls)
            {
                if (!DicOffset.ContainsKey(o.Printer.Trim().ToUpper()))
                {
                    DicOffset.Add(o.Printer.Trim().ToUpper(), new Point(o.X, o.Y));
                }
            }
        }

        private void btnHeader_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (FrmHeader frm = new FrmHeader())
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.Lang = lang;
                frm.HeaderPercent = headerPercent;
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Same film-control dialog as btnSn_ItemClick, centred on the form.
        /// </summary>
        private void btnAddFilm_ItemClick(object sender, ItemClickEventArgs e)
        {

            using (FrmFilmControl frm = new FrmFilmControl())
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.Lang = lang;
                frm.Count = SettingClass.GetPaperCount();
                frm.OnCheckedOk += new EventHandler(frm_OnCheckedOk);
                frm.ShowDialog(this);
            }
        }
        #endregion

        /// <summary>
        /// Remembers one saved film session until its images are released. Key is the upper-case
        /// IP_AETitle, and RClass and RUID are the values the listener passed in its event, which
        /// RemoveImages takes back.
        /// </summary>
        public class PrintScpTag
        {
            private string key = string.Empty;
            private string rclass = string.Empty;
            private string ruid = string.Empty;

            public string Key
            {
                get { return key; }
                set { key = value; }
            }
            public string RClass
            {
                get { return rclass; }
                set { rclass = value; }
            }
            public string RUID
            {
                get { return ruid; }
                set { ruid = value; }
            }
        }

        #region 窗体设计
        /// <summary>
        /// Designer container that owns the timers, the tray icon and the bar manager, and disposes
        /// of them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The form starts with Opacity 0 so nothing is seen before Init decides
        /// whether to show it. The login timer's 300000 ms default is replaced by Init. The
        /// image-release and Deamon timers are enabled from the start, and the log text box fills
        /// the space between the toolbar and the status bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frmmain));
            this.bm = new DevExpress.XtraBars.BarManager(this.components);
            this.bar = new DevExpress.XtraBars.Bar();
            this.btnLogin = new DevExpress.XtraBars.BarButtonItem();
            this.btnOption = new DevExpress.XtraBars.BarButtonItem();
            this.btnPrintSetting = new DevExpress.XtraBars.BarButtonItem();
            this.btnHeader = new DevExpress.XtraBars.BarButtonItem();
            this.btnCounter = new DevExpress.XtraBars.BarButtonItem();
            this.btnViewLog = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddFilm = new DevExpress.XtraBars.BarButtonItem();
            this.btnAbout = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.lblListen = new DevExpress.XtraBars.BarStaticItem();
            this.lblFilmCount = new DevExpress.XtraBars.BarStaticItem();
            this.lblCompany = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnWarning = new DevExpress.XtraBars.BarButtonItem();
            this.mnOption = new DevExpress.XtraBars.BarButtonItem();
            this.mnLogin = new DevExpress.XtraBars.BarButtonItem();
            this.mnAbout = new DevExpress.XtraBars.BarButtonItem();
            this.mnPrintSetting = new DevExpress.XtraBars.BarButtonItem();
            this.mnCounter = new DevExpress.XtraBars.BarButtonItem();
            this.mnViewLog = new DevExpress.XtraBars.BarButtonItem();
            this.mnExit = new DevExpress.XtraBars.BarButtonItem();
            this.btnSn = new DevExpress.XtraBars.BarButtonItem();
            this.mnHeader = new DevExpress.XtraBars.BarButtonItem();
            this.btnReset = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barLang = new DevExpress.XtraBars.BarSubItem();
            this.mn_zhCHS = new DevExpress.XtraBars.BarButtonItem();
            this.mn_enGB = new DevExpress.XtraBars.BarButtonItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.grd = new DevExpress.XtraGrid.GridControl();
            this.grdView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.timerPrintScpTags = new System.Windows.Forms.Timer(this.components);
            this.timerDeamon = new System.Windows.Forms.Timer(this.components);
            this.rtb = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.bm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // bm
            this.bm.AllowCustomization = false;
            this.bm.AllowMoveBarOnToolbar = false;
            this.bm.AllowQuickCustomization = false;
            this.bm.AllowShowToolbarsPopup = false;
            this.bm.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar,
            this.bar3});
            this.bm.DockControls.Add(this.barDockControlTop);
            this.bm.DockControls.Add(this.barDockControlBottom);
            this.bm.DockControls.Add(this.barDockControlLeft);
            this.bm.DockControls.Add(this.barDockControlRight);
            this.bm.Form = this;
            this.bm.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnOption,
            this.btnPrintSetting,
            this.btnCounter,
            this.btnViewLog,
            this.btnLogin,
            this.lblCompany,
            this.lblListen,
            this.btnAbout,
            this.btnWarning,
            this.mnOption,
            this.mnLogin,
            this.mnAbout,
            this.mnPrintSetting,
            this.mnCounter,
            this.mnViewLog,
            this.mnExit,
            this.btnSn,
            this.mnHeader,
            this.btnReset,
            this.barButtonItem1,
            this.barLang,
            this.mn_zhCHS,
            this.mn_enGB,
            this.lblFilmCount,
            this.btnHeader,
            this.btnAddFilm});
            this.bm.MaxItemId = 26;
            this.bm.StatusBar = this.bar3;
            // bar
            this.bar.BarName = "Tools";
            this.bar.DockCol = 0;
            this.bar.DockRow = 0;
            this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnLogin),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnOption, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPrintSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHeader),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCounter),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnViewLog, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddFilm),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAbout)});
            this.bar.OptionsBar.AllowQuickCustomization = false;
            this.bar.OptionsBar.DisableClose = true;
            this.bar.OptionsBar.DisableCustomization = true;
            this.bar.OptionsBar.UseWholeRow = true;
            this.bar.Text = "Tools";
            // btnLogin
            this.btnLogin.Caption = "身份验证";
            this.btnLogin.Description = "身份验证";
            this.btnLogin.Glyph = PrintServer.Properties.Resources.身份认证_LOCK;
            this.btnLogin.Hint = "身份验证";
            this.btnLogin.Id = 4;
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLogin_ItemClick);
            // btnOption
            this.btnOption.Caption = "系统设置";
            this.btnOption.Description = "系统设置";
            this.btnOption.Enabled = false;
            this.btnOption.Glyph = PrintServer.Properties.Resources.系统设置;
            this.btnOption.Hint = "系统设置";
            this.btnOption.Id = 0;
            this.btnOption.Name = "btnOption";
            this.btnOption.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOption_ItemClick);
            // btnPrintSetting
            this.btnPrintSetting.Caption = "打印设置";
            this.btnPrintSetting.Description = "打印设置";
            this.btnPrintSetting.Enabled = false;
            this.btnPrintSetting.Glyph = PrintServer.Properties.Resources._1398281484_printer;
            this.btnPrintSetting.Hint = "打印设置";
            this.btnPrintSetting.Id = 1;
            this.btnPrintSetting.Name = "btnPrintSetting";
            this.btnPrintSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrintSetting_ItemClick);
            // btnHeader
            this.btnHeader.Caption = "页面设置";
            this.btnHeader.Description = "页面设置";
            this.btnHeader.Enabled = false;
            this.btnHeader.Glyph = PrintServer.Properties.Resources._1425247418_052;
            this.btnHeader.Hint = "页面设置";
            this.btnHeader.Id = 24;
            this.btnHeader.Name = "btnHeader";
            this.btnHeader.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHeader_ItemClick);
            // btnCounter
            this.btnCounter.Caption = "胶片打印量统计";
            this.btnCounter.Description = "胶片打印量统计";
            this.btnCounter.Enabled = false;
            this.btnCounter.Glyph = PrintServer.Properties.Resources._1425308766_report;
            this.btnCounter.Hint = "胶片打印量统计";
            this.btnCounter.Id = 2;
            this.btnCounter.Name = "btnCounter";
            this.btnCounter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCounter_ItemClick);
            // btnViewLog
            this.btnViewLog.Caption = "查看日志";
            this.btnViewLog.Description = "查看日志";
            this.btnViewLog.Glyph = PrintServer.Properties.Resources.查看日志;
            this.btnViewLog.Hint = "查看日志";
            this.btnViewLog.Id = 3;
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnViewLog_ItemClick);
            // btnAddFilm
            this.btnAddFilm.Caption = "增加胶片";
            this.btnAddFilm.Description = "增加胶片";
            this.btnAddFilm.Glyph = PrintServer.Properties.Resources.folder_add;
            this.btnAddFilm.Hint = "增加胶片";
            this.btnAddFilm.Id = 25;
            this.btnAddFilm.Name = "btnAddFilm";
            this.btnAddFilm.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddFilm_ItemClick);
            // btnAbout
            this.btnAbout.Caption = "关于系统";
            this.btnAbout.Description = "关于系统";
            this.btnAbout.Glyph = PrintServer.Properties.Resources.关于系统;
            this.btnAbout.Hint = "关于系统";
            this.btnAbout.Id = 7;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAbout_ItemClick);
            // bar3
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.lblListen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.lblFilmCount),
            new DevExpress.XtraBars.LinkPersistInfo(this.lblCompany)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // lblListen
            this.lblListen.Caption = "状态：";
            this.lblListen.Id = 6;
            this.lblListen.Name = "lblListen";
            this.lblListen.TextAlignment = System.Drawing.StringAlignment.Far;
            // lblFilmCount
            this.lblFilmCount.Caption = "可用胶片数：";
            this.lblFilmCount.Id = 23;
            this.lblFilmCount.Name = "lblFilmCount";
            this.lblFilmCount.TextAlignment = System.Drawing.StringAlignment.Near;
            // lblCompany
            this.lblCompany.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lblCompany.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.lblCompany.Caption = "公司名称";
            this.lblCompany.Id = 5;
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblCompany.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.lblCompany.Width = 32;
            // barDockControlTop
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(624, 58);
            // barDockControlBottom
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 423);
            this.barDockControlBottom.Size = new System.Drawing.Size(624, 19);
            // barDockControlLeft
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 58);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 365);
            // barDockControlRight
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(624, 58);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 365);
            // btnWarning
            this.btnWarning.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.btnWarning.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.btnWarning.Appearance.Options.UseFont = true;
            this.btnWarning.Appearance.Options.UseForeColor = true;
            this.btnWarning.Caption = "⊙";
            this.btnWarning.Id = 8;
            this.btnWarning.Name = "btnWarning";
            this.btnWarning.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // mnOption
            this.mnOption.Caption = "系统设置";
            this.mnOption.Enabled = false;
            this.mnOption.Id = 9;
            this.mnOption.Name = "mnOption";
            this.mnOption.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnOption.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnOption_ItemClick);
            // mnLogin
            this.mnLogin.Caption = "身份验证";
            this.mnLogin.Id = 10;
            this.mnLogin.Name = "mnLogin";
            this.mnLogin.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnLogin_ItemClick);
            // mnAbout
            this.mnAbout.Id = 11;
            this.mnAbout.Name = "mnAbout";
            this.mnAbout.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnAbout_ItemClick);
            // mnPrintSetting
            this.mnPrintSetting.Caption = "打印设置";
            this.mnPrintSetting.Enabled = false;
            this.mnPrintSetting.Id = 12;
            this.mnPrintSetting.Name = "mnPrintSetting";
            this.mnPrintSetting.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnPrintSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnPrintSetting_ItemClick);
            // mnCounter
            this.mnCounter.Caption = "打印计数";
            this.mnCounter.Enabled = false;
            this.mnCounter.Id = 13;
            this.mnCounter.Name = "mnCounter";
            this.mnCounter.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnCounter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnCounter_ItemClick);
            // mnViewLog
            this.mnViewLog.Caption = "日志查看";
            this.mnViewLog.Enabled = false;
            this.mnViewLog.Id = 14;
            this.mnViewLog.Name = "mnViewLog";
            this.mnViewLog.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnViewLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnViewLog_ItemClick);
            // mnExit
            this.mnExit.Caption = "退出系统";
            this.mnExit.Id = 15;
            this.mnExit.Name = "mnExit";
            this.mnExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnExit_ItemClick);
            // btnSn
            this.btnSn.Caption = "增加胶片";
            this.btnSn.Id = 16;
            this.btnSn.Name = "btnSn";
            this.btnSn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSn_ItemClick);
            // mnHeader
            this.mnHeader.Caption = "页面设置";
            this.mnHeader.Id = 17;
            this.mnHeader.Name = "mnHeader";
            this.mnHeader.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.mnHeader.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnHeader_ItemClick);
            // btnReset
            this.btnReset.Caption = "重启系统";
            this.btnReset.Id = 18;
            this.btnReset.Name = "btnReset";
            this.btnReset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnReset_ItemClick);
            // barButtonItem1
            this.barButtonItem1.Caption = "简体中文";
            this.barButtonItem1.Id = 19;
            this.barButtonItem1.Name = "barButtonItem1";
            // barLang
            this.barLang.Caption = "简体中文";
            this.barLang.Id = 20;
            this.barLang.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mn_zhCHS),
            new DevExpress.XtraBars.LinkPersistInfo(this.mn_enGB)});
            this.barLang.Name = "barLang";
            // mn_zhCHS
            this.mn_zhCHS.Caption = "简体中文";
            this.mn_zhCHS.Id = 21;
            this.mn_zhCHS.Name = "mn_zhCHS";
            this.mn_zhCHS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mn_zhCHS_ItemClick);
            // mn_enGB
            this.mn_enGB.Caption = "英文";
            this.mn_enGB.Id = 22;
            this.mn_enGB.Name = "mn_enGB";
            this.mn_enGB.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mn_enGB_ItemClick);
            // timer
            this.timer.Interval = 300000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // notifyIcon
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = "打印服务器";
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "DcmPrintServer";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseMove);
            this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            this.notifyIcon.BalloonTipShown += new System.EventHandler(this.notifyIcon_BalloonTipShown);
            this.notifyIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDown);
            // defaultLookAndFeel
            this.defaultLookAndFeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            // grd
            this.grd.Location = new System.Drawing.Point(230, 134);
            this.grd.MainView = this.grdView;
            this.grd.Name = "grd";
            this.grd.Size = new System.Drawing.Size(234, 203);
            this.grd.TabIndex = 9;
            this.grd.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdView});
            // grdView
            this.grdView.GridControl = this.grd;
            this.grdView.Name = "grdView";
            this.grdView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.grdView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.grdView.OptionsBehavior.Editable = false;
            this.grdView.OptionsCustomization.AllowColumnMoving = false;
            this.grdView.OptionsCustomization.AllowColumnResizing = false;
            this.grdView.OptionsCustomization.AllowFilter = false;
            this.grdView.OptionsCustomization.AllowGroup = false;
            this.grdView.OptionsCustomization.AllowQuickHideColumns = false;
            this.grdView.OptionsCustomization.AllowSort = false;
            this.grdView.OptionsFilter.AllowColumnMRUFilterList = false;
            this.grdView.OptionsFilter.AllowFilterEditor = false;
            this.grdView.OptionsFilter.AllowMRUFilterList = false;
            this.grdView.OptionsMenu.EnableColumnMenu = false;
            this.grdView.OptionsMenu.EnableFooterMenu = false;
            this.grdView.OptionsView.ShowGroupPanel = false;
            this.grdView.OptionsView.ShowIndicator = false;
            // popupMenu
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnLogin),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnOption, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnPrintSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnHeader),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnCounter),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnViewLog),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSn, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnReset),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLang, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnAbout, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnExit)});
            this.popupMenu.Manager = this.bm;
            this.popupMenu.Name = "popupMenu";
            // timerPrintScpTags
            this.timerPrintScpTags.Enabled = true;
            this.timerPrintScpTags.Interval = 5000;
            this.timerPrintScpTags.Tick += new System.EventHandler(this.timerPrintScpTags_Tick);
            // timerDeamon
            this.timerDeamon.Enabled = true;
            this.timerDeamon.Interval = 10000;
            this.timerDeamon.Tick += new System.EventHandler(this.timerDeamon_Tick);
            // rtb
            this.rtb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb.Font = new System.Drawing.Font("宋体", 9F);
            this.rtb.Location = new System.Drawing.Point(0, 58);
            this.rtb.Name = "rtb";
            this.rtb.ReadOnly = true;
            this.rtb.Size = new System.Drawing.Size(624, 365);
            this.rtb.TabIndex = 14;
            this.rtb.Text = "";
            this.rtb.WordWrap = false;
            // Frmmain
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(624, 442);
            this.Controls.Add(this.rtb);
            this.Controls.Add(this.grd);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Caramel";
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.MaximizeBox = false;
            this.Name = "Frmmain";
            this.Opacity = 0D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DcmPrintServer";
            this.Load += new System.EventHandler(this.Frmmain_Load);
            this.SizeChanged += new System.EventHandler(this.Frmmain_SizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Frmmain_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frmmain_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.bm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraBars.BarManager bm;
        private DevExpress.XtraBars.Bar bar;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem btnOption;
        private DevExpress.XtraBars.BarButtonItem btnPrintSetting;
        private DevExpress.XtraBars.BarButtonItem btnCounter;
        private DevExpress.XtraBars.BarButtonItem btnViewLog;
        private DevExpress.XtraBars.BarButtonItem btnLogin;
        private DevExpress.XtraBars.BarStaticItem lblCompany;
        private DevExpress.XtraBars.BarStaticItem lblListen;
        private DevExpress.XtraBars.BarButtonItem btnAbout;
        /// <summary>
        /// Auto-lock timer; started at login and stopped by its own first tick.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private DevExpress.XtraBars.BarButtonItem btnWarning;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private DevExpress.XtraGrid.GridControl grd;
        private DevExpress.XtraGrid.Views.Grid.GridView grdView;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem mnOption;
        private DevExpress.XtraBars.BarButtonItem mnLogin;
        private DevExpress.XtraBars.BarButtonItem mnAbout;
        private DevExpress.XtraBars.BarButtonItem mnPrintSetting;
        private DevExpress.XtraBars.BarButtonItem mnCounter;
        private DevExpress.XtraBars.BarButtonItem mnViewLog;
        private DevExpress.XtraBars.BarButtonItem mnExit;
        /// <summary>
        /// Add-film item on the tray menu. It is hidden when a card reader is found, and code
        /// elsewhere reads that hidden state as card mode.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem btnSn;
        private DevExpress.XtraBars.BarButtonItem mnHeader;
        private DevExpress.XtraBars.BarButtonItem btnReset;
        /// <summary>
        /// Releases the listener's held film images every 5 seconds while saving is on.
        /// </summary>
        private System.Windows.Forms.Timer timerPrintScpTags;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarSubItem barLang;
        private DevExpress.XtraBars.BarButtonItem mn_zhCHS;
        private DevExpress.XtraBars.BarButtonItem mn_enGB;
        /// <summary>
        /// 10-second housekeeping timer for Deamon.exe and the film count label.
        /// </summary>
        private System.Windows.Forms.Timer timerDeamon;
        /// <summary>
        /// Read-only log view; AppendLog fills it and clears it again after 300 lines.
        /// </summary>
        private System.Windows.Forms.RichTextBox rtb;
        /// <summary>
        /// Shows the remaining film count, or the card error text when the card cannot be read.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem lblFilmCount;
        private DevExpress.XtraBars.BarButtonItem btnHeader;
        private DevExpress.XtraBars.BarButtonItem btnAddFilm;
        #endregion
    }
}
