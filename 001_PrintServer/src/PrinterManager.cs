/*
 * Prints a DICOM film session through System.Drawing printing, one page per call. Print reads the
 * film's orientation, size and border colour from the dataset, finds a printer and paper for the
 * caller's IP and AE title (spreading group printers by queue load), and runs the PrintDocument
 * synchronously. Its PrintPage handler lays out the film area, draws header and footer layout
 * images, then fills the standard, row or column image grid with bitmaps converted on the parent
 * form's thread. Print stores the dataset and layout values in fields that doc_PrintPage and
 * doc_EndPrint read, so it must run first and one job at a time. EndPrint raises PrintFinish with
 * the printer and film size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using PrintServer.Model;
using System.Printing;
using System.Management;

namespace PrintServer
{
    /// <summary>
    /// 打印管理中心类
    /// </summary>
    class PrinterManager : IDisposable
    {
        /// <summary>
        /// Used only as the control that ThreadSafeInvoke marshals the DICOM-to-bitmap conversion
        /// onto, so it must have a window handle while jobs print.
        /// </summary>
        private Form parent;

        /// <summary>
        /// Keeps the form for later marshalling; all other settings come from the public properties
        /// and dictionaries, which the caller fills before Print.
        /// </summary>
        public PrinterManager(Form form)
        {
            parent = form;
        }

        #region 公共属性
        /// <summary>
        /// 双面打印
        /// </summary>
        bool isFlipPrint = false;

        /// <summary>
        /// 打印彩色块
        /// </summary>
        bool isPrintColorBlock = false;

        /// <summary>
        /// 是否保存为图片
        /// </summary>
        bool isSaveBmp = false;

        /// <summary>
        /// 打印区域百分比
        /// </summary>
        double actualUsed = 0.98f;
        /// <summary>
        /// Fraction of the printable area the film area takes along its limiting side. Values above
        /// 1 are clamped to 1; there is no lower bound. With the default 0.98, a width of 800 gives
        /// a film width of 784 and a margin of 8 on each side.
        /// </summary>
        public double ActualUsed
        {
            get { return actualUsed; }
            set { if (value > 1) value = 1; actualUsed = value; }
        }

        /// <summary>
        /// true使用英文打印日志 false使用中文打印日志
        /// </summary>
        bool isEnglish = false;
        public bool IsEnglish
        {
            get { return isEnglish; }
            set { isEnglish = value; }
        }

        /// <summary>
        /// Share of each image cell that PrintBitmap fills, centred in the cell. 1 fills the cell;
        /// 0.9 on a 400×300 cell gives a 360×270 image area inset 20 and 15.
        /// </summary>
        double imageCellPercent = 1;
        public double ImageCellPercent
        {
            get { return imageCellPercent; }
            set { imageCellPercent = value; }
        }

        /// <summary>
        /// Share of the spare space along the long side placed before the film area; the header
        /// strip gets this part and the footer the rest. 0.5 centres the film; 0.3 with 40 spare
        /// puts 12 above and 28 below.
        /// </summary>
        double headerPercent = 0.5f;
        public double HeaderPercent
        {
            get { return headerPercent; }
            set { headerPercent = value; }
        }

        /// <summary>
        /// PrintBitmap skips its aspect-preserving fit only when both this and IS_STRETCH_PRINT are
        /// true; otherwise images keep their proportions inside each cell.
        /// </summary>
        public bool IS_STRETCH_IMAGE = false;
        /// <summary>
        /// 横向拉伸铺满打印
        /// </summary>
        public bool IS_STRETCH_PRINT = true;
        /// <summary>
        /// 横向表头
        /// </summary>
        public bool IS_LANDSCAPE_HEADER = true;

        public bool IsFlipPrint
        {
            get { return isFlipPrint; }
            set { isFlipPrint = value; }
        }

        public bool IsPrintColorBlock
        {
            get { return isPrintColorBlock; }
            set { isPrintColorBlock = value; }
        }

        public bool IsSaveBmp
        {
            get { return isSaveBmp; }
            set { isSaveBmp = value; }
        }

        /// <summary>
        /// With a black or unset border, true paints the whole page bounds black, false paints only
        /// the film area.
        /// </summary>
        bool isDrawBlackWholePrintable = true;
        public bool IsDrawBlackWholePrintable
        {
            get { return isDrawBlackWholePrintable; }
            set { isDrawBlackWholePrintable = value; }
        }

        /// <summary>
        /// Printer name, upper-cased and trimmed, maps to paper name, upper-cased and trimmed, then
        /// to the paper source name. SetPaperSource compares that stored source name with the
        /// driver's source upper-cased and trimmed, so stored values must already be in that form
        /// to match.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> DicPaperSource = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> DictionaryPaperSource
        {
            get { return DicPaperSource; }
            set { DicPaperSource = value; }
        }

        /// <summary>
        /// Outer key is the caller's IP and AE title joined by an underscore; inner key is the film
        /// size and film kind, such as "14INX17IN_GRAYSCALE" or "14INX17IN_COLOR". Print reads the
        /// printer and paper name from the matching PrintSetting.
        /// </summary>
        Dictionary<string, Dictionary<string, PrintSetting>> dictionaryPrintSetting = new Dictionary<string, Dictionary<string, PrintSetting>>();
        public Dictionary<string, Dictionary<string, PrintSetting>> DictionaryPrintSetting
        {
            get { return dictionaryPrintSetting; }
            set { dictionaryPrintSetting = value; }
        }

        /// <summary>
        /// Maps the IP_AE key to a number that GetPageImage pads to four digits as the prefix of
        /// layout image file names; a caller missing here gets no header or footer.
        /// </summary>
        Dictionary<string, int> dictionaryModality = new Dictionary<string, int>();
        public Dictionary<string, int> DictionaryModality
        {
            get { return dictionaryModality; }
            set { dictionaryModality = value; }
        }

        /// <summary>
        /// 来自设备查找窗口矩位 
        /// </summary>
        Dictionary<string, string> hostsLut = new Dictionary<string, string>();
        /// <summary>
        /// Maps the untrimmed IP and AE key to a LUT name used for grayscale films; the name is
        /// then looked up in DicLut during drawing.
        /// </summary>
        public Dictionary<string, string> HostsLut
        {
            get { return hostsLut; }
            set { hostsLut = value; }
        }

        /// <summary>
        /// 来自设备查找对比度矩位 
        /// </summary>
        Dictionary<string, string> hostsCLut = new Dictionary<string, string>();
        /// <summary>
        /// Same keying as HostsLut, but the chosen name is used for films that GetFilmType reports
        /// as COLOR.
        /// </summary>
        public Dictionary<string, string> HostsCLut
        {
            get { return hostsCLut; }
            set { hostsCLut = value; }
        }

        /// <summary>
        /// LUT name to the table passed to PictureWithLUT; a name not found here makes the image
        /// render through plain Picture().
        /// </summary>
        Dictionary<string, int[]> dicLut = new Dictionary<string, int[]>();
        public Dictionary<string, int[]> DicLut
        {
            get { return dicLut; }
            set { dicLut = value; }
        }

        /// <summary>
        /// 会话ID
        /// </summary>
        private string sessionUID = string.Empty;
        public string SessionUID
        {
            get
            {
                return sessionUID;
            }
            set
            {
                sessionUID = value;
            }
        }
        /// <summary>
        /// 医院名称
        /// </summary>
        private string hospitalName = string.Empty;
        public string HospitalName
        {
            get
            {
                return hospitalName;
            }
            set
            {
                hospitalName = value;
            }
        }
        #endregion

        #region 私有属性
        /// <summary>
        /// Filled by GetFilmSize on every Print; only their ratio is used in layout, so the units
        /// of a size (inches, centimetres, millimetres) need not match other sizes.
        /// </summary>
        float filmsizeWidth = 14;
        float filmsizeHeight = 17;
        /// <summary>
        /// Set from the border attribute when present; "BLACK" or an empty value triggers the black
        /// background in doc_PrintPage.
        /// </summary>
        string backcolour = string.Empty;
        string orientation = string.Empty;
        string filmsize = string.Empty;
        /// <summary>
        /// Holds the chosen printer's name, or a fixed label when the document has none, for the
        /// finish event and the offset lookup in doc_PrintPage.
        /// </summary>
        string printer = string.Empty;

        /// <summary>
        /// Trimmed IP_AE key kept for doc_PrintPage, which uses it to find header and footer layout
        /// images.
        /// </summary>
        string modalityKey = string.Empty;
        string lutName = string.Empty;
        string clutName = string.Empty;
        #endregion

        //保存要打印的数据
        private DicomObjects.DicomDataSet actionitem;

        #region 打印
        /// <summary>
        /// Sets every per-job field from the dataset and caller, chooses printer, paper and source,
        /// then prints. doc.Print runs doc_PrintPage and doc_EndPrint on this thread before it
        /// returns, so those handlers see exactly the values set here.
        /// </summary>
        public void Print(DicomObjects.DicomDataSet ds, string CallingIP, string CallingAE)
        {
            // AE titles may arrive with CRLF or padding; stripping them keeps the lookup keys
            // equal to the configured ones.
            CallingAE = CallingAE.Replace("\r\n", string.Empty).Trim();
            actionitem = ds;

            // Key is the IP and AE title joined with an underscore; when it is absent from either
            // LUT map the name becomes empty rather than keeping the previous job's value.
            string hostsKey = CallingIP + "_" + CallingAE;

            if (hostsLut.ContainsKey(hostsKey))
            {
                lutName = hostsLut[hostsKey];
            }
            else
            {
                lutName = string.Empty;
            }

            if (hostsCLut.ContainsKey(hostsKey))
            {
                clutName = hostsCLut[hostsKey];
            }
            else
            {
                clutName = string.Empty;
            }
            
            // Film orientation: missing or null gives PORTRAIT, otherwise the upper-cased trimmed
            // text, so "landscape " becomes "LANDSCAPE". Only "PORTRAIT" and "LANDSCAPE" are
            // tested later.
            if (actionitem.Attributes[0x2010, 0x40].Exists)
            {
                if (actionitem.Attributes[0x2010, 0x40].Value == null)
                {
                    orientation = "PORTRAIT";
                }
                else
                {
                    orientation = actionitem.Attributes[0x2010, 0x40].Value.ToString().Trim().ToUpper();
                }
            }
            else
            {
                orientation = "PORTRAIT";
            }

            // Film size: missing, null or blank all fall back to "14INX17IN"; otherwise
            // upper-cased, so "14inx17in" matches the same setting keys.
            if (actionitem.Attributes[0x2010, 0x50].Exists)
            {
                if (actionitem.Attributes[0x2010, 0x50].Value == null)
                {
                    filmsize = "14INX17IN";
                }
                else
                {
                    filmsize = actionitem.Attributes[0x2010, 0x50].Value.ToString().Trim().ToUpper();
                    if (filmsize.Trim() == string.Empty)
                    {
                        filmsize = "14INX17IN";
                    }
                }
            }
            else
            {
                filmsize = "14INX17IN";
            }

            // Turns the size text into a width and height, e.g. "14INX17IN" gives 14 and 17, for
            // the layout ratio.
            GetFilmSize(filmsize, out filmsizeWidth, out filmsizeHeight);

            // Border colour is read only when the attribute exists; the value is upper-cased and
            // trimmed before doc_PrintPage compares it with "BLACK".
            if (actionitem.Attributes[0x2010, 0x100].Exists)
            {
                backcolour = (actionitem.Attributes[0x2010, 0x100].Value.ToString().ToUpper()).Trim();
            }

            using (PrintDocument doc = new PrintDocument())
            {
                // StandardPrintController prints without the status dialog that PrintDocument
                // otherwise shows.
                doc.PrintController = new StandardPrintController();

                string modalityKey = CallingIP.Trim() + "_" + CallingAE.Trim();
                this.modalityKey = modalityKey;

                // Without a configuration for this caller the document keeps the system default
                // printer and paper; that case is only logged.
                if (DictionaryPrintSetting.ContainsKey(modalityKey))
                {
                    Dictionary<string, PrintSetting> dic = DictionaryPrintSetting[modalityKey];
                    // GetFilmType gives MONO or COLOR; anything other than COLOR maps to
                    // GRAYSCALE, so a 14×17 mono film looks up "14INX17IN_GRAYSCALE".
                    string settingKey = GetFilmType();
                    if (settingKey != "COLOR")
                    {
                        settingKey = "GRAYSCALE";
                    }
                    settingKey = filmsize + "_" + settingKey;
                    if (dic.ContainsKey(settingKey))
                    {
                        PrintSetting ps = dic[settingKey];
                        if (ps != null)
                        {
                            // Upper-cased and trimmed so it can match the keys of dicGroupPrinter
                            // and the installed printer names.
                            string Printer = ps.Printer.ToUpper().Trim();

                            // A group name is replaced by its member with the fewest queued jobs
                            // among those reporting no status; see GetPrinterByJobsCountMinium.
                            if (dicGroupPrinter.ContainsKey(Printer))
                            {
                                Printer = GetPrinterByJobsCountMinium(dicGroupPrinter[Printer]);
                            }
                            bool find = false;
                            // The name must match an installed printer, ignoring case and outer
                            // spaces; when none matches, printer and paper stay at the system
                            // default.
                            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
                            {
                                if (Printer.ToUpper().Trim() == PrinterSettings.InstalledPrinters[i].ToUpper().Trim())
                                {
                                    find = true;
                                    break;
                                }
                            }
                            if (find)
                            {
                                find = false;
                                doc.PrinterSettings.PrinterName = Printer;
                                // Paper is matched by name ignoring case and outer spaces. Only a
                                // match sets the paper and then the paper source; without one the
                                // printer's default paper is kept.
                                foreach (PaperSize size in doc.PrinterSettings.PaperSizes)
                                {
                                    if (size.PaperName.Trim().ToUpper() == ps.Paper.Trim().ToUpper())
                                    {
                                        find = true;
                                        doc.DefaultPageSettings.PaperSize = size;
                                        SetPaperSource(doc);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (isEnglish)
                    {
                        LogMan.LogInfo(1, "The print job from the device  " + modalityKey + " is not configured, the default printer to print!");
                    }
                    else
                    {
                        LogMan.LogInfo(1, "来自设备标识 " + modalityKey + "的打印任务未设置，使用默认打印机打印！");
                    }
                }

                // An empty printer name is reported under a fixed label so the finish event and
                // logs still get a value.
                if (doc.PrinterSettings.PrinterName.Trim() == string.Empty)
                {
                    printer = "默认打印机";
                }
                else
                {
                    printer = doc.PrinterSettings.PrinterName.Trim();
                }
                // Only a page taller than wide is turned to suit the film. A page already wider
                // than tall is left as is, and doc_PrintPage rotates each image for portrait films
                // instead.
                RectangleF rec = GetPrintableArea(doc.DefaultPageSettings);
                if (rec.Width < rec.Height)
                {
                    if (orientation == "PORTRAIT")
                    {
                        doc.DefaultPageSettings.Landscape = false;
                    }
                    else
                    {
                        doc.DefaultPageSettings.Landscape = true;
                    }
                }

                // Handlers are attached for this one job and removed after it, so a later Print on
                // a new document does not fire them twice.
                doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
                doc.EndPrint += new PrintEventHandler(doc_EndPrint);
                try
                {
                    // Exceptions from printing, including those thrown inside doc_PrintPage, are
                    // logged here and not passed to the caller.
                    doc.Print();
                }
                catch (Exception ex)
                {
                    LogMan.LogException(1, ex);
                }
                doc.PrintPage -= new PrintPageEventHandler(doc_PrintPage);
                doc.EndPrint -= new PrintEventHandler(doc_EndPrint);
                doc.Dispose();
            }

            // Forces a collection after the job so the bitmaps and DICOM image objects created
            // while drawing are reclaimed before the next job.
            GC.Collect();
        }
        #endregion
        /// <summary>
        /// The page's printable area; Mono leaves PrintableArea empty, and the whole page, turned with Landscape, stands in there.
        /// </summary>
        internal static RectangleF GetPrintableArea(PageSettings ps)
        {
            if (!ps.PrintableArea.IsEmpty)
                return ps.PrintableArea;
            // PaperSize is in hundredths of an inch; for a landscape 850×1100 paper the fallback
            // rectangle is 1100 wide and 850 tall.
            return ps.Landscape ? new RectangleF(0, 0, ps.PaperSize.Height, ps.PaperSize.Width) : new RectangleF(0, 0, ps.PaperSize.Width, ps.PaperSize.Height);
        }
        /// <summary>
        /// Picks a paper source for the document's printer and paper using DicPaperSource. It
        /// returns without change when the paper is null, the printer or paper has no entry, or no
        /// driver source name matches; only the first match is set and logged.
        /// </summary>
        private void SetPaperSource(PrintDocument doc)
        {
            PaperSize paperSize = doc.DefaultPageSettings.PaperSize;
            if(paperSize == null) 
                return;
            string printerName = doc.PrinterSettings.PrinterName.ToUpper().Trim();
            if (DicPaperSource.ContainsKey(printerName))
            {
                Dictionary<string, string> dic = DicPaperSource[printerName];
                if (dic.ContainsKey(paperSize.PaperName.ToUpper().Trim()))
                {
                    string sourceName = dic[paperSize.PaperName.ToUpper().Trim()];
                    for (int j = 0; j < doc.PrinterSettings.PaperSources.Count; j++)
                    {
                        PaperSource source = doc.PrinterSettings.PaperSources[j];
                        if (source.SourceName.Trim().ToUpper() == sourceName)
                        {
                            doc.DefaultPageSettings.PaperSource = source;

                            string logStr = (isEnglish ? "          Printer：" : "          打印机：") 
                                + doc.PrinterSettings.PrinterName + (isEnglish ? "  Paper：" : "  纸张类型：") 
                                + paperSize.PaperName + (isEnglish ? "  Source：" : "  纸张来源：") + source.SourceName + (isEnglish ? "    Set Paper Source Success！" : "    设置纸张来源成功！");
                            LogMan.LogInfo(1, logStr);
                            return;
                        }
                    }
                }
            }
        }
        #region 事件
        /// <summary>
        /// Runs after the last page; passes the printer name and film size that Print stored for
        /// this job.
        /// </summary>
        private void doc_EndPrint(object sender, PrintEventArgs e)
        {
            RaisePrintFinish(printer, filmsize);
        }
        /// <summary>
        /// Carries the printer name and film size of a finished job to PrintFinish handlers.
        /// </summary>
        public class PrintFinishEventArgs : EventArgs
        {
            private string _filmSize = string.Empty;
            public string FilmSize
            {
                get { return _filmSize; }
                set { _filmSize = value; }
            }

            private string _printer = string.Empty;
            public string Printer
            {
                get { return _printer; }
                set { _printer = value; }
            }

            public PrintFinishEventArgs(string printer, string filmsize)
            {
                _filmSize = filmsize;
                _printer = printer;
            }
        }

        public delegate void PrintFinishEventHandler(object sender, PrintFinishEventArgs e);

        public event PrintFinishEventHandler PrintFinish;
        /// <summary>
        /// Raises PrintFinish on the thread that called Print; with no subscribers nothing happens.
        /// </summary>
        protected virtual void OnPrintFinish(PrintFinishEventArgs e)
        {
            if (PrintFinish != null)
                PrintFinish(this, e);
        }
        //激发事件
        public void RaisePrintFinish(string printer, string filmsize)
        {
            // Builds the event arguments from the given values and raises PrintFinish through
            // OnPrintFinish.
            PrintFinishEventArgs e = new PrintFinishEventArgs(printer, filmsize);
            OnPrintFinish(e);
        }
        #endregion

        /// <summary>
        /// Writes the bitmap to a file only when IsSaveBmp is true. The name keeps the last two
        /// digits of index+100: index 7 gives "107", so "07.bmp"; index 123 gives "223", so
        /// "23.bmp". Any save error is swallowed.
        /// </summary>
        private void SaveBitmap(System.Drawing.Bitmap pic, int index)
        {
            if (!IsSaveBmp)
                return;
            try
            {
                string id = (index + 100).ToString().Substring(1, 2);
                pic.Save("d:\\" + id + ".bmp");
            }
            catch (Exception ee)
            {
                ee.ToString();
            }
        }

        /// <summary>
        /// Zero-pads i to n digits by adding 10^n and dropping the first digit: FormatInt(5, 4)
        /// gives 10005, so "0005". For i of 10^n or more the leading digit is lost: 12345 with n=4
        /// gives "2345".
        /// </summary>
        private string FormatInt(int i, int n)
        {
            int first = (int)Math.Pow(10.0, n) + i;
            string result = first.ToString();
            result = result.Substring(1, n);
            return result;
        }

        /// <summary>
        /// Loads a layout image named from the modality number, film kind, part and film size, e.g.
        /// "0005_MONO_HOSPITALNAME_14INX17IN.png" in the Layout folder. Returns null when the key
        /// has no number, the file is missing or it cannot be loaded. Reading the bytes into a
        /// MemoryStream first leaves the file unlocked while the image is in use.
        /// </summary>
        private Image GetPageImage(string key, string filmsize, string film, string type)
        {

            if (!dictionaryModality.ContainsKey(key))
            {
                return null;
            }

            int modalityId = dictionaryModality[key];

            // The Layout folder sits beside the running executable, not the current directory.
            string basedir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\Layout";
            string file = basedir + "\\" + FormatInt(modalityId, 4) + "_" + film + "_" + type + "_" + filmsize + ".png";
            if (!File.Exists(file))
            {
                return null;
            }

            try
            {
                return Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
            }
            catch (Exception ee)
            {
                ee.ToString();
                return null;
            }
        }

        /// <summary>
        /// Decides MONO or COLOR from the first image box only. A missing or empty box list gives
        /// MONO; a first box without the grayscale image sequence (2020,0110) gives COLOR.
        /// </summary>
        private string GetFilmType()
        {
            DicomObjects.DicomDataSet ds = actionitem;
            if (ds.Attributes[0x2010, 0x510].Value == null)
            {
                return "MONO";
            }
            DicomObjects.DicomDataSets imageBoxes = (DicomObjects.DicomDataSets)ds.Attributes[0x2010, 0x510].Value;
            if (imageBoxes.Count == 0)
            {
                return "MONO";
            }
            // The DICOM collections here are indexed from 1, so [1] is the first box.
            DicomObjects.DicomDataSet firstImageBox = imageBoxes[1];
            DicomObjects.DicomAttribute grayscaleImages = firstImageBox.Attributes[0x2020, 0x110];
            if (!grayscaleImages.Exists)
                return "COLOR";
            else
                return "MONO";
        }

        /// <summary>
        /// Draws a header or footer image centred in rec with its proportions kept. For a 200×100
        /// card and a square image the image ratio 1 exceeds the card ratio 0.5, so spare = 200 -
        /// 100 = 100, X moves by 50 and width becomes 100. Out-of-memory errors while drawing are
        /// logged.
        /// </summary>
        private void PrintPageImage(Graphics g, Image bmp, Rectangle rec)
        {
            // A mirrored landscape side whose image does not exist is left empty.
            if (bmp == null) return;
            Rectangle r;
            r = new Rectangle(rec.X, rec.Y, rec.Width, rec.Height);

            float cellRatio = (float)rec.Height / rec.Width;
            float imageRatio = (float)bmp.Height / bmp.Width;
            int spare = 0;

            if (cellRatio >= imageRatio)
            {
                spare = (int)(rec.Height - rec.Width * imageRatio);
                r.Y += spare / 2;
                r.Height -= spare;
            }
            else
            {
                spare = (int)(rec.Width - rec.Height / imageRatio);
                r.X += spare / 2;
                r.Width -= spare;
            }
            try
            {
                g.DrawImage(bmp, r);
            }
            catch (OutOfMemoryException failure)
            {
                LogMan.LogException(1, failure);
            }
        }

        #region 打印页面
        /// <summary>
        /// Draws the single page: works out the film area inside the printable area, paints the
        /// background, draws header and footer strips, fills the image grid for STANDARD, ROW or
        /// COL display formats, and may add a colour strip. Every value it needs comes from fields
        /// set by Print.
        /// </summary>
        private void doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            #region 预处理
            if (isEnglish)
            {
                LogMan.LogInfo(1, "Using the printer:" + e.PageSettings.PrinterSettings.PrinterName + 
                    "  paper：" + e.PageSettings.PaperSize.PaperName + "  source:" + e.PageSettings.PaperSource.SourceName + 
                    "  DPI：" + e.Graphics.DpiX + "    Print!");
            }
            else
            {
                LogMan.LogInfo(1, "正在使用  打印机：" + e.PageSettings.PrinterSettings.PrinterName + 
                    "  纸张类型：" + e.PageSettings.PaperSize.PaperName + "  纸张来源：" + e.PageSettings.PaperSource.SourceName + 
                    "  分辨率：" + e.Graphics.DpiX + "    打印！");
            }
            
            // Builds the usable area measured from the graphics origin. For a printable area at
            // 20,20 of 810×1060 with hard margins 20 and 20, width becomes 810-20+20 = 810 and
            // height 1060-20+20 = 1060, with X and Y reset to 0.
            RectangleF rect = GetPrintableArea(e.PageSettings);
            rect.Width = rect.Width - e.PageSettings.HardMarginX;
            rect.Height = rect.Height - e.PageSettings.HardMarginY;
            rect.Width = rect.Width + rect.Left;
            rect.Height = rect.Height + rect.Top;
            rect.X = 0;
            rect.Y = 0;

            // A configured per-printer offset moves the area's origin; width and height stay as
            // computed.
            if (dicOffset.ContainsKey(printer.ToUpper().Trim()))
            {
                Point p = dicOffset[printer.ToUpper().Trim()];
                rect.X = p.X;
                rect.Y = p.Y;
            }
            float t = 0;

            // On a wide area a portrait film is kept in place and each image is rotated by
            // PrintBitmap. On a tall area a landscape film swaps width and height so the layout
            // below treats the area as wide.
            bool rotateImages = false;

            if (rect.Width > rect.Height)
            {
                if (orientation == "PORTRAIT")
                {
                    rotateImages = true;
                }
            }
            else
            {
                if (orientation == "LANDSCAPE")
                {
                    t = rect.Width;
                    rect.Width = rect.Height;
                    rect.Height = t;
                }
            }
            #endregion
            int width = 0;
            int height = 0;
            int left = 0;
            int top = 0;
            // Height/width ratio of the usable area; the branches below compare it with the film's
            // ratio to find which side limits the film area.
            float ratioPrint = rect.Height / rect.Width;

            float rationFilm = 0;
            // Example for an 800×1000 area and a 14×17 film: film ratio 17/14 ≈ 1.214 and area
            // ratio 1.25, so width limits: width = 784, left = 8. Stretching gives height 784×1.25
            // = 980 and top (1000-980)×0.5 = 10. Without stretching, height is 951 and top is 24.
            if (IS_STRETCH_PRINT)
            {
                if (rect.Width > rect.Height)
                {
                    rationFilm = filmsizeWidth / filmsizeHeight;
                }
                else
                {
                    rationFilm = filmsizeHeight / filmsizeWidth;
                }

                if (ratioPrint >= rationFilm)
                {
                    width = (int)(rect.Width * actualUsed);
                    height = (int)(width * ratioPrint);
                    left = (int)(rect.Left + (rect.Width) * (1 - actualUsed) / 2);
                    top = (int)(rect.Top + (rect.Height - height) * headerPercent);
                }
                else
                {
                    height = (int)(rect.Height * actualUsed);
                    width = (int)(height / ratioPrint);
                    top = (int)(rect.Top + (rect.Height) * (1 - actualUsed) / 2);
                    left = (int)(rect.Left + (rect.Width - width) * headerPercent);
                }
            }
            else
            {
                if (rect.Width > rect.Height)
                {
                    rationFilm = filmsizeWidth / filmsizeHeight;
                }
                else
                {
                    rationFilm = filmsizeHeight / filmsizeWidth;
                }

                if (ratioPrint >= rationFilm)
                {
                    width = (int)(rect.Width * actualUsed);
                    height = (int)(width * rationFilm);
                    left = (int)(rect.Left + (rect.Width) * (1 - actualUsed) / 2);
                    top = (int)(rect.Top + (rect.Height - height) * headerPercent);
                }
                else
                {
                    height = (int)(rect.Height * actualUsed);
                    width = (int)(height / rationFilm);
                    top = (int)(rect.Top + (rect.Height) * (1 - actualUsed) / 2);
                    left = (int)(rect.Left + (rect.Width - width) * headerPercent);
                }
            }

            Rectangle r;
            r = new Rectangle();


            #region  画白底
            // Black is painted for a black or missing border colour; any other value leaves the
            // paper unpainted.
            if (backcolour == "BLACK" || backcolour == string.Empty)
            {
                if (IsDrawBlackWholePrintable)
                {
                    // Page bounds cover the whole sheet; the printer offset replaces only their
                    // origin.
                    Rectangle printeRectangle = e.PageSettings.Bounds;
                    if (dicOffset.ContainsKey(printer.ToUpper().Trim()))
                    {
                        Point p = dicOffset[printer.ToUpper().Trim()];
                        printeRectangle.X = p.X;
                        printeRectangle.Y = p.Y;
                    }
                    e.Graphics.FillRectangle(Brushes.Black, printeRectangle);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.Black, new Rectangle(left, top, width, height));
                }
                
            }
            #endregion

            #region  画表头与标尾
            // Header images (HOSPITALNAME) go above the film area and footers below it on portrait
            // films. On landscape films, when IS_LANDSCAPE_HEADER is set, both are rotated into
            // the strips left and right of the film area. The flag set here later suppresses the
            // colour strip.
            bool headerOrFooterPrinted = false;
            Rectangle card = new Rectangle();
            string filmType = GetFilmType();
            Image bmp = GetPageImage(modalityKey, filmsize, filmType, "HOSPITALNAME");
            if (bmp != null)
            {
                // This branch runs only when a HOSPITALNAME image exists, so the left strip of a
                // flipped landscape film is filled only then, even though it shows the footer
                // image.
                if (orientation.ToUpper().Trim() == "LANDSCAPE")
                {
                    if (IS_LANDSCAPE_HEADER)
                    {
                        if (isFlipPrint)
                        {
                            // Mirrored, the footer's image takes the left side; a side without an
                            // image stays empty.
                            bmp.Dispose();
                            bmp = GetPageImage(modalityKey, filmsize, filmType, "FOOTER");
                            // Rotate270FlipX turns the image a quarter turn and mirrors it, so
                            // text reads mirrored like the flipped film.
                            if (bmp != null) bmp.RotateFlip(RotateFlipType.Rotate270FlipX);
                        }
                        else
                        {
                            bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        }
                        card.X = (int)rect.Left;
                        card.Y = top;
                        card.Height = height;
                        // The strip spans from the area's left edge to the film area's left edge,
                        // at the film area's height.
                        card.Width = left - (int)rect.Left;
                        headerOrFooterPrinted = true;
                        PrintPageImage(e.Graphics, bmp, card);
                        if (bmp != null) bmp.Dispose();
                        bmp = null;
                    }
                }
                else
                {
                    if (isFlipPrint)
                    {
                        // Portrait films are mirrored left to right to match the flipped image
                        // cells.
                        bmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    card.X = left;
                    card.Y = (int)rect.Top;
                    card.Width = width;
                    // The strip runs from the area's top edge down to the film area's top.
                    card.Height = top - (int)rect.Top;
                    headerOrFooterPrinted = true;
                    PrintPageImage(e.Graphics, bmp, card);
                    bmp.Dispose();
                    bmp = null;
                }
            }
            // Still set when a landscape film leaves out its header.
            if (bmp != null) bmp.Dispose();
            // Footer image is loaded afresh; the header's bitmap was disposed above.
            bmp = GetPageImage(modalityKey, filmsize, filmType, "FOOTER");
            if (bmp != null)
            {
                if (orientation.ToUpper().Trim() == "LANDSCAPE")
                {
                    if (IS_LANDSCAPE_HEADER)
                    {
                        if (isFlipPrint)
                        {
                            bmp.Dispose();
                            // When flipped, the right strip receives the rotated and mirrored
                            // header image instead of the footer.
                            bmp = GetPageImage(modalityKey, filmsize, filmType, "HOSPITALNAME");
                            if (bmp != null) bmp.RotateFlip(RotateFlipType.Rotate270FlipX);
                        }
                        else
                        {
                            bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        }
                        card.X = left + width;
                        card.Y = top;

                        // Right strip: whatever width is left after the film area, at the film
                        // area's height.
                        card.Width = (int)(rect.Width - left - width);
                        card.Height = height;
                        headerOrFooterPrinted = true;
                        PrintPageImage(e.Graphics, bmp, card);
                        if (bmp != null) bmp.Dispose();
                        bmp = null;
                    }
                }
                else
                {
                    if (isFlipPrint)
                    {
                        bmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    card.X = left;
                    card.Y = top + height;
                    card.Width = width;
                    // Bottom strip: from the film area's lower edge to the bottom of the usable
                    // area.
                    card.Height = (int)(rect.Height - card.Top);
                    headerOrFooterPrinted = true;
                    PrintPageImage(e.Graphics, bmp, card);
                    bmp.Dispose();
                    bmp = null;
                }
            }
            if (bmp != null) bmp.Dispose();
            // Frees the layout bitmaps disposed above before the image cells are rendered.
            GC.Collect();
            #endregion
            #region  打印实际图像队列

            DicomObjects.DicomDataSet ds = null;

            // Placeholders; each cell below replaces them with a fresh collection holding that
            // box's first image.
            DicomObjects.DicomImage image = new DicomObjects.DicomImageClass();
            DicomObjects.DicomImages images = new DicomObjects.DicomImagesClass();

            ds = actionitem;

            int row = 0;
            int column = 0;

            int i = 0;
            int j = 0;
            int count = 0;
            int n = 0;
            Bitmap pic = null;
            bool IS_STANDARD_FORMAT = true;
            // Image boxes of the film; a missing list counts as zero boxes, so no grid is drawn.
            DicomObjects.DicomDataSets imageBoxes = ds.Attributes[0x2010, 0x510].Value as DicomObjects.DicomDataSets;
            int boxCount = imageBoxes == null ? 0 : imageBoxes.Count;
            // Image display format, upper-cased, e.g. "STANDARD\2,3"; empty text is treated as a
            // single-cell STANDARD layout.
            string format = ds.Attributes[0x2010, 0x10].Value.ToString().Trim().ToUpper();
            if (format == string.Empty)
            {
                format = "STANDARD\\1,1";
            }
            if (format.IndexOf("STANDARD") == 0)
            {
                IS_STANDARD_FORMAT = true;
                // Parses "STANDARD\2,3" into 2 columns and 3 rows.
                TryParseStandardFormat(format, out row, out column);
            }
            else
            {
                IS_STANDARD_FORMAT = false;
            }
            int ii = 0;
            if (IS_STANDARD_FORMAT)
            {
                bool changeOrder = false;
                // A portrait film on a wide area has its rows and columns swapped, since each
                // image is also turned; changeOrder then changes the box numbering below.
                if (orientation == "PORTRAIT" && rect.Width > rect.Height)
                {
                    ii = row;
                    row = column;
                    column = ii;
                    changeOrder = true;
                }
                // Integer cell sizes: a 784×980 film area with 2 columns and 3 rows gives cells of
                // 392×326.
                int w = width / column;
                int h = height / row;
                ii = 0;
                // The grid is drawn only when the film holds at least rows×columns boxes; the
                // product is taken as long so very large counts cannot overflow.
                for (i = 1; i <= row && (long)row * column <= boxCount; i++)
                {
                    for (j = 1; j <= column; j++)
                    {
                        if (ds.Attributes[0x2010, 0x510].Value != null)
                        {
                            DicomObjects.DicomDataSets imagesInFilmSession = (DicomObjects.DicomDataSets)ds.Attributes[0x2010, 0x510].Value;
                            DicomObjects.DicomDataSet imageBoxInFilmSession = null;
                            // Box numbering per cell. Plain: row-major, (i-1)×column+j. Flipped:
                            // each row reversed, so with 3 columns cell (1,1) shows box 3. With
                            // swapped rows and columns the boxes run down each column: for row =
                            // 2, unflipped cell (1,1) shows box 2 and (2,1) box 1; flipped they
                            // show 1 and 2.
                            if (isFlipPrint)
                            {
                                if (changeOrder)
                                {
                                    ii = (j - 1) * row + i;
                                }
                                else
                                {
                                    ii = (i - 1) * column + column - j + 1;
                                }
                                imageBoxInFilmSession = (DicomObjects.DicomDataSet)imagesInFilmSession[ii];
                            }
                            else
                            {
                                if (changeOrder)
                                {
                                    ii = j * row - i + 1;
                                }
                                else
                                {
                                    ii = (i - 1) * column + j;
                                }
                                imageBoxInFilmSession = (DicomObjects.DicomDataSet)imagesInFilmSession[ii];
                            }

                            // The grayscale image sequence is tried first, then the colour one
                            // (2020,0111); a box with neither is left as background.
                            DicomObjects.DicomAttribute a = imageBoxInFilmSession.Attributes[0x2020, 0x110];
                            if (!a.Exists)
                            {
                                a = imageBoxInFilmSession.Attributes[0x2020, 0x111];
                            }
                            if (a.Exists)
                            {
                                // A box present but holding no image is logged and its cell is
                                // left unpainted.
                                if (a.Value == DBNull.Value)
                                {
                                    if (isEnglish)
                                    {
                                        LogMan.LogInfo(1, "Print session does not contain the image data may not be printed or the black film!");
                                    }
                                    else
                                    {
                                        LogMan.LogInfo(1, "打印任务中不包含图像数据,可能不打印或出黑片!");
                                    }
                                }
                                else
                                {
                                    // Only the first image of a box's sequence is printed.
                                    DicomObjects.DicomDataSets imagesInImageBox = (DicomObjects.DicomDataSets)a.Value;
                                    images = new DicomObjects.DicomImagesClass();
                                    images.Add(imagesInImageBox[1]);
                                    image = images[1];

                                    // Mirrors the image itself to match the mirrored cell order.
                                    if (isFlipPrint)
                                    {
                                        image.FlipState = DicomObjects.DicomImageFlipState.Horizontal;
                                    }

                                    // Cell position: column j moves right by w, row i moves down
                                    // by h, from the film area's top-left corner.
                                    r = new Rectangle();
                                    r.X = left + (j - 1) * w;
                                    r.Y = top + (i - 1) * h;
                                    r.Width = w;
                                    r.Height = h;

                                    // Conversion runs on the parent form's thread through
                                    // Control.Invoke, which waits for it, so pic is set before the
                                    // lines after this call read it.
                                    ThreadSafeInvoke(parent, new MethodInvoker(delegate
                                    {
                                        IntPtr ptr = new IntPtr();

                                        // Grayscale films use the caller's LUT and other films the
                                        // colour LUT; the LUT is applied only when its name is in
                                        // dicLut, otherwise the image renders as is.
                                        if (lutName == null)
                                        {
                                            ptr = new IntPtr(image.Picture().Handle);
                                        }
                                        else
                                        {
                                            try
                                            {
                                                string lut = string.Empty;

                                                if (filmType.Trim() == "MONO")
                                                {
                                                    lut = lutName;
                                                }
                                                else
                                                {
                                                    lut = clutName;
                                                }

                                                if (dicLut.ContainsKey(lut))
                                                {
                                                    ptr = new IntPtr(image.PictureWithLUT(dicLut[lut]).Handle);
                                                }
                                                else
                                                {
                                                    ptr = new IntPtr(image.Picture().Handle);
                                                }
                                            }
                                            catch (System.Runtime.InteropServices.COMException failure)
                                            {
                                                if (isEnglish)
                                                {
                                                    LogMan.LogInfo(1, "ptr = new IntPtr(image.Picture().Handle);  The following error is caused by insufficient memory!");
                                                }
                                                else
                                                {
                                                    LogMan.LogInfo(1, "ptr = new IntPtr(image.Picture().Handle);  下面的错误是内存不足造成的！");
                                                }
                                                LogMan.LogException(1, failure);
                                                ptr = new IntPtr(0);
                                            }
                                        }

                                        // A zero handle means no picture; pic stays null and the
                                        // cell is painted black.
                                        if (ptr.ToInt32() == 0)
                                        {
                                            pic = null;
                                            return;
                                        }
                                        try
                                        {
                                            // Out-of-memory while wrapping the handle is logged
                                            // and also ends in a black cell.
                                            pic = Bitmap.FromHbitmap(ptr);
                                        }
                                        catch (OutOfMemoryException failure)
                                        {
                                            if (isEnglish)
                                            {
                                                LogMan.LogInfo(1, "pic = System.Drawing.Bitmap.FromHbitmap(ptr);  The following error is caused by insufficient memory!");
                                            }
                                            else
                                            {
                                                LogMan.LogInfo(1, "pic = System.Drawing.Bitmap.FromHbitmap(ptr);  下面的错误是内存不足造成的！");
                                            }
                                            LogMan.LogException(1, failure);
                                            pic = null;
                                        }
                                    }));

                                    // Cells whose image could not be produced are filled black so
                                    // the film shows where they belong.
                                    if (pic == null)
                                    {
                                        e.Graphics.FillRectangle(Brushes.Black, r);
                                    }
                                    else
                                    {
                                        // The saved file number follows row-major cell order, not
                                        // the box number used.
                                        SaveBitmap(pic, (i - 1) * column + j);

                                        // PrintBitmap rotates if needed, fits, paints and disposes
                                        // the bitmap it is given.
                                        PrintBitmap(e.Graphics, pic, r, rotateImages);
                                        pic.Dispose();
                                        pic = null;
                                        GC.Collect();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else//"ROW\\1,2,3,4"和"COL\\1,2,3,4"判断
            {
                // "ROW\1,2" lists images per row and "COL\1,2" images per column; the flag is
                // reused to mean row layout. Any other format returns here, leaving the background
                // and header already drawn.
                if (format.IndexOf("ROW\\") == 0)
                {
                    format = format.Replace("ROW\\", "");
                    IS_STANDARD_FORMAT = true;
                }
                else if (format.IndexOf("COL\\") == 0)
                {
                    format = format.Replace("COL\\", "");
                    IS_STANDARD_FORMAT = false;
                }
                else
                {
                    return;
                }
                List<int> rows = new List<int>();
                // Numbers that do not parse are dropped, so "ROW\1,x,2" gives two rows.
                string[] parts = format.Split(',');
                foreach (string s in parts)
                {
                    int size = 1;
                    if (int.TryParse(s, out size))
                    {
                        rows.Add(size);
                    }
                }
                // Positive counts are summed as long; if the film has fewer boxes than they need,
                // no images are drawn.
                long boxesNeeded = 0;
                foreach (int cells in rows)
                {
                    if (cells > 0)
                    {
                        boxesNeeded += cells;
                    }
                }
                if (boxesNeeded > boxCount)
                {
                    return;
                }
                int k = 1;
                // Rotated images turn the layout, so row layout becomes column layout and the
                // other way round.
                if (rotateImages)
                {
                    IS_STANDARD_FORMAT = !IS_STANDARD_FORMAT;
                }
                if (IS_STANDARD_FORMAT)
                {
                    // Row layout: each row has equal height and its own cell width. For "ROW\1,2"
                    // on 784×980 the rows are 490 high and the second row's cells 392 wide.
                    int ww = width;
                    int h = height / rows.Count;
                    for (i = 1; i <= rows.Count; i++)
                    {
                        for (j = 1; j <= rows[i - 1]; j++)
                        {
                            DicomObjects.DicomDataSets imagesInFilmSession = ((DicomObjects.DicomDataSets)ds.Attributes[0x2010, 0x510].Value);
                            DicomObjects.DicomDataSet imageBoxInFilmSession = null;
                            // Flipped rows run backwards: with rows 1 and 2, cell (2,1) shows box
                            // 1+2-1+1 = 3 and cell (2,2) box 2. Numbers outside 1 to boxCount are
                            // skipped.
                            if (isFlipPrint)
                            {
                                k = 0;
                                for (int y = 0; y < i - 1; y++)
                                {
                                    k += rows[y];
                                }
                                k = k + rows[i - 1] - j + 1;
                                if (k < 1 || k > boxCount)
                                {
                                    continue;
                                }
                                imageBoxInFilmSession = (DicomObjects.DicomDataSet)imagesInFilmSession[k];
                            }
                            else
                            {
                                // Unflipped boxes are taken in reading order, k counting up from
                                // 1.
                                imageBoxInFilmSession = (DicomObjects.DicomDataSet)imagesInFilmSession[k];
                                k++;
                            }

                            DicomObjects.DicomAttribute a = imageBoxInFilmSession.Attributes[0x2020, 0x110];
                            if (!a.Exists)
                            {
                                a = imageBoxInFilmSession.Attributes[0x2020, 0x111];
                            }
                            if (a.Exists)
                            {
                                if (a.Value == DBNull.Value)
                                {
                                    if (isEnglish)
                                    {
                                        LogMan.LogInfo(1, "Print session does not contain the image data may not be printed or the black film!");
                                    }
                                    else
                                    {
                                        LogMan.LogInfo(1, "打印任务中不包含图像数据,可能不打印或出黑片!");
                                    }
                                }
                                else
                                {
                                    DicomObjects.DicomDataSets imagesInImageBox = (DicomObjects.DicomDataSets)a.Value;
                                    images = new DicomObjects.DicomImagesClass();
                                    images.Add(imagesInImageBox[1]);
                                    image = images[1];

                                    if (isFlipPrint)
                                    {
                                        image.FlipState = DicomObjects.DicomImageFlipState.Horizontal;
                                    }

                                    int w = ww / rows[i - 1];
                                    r = new Rectangle();
                                    r.X = left + (j - 1) * w;
                                    r.Y = top + (i - 1) * h;
                                    r.Width = w;
                                    r.Height = h;

                                    // Row and column layouts render without a LUT and do not catch
                                    // conversion errors.
                                    ThreadSafeInvoke(parent, new MethodInvoker(delegate
                                    {
                                        IntPtr ptr = new IntPtr(image.Picture().Handle);
                                        if (ptr.ToInt32() == 0)
                                        {
                                            pic = null;
                                            return;
                                        }
                                        pic = Bitmap.FromHbitmap(ptr);
                                        return;
                                    }));

                                    if (pic == null)
                                    {
                                        e.Graphics.FillRectangle(Brushes.Black, r);
                                    }
                                    else
                                    {
                                        // k has already advanced past this box when unflipped, so
                                        // the file number runs one ahead of it.
                                        SaveBitmap(pic, k);
                                        PrintBitmap(e.Graphics, pic, r, rotateImages);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Column layout: each column has equal width and its own cell height.
                    int w = width / rows.Count;
                    int hh = height;
                    count = 0;
                    // Flipping reverses the column order; count is the total box count plus one,
                    // used to map each cell back to its box.
                    if (isFlipPrint)
                    {
                        List<int> temp = new List<int>();
                        for (int y = rows.Count - 1; y >= 0; y--)
                        {
                            temp.Add(rows[y]);
                            count += rows[y];
                        }
                        rows = temp;
                        count += 1;
                    }
                    for (i = 1; i <= rows.Count; i++)
                    {
                        for (j = 1; j <= rows[i - 1]; j++)
                        {
                            DicomObjects.DicomDataSets imagesInFilmSession = ((DicomObjects.DicomDataSets)ds.Attributes[0x2010, 0x510].Value);
                            DicomObjects.DicomDataSet imageBoxInFilmSession = null;
                            if (isFlipPrint)
                            {
                                n = 0;
                                k = 0;
                                for (int y = 0; y < i - 1; y++)
                                {
                                    n += rows[y];
                                }
                                // With columns 1 and 2, flipped order is 2,1 and count is 4. The
                                // first drawn column takes boxes 4-2 = 2 and 4-1 = 3 top to
                                // bottom; the second takes box 4-3 = 1, so columns are mirrored
                                // while each column keeps top-down order.
                                k = n + rows[i - 1] - j + 1;
                                k = count - k;
                                if (k < 1 || k > boxCount)
                                {
                                    continue;
                                }
                                imageBoxInFilmSession = (DicomObjects.DicomDataSet)imagesInFilmSession[k];
                            }
                            else
                            {
                                imageBoxInFilmSession = (DicomObjects.DicomDataSet)imagesInFilmSession[k];
                                k++;
                            }

                            DicomObjects.DicomAttribute a = imageBoxInFilmSession.Attributes[0x2020, 0x110];
                            if (!a.Exists)
                            {
                                a = imageBoxInFilmSession.Attributes[0x2020, 0x111];
                            }
                            if (a.Exists)
                            {
                                if (a.Value == DBNull.Value)
                                {
                                    if (isEnglish)
                                    {
                                        LogMan.LogInfo(1, "Print session does not contain the image data may not be printed or the black film!");
                                    }
                                    else
                                    {
                                        LogMan.LogInfo(1, "打印任务中不包含图像数据,可能不打印或出黑片!");
                                    }
                                }
                                else
                                {
                                    DicomObjects.DicomDataSets imagesInImageBox = (DicomObjects.DicomDataSets)a.Value;
                                    images = new DicomObjects.DicomImagesClass();
                                    images.Add(imagesInImageBox[1]);
                                    image = images[1];

                                    if (isFlipPrint)
                                    {
                                        image.FlipState = DicomObjects.DicomImageFlipState.Horizontal;
                                    }

                                    int h = hh / rows[i - 1];
                                    r = new Rectangle();
                                    // Column i sets X and cell j sets Y, the transpose of the row
                                    // layout.
                                    r.X = left + (i - 1) * w;
                                    r.Y = top + (j - 1) * h;
                                    r.Width = w;
                                    r.Height = h;

                                    ThreadSafeInvoke(parent, new MethodInvoker(delegate
                                    {
                                        IntPtr ptr = new IntPtr(image.Picture().Handle);
                                        if (ptr.ToInt32() == 0)
                                        {
                                            pic = null;
                                            return;
                                        }
                                        pic = Bitmap.FromHbitmap(ptr);
                                        return;
                                    }));

                                    if (pic == null)
                                    {
                                        e.Graphics.FillRectangle(Brushes.Black, r);
                                    }
                                    else
                                    {
                                        SaveBitmap(pic, k);
                                        PrintBitmap(e.Graphics, pic, r, rotateImages);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region  打印彩色块
            // The red, green and blue strip, each 20 wide and 1 high under the film area's left
            // edge, is drawn only on mono films that got no header or footer and only when
            // enabled.
            if (!headerOrFooterPrinted)
            {
                if (isPrintColorBlock)
                {
                    if (filmType == "MONO")
                    {
                        Rectangle tempRect = new Rectangle(left, top, width, height);
                        e.Graphics.FillRectangle(Brushes.Red, new Rectangle(tempRect.X, tempRect.Y + tempRect.Height, 20, 1));
                        e.Graphics.FillRectangle(Brushes.Green, new Rectangle(tempRect.X + 20, tempRect.Y + tempRect.Height, 20, 1));
                        e.Graphics.FillRectangle(Brushes.Blue, new Rectangle(tempRect.X + 40, tempRect.Y + tempRect.Height, 20, 1));
                    }
                }
            }
            // Frees the converted bitmaps of this page before the next job.
            GC.Collect();
            #endregion

        }
        #endregion

        /// <summary>
        /// Runs the delegate on the control's thread when called from another thread, waiting until
        /// it finishes; on the control's own thread it runs directly.
        /// </summary>
        private void ThreadSafeInvoke(Control control, MethodInvoker invoker)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(invoker);
            }
            else
            {
                invoker();
            }
        }

        #region 打印图片
        /// <summary>
        /// Draws one image into its cell: rotates it when asked, shrinks the cell by
        /// imageCellPercent, fits the image keeping its proportions unless both stretch flags are
        /// set, paints the whole cell black and draws. The image passed in is disposed after a
        /// successful draw, so callers must not use it afterwards.
        /// </summary>
        private void PrintBitmap(Graphics g, Image bmp, Rectangle rec, bool rotate)
        {
            if (rotate)
            {
                if (isEnglish)
                {
                    LogMan.LogInfo(1, "Rotate image Print!");
                }
                else
                {
                    LogMan.LogInfo(1, "旋转图像打印！");
                }
                bmp = Rotate90(bmp);
            }

            // Insets the cell evenly: with 0.9 on a 400×300 cell, X moves by 20, Y by 15, giving
            // 360×270.
            rec.X += (int)((1 - imageCellPercent) * rec.Width / 2);
            rec.Y += (int)((1 - imageCellPercent) * rec.Height / 2);
            rec.Width = (int)(rec.Width * imageCellPercent);
            rec.Height = (int)(rec.Height * imageCellPercent);

            Rectangle r;
            r = new Rectangle(rec.X, rec.Y, rec.Width, rec.Height);
            // Same centring as PrintPageImage: a tall image in a wide cell keeps the full height
            // and trims width, e.g. a 100-wide, 300-high cell and a square image keep width 100,
            // height 100, Y moved by 100.
            if (!IS_STRETCH_PRINT || !IS_STRETCH_IMAGE)
            {
                float cellRatio = (float)rec.Height / rec.Width;
                float imageRatio = (float)bmp.Height / bmp.Width;

                int spare = 0;
                if (cellRatio >= imageRatio)
                {
                    spare = (int)(rec.Height - rec.Width * imageRatio);
                    r.Y += spare / 2;
                    r.Height -= spare;
                }
                else
                {
                    spare = (int)(rec.Width - rec.Height / imageRatio);
                    r.X += spare / 2;
                    r.Width -= spare;
                }
            }

            // Black under the whole cell so the bars left by fitting are black rather than paper.
            Brush br = new SolidBrush(Color.Black);
            g.FillRectangle(br, rec);
            br.Dispose();

            try
            {
                g.DrawImage(bmp, r);
                bmp.Dispose();
                bmp = null;
            }
            catch (OutOfMemoryException failure)
            {
                if (isEnglish)
                {
                    LogMan.LogInfo(1, "g.DrawImage(bmp, r);  The following error is caused by insufficient memory!");
                }
                else
                {
                    LogMan.LogInfo(1, "g.DrawImage(bmp, r);  下面的错误是内存不足造成的！");
                }
                LogMan.LogException(1, failure);
            }
        }
        #endregion

        /// <summary>
        /// 旋转图像90度
        /// </summary>
        public static Image Rotate90(Image img)
        {
            // Turns the image in place 270° clockwise, that is a quarter turn counter-clockwise,
            // and returns the same instance; any failure returns null.
            try
            {
                img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                return img;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 尝试解析标准格式
        /// </summary>
        private void TryParseStandardFormat(string format, out int row, out int column)
        {
            // "STANDARD\3,4" becomes 3 columns and 4 rows: the number before the comma is columns,
            // after it rows. A part that does not parse gives 0, and any value of 0 or below
            // becomes 1.
            format = format.ToUpper().Replace("STANDARD\\", "");
            row = 1;
            column = 1;
            int p = format.IndexOf(",");
            int.TryParse(format.Substring(0, p), out column);
            int.TryParse(format.Substring(p + 1, format.Length - p - 1), out row);

            if (row <= 0)
            {
                row = 1;
            }
            if (column <= 0)
            {
                column = 1;
            }
        }

        /// <summary>
        /// 解析胶片尺寸
        /// </summary>
        private void GetFilmSize(string filmsize, out float w, out float h)
        {
            // Defaults to 14×17. A3 and A4 become their millimetre sizes, "_" stands for a decimal
            // point and "*" for X: "8_5INX11IN" gives 8.5 and 11, "24CMX30CM" gives 24 and 30.
            // Text without an X after its first character keeps the default; a part that does not
            // parse sets that side to 0.
            w = 14;
            h = 17;

            switch (filmsize.ToUpper())
            {
                case "A3":
                    filmsize = "297X420";
                    break;

                case "A4":
                    filmsize = "210X297";
                    break;
            }

            filmsize = filmsize.Replace("_", ".");
            filmsize = filmsize.Replace("*", "X");
            int p = filmsize.IndexOf("X");
            if (p > 0)
            {
                string sw = filmsize.Substring(0, p);
                string sh = filmsize.Substring(p + 1, filmsize.Length - p - 1);
                if (sw.IndexOf("IN") > 0)
                {
                    sw = sw.Replace("IN", "");
                }
                else if (sw.IndexOf("CM") > 0)
                {
                    sw = sw.Replace("CM", "");
                }
                if (sh.IndexOf("IN") > 0)
                {
                    sh = sh.Replace("IN", "");
                }
                else if (sh.IndexOf("CM") > 0)
                {
                    sh = sh.Replace("CM", "");
                }
                float.TryParse(sw, out w);
                float.TryParse(sh, out h);
            }
        }

        #region 释放资源
        /// <summary>
        /// 释放资源方法
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// A printer group name, upper-cased and trimmed, maps to member printer names; Print picks
        /// one member per job.
        /// </summary>
        Dictionary<string, List<string>> dicGroupPrinter = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> DicGroupPrinter
        {
            get { return dicGroupPrinter; }
            set { dicGroupPrinter = value; }
        }

        /// <summary>
        /// 指定打印机名称，获取打印队列
        /// </summary>
        private PrintQueue GetPrintQueue(string PrinterName)
        {
            // Looks up a queue by name, ignoring case and outer spaces, among local and connected
            // queues of a freshly refreshed local print server; returns null when none matches.
            LocalPrintServer localPrintServer = new LocalPrintServer();
            localPrintServer.Refresh();

            EnumeratedPrintQueueTypes[] enumerationFlags = { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections };
            foreach (PrintQueue queue in localPrintServer.GetPrintQueues(enumerationFlags))
            {
                if (queue.Name.ToUpper().Trim() == PrinterName.ToUpper().Trim())
                {
                    return queue;
                }
            }
            return null;
        }

        /// <summary>
        /// 指定打印机名称，获取打印任务数
        /// </summary>
        private int GetPrinterJobsCount(string PrinterName)
        {
            // Queued job count for a printer; an unknown name counts as 0 jobs.
            PrintQueue printQueue = GetPrintQueue(PrinterName);
            if (printQueue == null)
                return 0;
            else
                return printQueue.NumberOfJobs;
        }

        /// <summary>
        /// 获取可用且任务数最少的打印机
        /// </summary>
        private string GetPrinterByJobsCountMinium(List<string> printers)
        {
            // Chooses a member printer for a group. Job counts are gathered first; a name
            // appearing twice in the list makes Dictionary.Add throw ArgumentException. Offline
            // printers and those whose status text is not empty are skipped, and the one with the
            // fewest jobs among the rest wins, earlier entries winning ties.
            string printer = string.Empty;
            Dictionary<string, int> jobCounts = new Dictionary<string, int>();
            foreach (string p in printers)
            {
                int count = GetPrinterJobsCount(p);
                jobCounts.Add(p, count);
                if (isEnglish)
                {
                    LogMan.LogInfo(1, "【Printer Array】 Printer " + p + " Jobs：" + count);
                }
                else
                {
                    LogMan.LogInfo(1, "【打印机阵列】 打印机 " + p + " 任务：" + count);
                }
            }
            // Start value above any realistic job count, so the first eligible printer always sets
            // it.
            int minCount = 9999999;

            string status = string.Empty;
            foreach (var item in jobCounts)
            {
                if (IsPrinterOffline(item.Key))//脱机
                {
                    if (isEnglish)
                    {
                        LogMan.LogInfo(1, "【Printer Array】 Printer " + item.Key + " Status:Offline");
                    }
                    else
                    {
                        LogMan.LogInfo(1, "【打印机阵列】 打印机 " + item.Key + " 状态：脱机 ->不执行打印任务");
                    }
                }
                else
                {
                    // Any non-empty status, including busy or printing, removes the printer from
                    // the first pass.
                    status = GetPrinterStatus(GetPrintQueue(item.Key));
                    if (status.Trim() != string.Empty)
                    {
                        if (isEnglish)
                        {
                            LogMan.LogInfo(1, "【Printer Array】 Printer " + item.Key + " Status:" + status);
                        }
                        else
                        {
                            LogMan.LogInfo(1, "【打印机阵列】 打印机 " + item.Key + " 状态：" + status + " ->不执行打印任务");
                        }
                    }
                    else
                    {
                        if (item.Value < minCount)
                        {
                            printer = item.Key;
                            minCount = item.Value;
                        }
                    }
                }
            }
            // When every printer is busy or not ready, the one with the fewest jobs still takes the
            // job, rather than the system's default printer.
            if (printer == string.Empty)
            {
                // minCount is still at its start value here, so the member with the fewest queued
                // jobs is taken regardless of state.
                foreach (var item in jobCounts)
                {
                    if (item.Value < minCount)
                    {
                        printer = item.Key;
                        minCount = item.Value;
                    }
                }
            }
            if (isEnglish)
            {
                LogMan.LogInfo(1, "【Printer Array】 Printer " + printer + "  Start printing!");
            }
            else
            {
                LogMan.LogInfo(1, "【Printer Array】 打印机 " + printer + " 执行打印任务！");
            }
            // An empty list gives an empty name, which matches no installed printer, so Print
            // keeps the default printer.
            return printer;
        }

        /// <summary>
        /// 获取打印队列状态
        /// </summary>
        private string GetPrinterStatus(PrintQueue printQueue)
        {
            // Returns the text of the first true condition, in the order listed, or an empty
            // string when none applies; a null queue yields an error text.
            if (printQueue == null)
                return "打印机错误";
            string msg = string.Empty;

            if (printQueue.IsBusy)
            {
                msg = "打印机正忙";
            }
            else if (printQueue.IsDoorOpened)
            {
                msg = "打印机门被打开";
            }
            else if (printQueue.IsInError)
            {
                msg = "打印机出错";
            }
            else if (printQueue.IsInitializing)
            {
                msg = "打印机正在初始化";
            }
            else if (printQueue.IsIOActive)
            {
                msg = "打印机正在与打印服务器交换数据";
            }
            else if (printQueue.IsManualFeedRequired)
            {
                msg = "打印机出错";
            }
            else if (printQueue.IsNotAvailable)
            {
                msg = "打印机状态信息不可用";
            }
            else if (printQueue.IsTonerLow)
            {
                msg = "打印机墨粉用完";
            }
            else if (printQueue.IsOffline)
            {
                msg = "打印机脱机";
            }
            else if (printQueue.IsOutOfMemory)
            {
                msg = "打印机无可用内存";
            }
            else if (printQueue.IsOutputBinFull)
            {
                msg = "打印机输出纸盒已满";
            }
            else if (printQueue.IsPaperJammed)
            {
                msg = "打印机卡纸";
            }
            else if (printQueue.IsOutOfPaper)
            {
                msg = "打印机中没有或已用完当前打印作业所需的纸张类型";
            }
            else if (printQueue.QueueStatus == PrintQueueStatus.PaperProblem)
            {
                msg = "打印机中的纸张导致未指定的错误情况";
            }
            else if (printQueue.IsPaused)
            {
                msg = "打印队列已暂停";
            }
            else if (printQueue.IsPendingDeletion)
            {
                msg = "打印队列正在删除打印作业";
            }
            else if (printQueue.IsPrinting)
            {
                msg = "设备正在打印";
            }
            else if (printQueue.IsProcessing)
            {
                msg = "设备正在执行某种工作，如果此设备是集打印机、传真机和扫描仪于一体的多功能设备，则不需要打印." ;
            }
            else if (printQueue.IsServerUnknown)
            {
                msg = "打印机处于错误状态";
            }
            return msg;
        }

        //判断打印机脱机状态
        private bool IsPrinterOffline(string PrinterDevice)
        {

            // Offline state of the named printer's queue, as reported by System.Printing.
            return GetPrintQueue(PrinterDevice).IsOffline;
        }

        //取得打印作业状态
        private string GetJobStatus(PrintQueue printQueue)
        {
            // Looks only at the first job in the queue: a job with no status waiting over 10
            // seconds, or one printing for over 120 seconds since submission, yields a message;
            // otherwise the result is empty.
            string msg = string.Empty;
            int allowTimeSecond = 120;
            int jobid = 0;//要监控的JobID

            foreach (PrintSystemJobInfo ji in printQueue.GetPrintJobInfoCollection())
            {
                if (jobid == 0)
                {
                    if (ji.JobStatus == PrintJobStatus.None)
                    {
                        TimeSpan ts = DateTime.Now.Subtract(ji.TimeJobSubmitted.ToLocalTime());
                        if (ts.TotalSeconds > 10)
                            msg = "打印任务提交超过 10 秒未执行";
                    }
                    else if (CheckFlagsEnumEquals(ji.JobStatus, PrintJobStatus.Printing))
                    {
                        int seconds = (int)DateTime.Now.Subtract(ji.TimeJobSubmitted.ToLocalTime()).TotalSeconds;
                        if (seconds > allowTimeSecond)
                        {
                            msg = "打印任务超过 " + allowTimeSecond.ToString() + " 秒未打印完成";
                        }
                    }
                    break;
                }
            }
            return msg;
        }

        //打印作业状态分析
        private string GetPrintJobStatus(PrintSystemJobInfo ji)
        {
            // Exact-status checks run in order with later matches overwriting earlier ones; the
            // final bitwise test makes any status with the Error bit report as an error.
            string msg = string.Empty;

            if (ji.JobStatus == PrintJobStatus.Blocked)
            {
                msg = "[Blocked]打印作业被阻止";
            }
            if (ji.JobStatus == PrintJobStatus.Error)
            {
                msg = "[Error]打印作业处于错误状态";
            }
            if (ji.JobStatus == PrintJobStatus.Offline)
            {
                msg = "[Offline]打印机处于脱机状态";
            }
            if (ji.JobStatus == PrintJobStatus.PaperOut)
            {
                msg = "[PaperOut]无法提供所需纸张";
            }
            if (ji.JobStatus == PrintJobStatus.UserIntervention)
            {
                msg = "[UserIntervention]需要人为修复错误";
            }

            if (CheckFlagsEnumEquals(ji.JobStatus, PrintJobStatus.Error))
            {
                msg = "[Error]打印作业处于错误状态";
            }
            
            return msg;
        }

        /// <summary>
        /// True when every bit of expectedValue is set in checkingValue: Printing|Error checked
        /// against Error gives true. An expected value of 0 is always true.
        /// </summary>
        public static bool CheckFlagsEnumEquals(Enum checkingValue, Enum expectedValue)
        {
            int checking = Convert.ToInt32(checkingValue);
            int expected = Convert.ToInt32(expectedValue);

            return (checking & expected) == expected;
        }

        /// <summary>
        /// 影像偏移数据
        /// </summary>
        Dictionary<string, Point> dicOffset = new Dictionary<string, Point>();
        /// <summary>
        /// Printer name, upper-cased and trimmed, maps to the origin doc_PrintPage uses for both
        /// the usable area and the black page fill.
        /// </summary>
        public Dictionary<string, Point> DicOffset
        {
            get { return dicOffset; }
            set { dicOffset = value; }
        }
    }
}
