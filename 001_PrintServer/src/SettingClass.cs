/*
 * Loads the print server's settings into static fields and dictionaries that other code reads
 * while printing, and keeps the remaining film count in an encrypted key file beside the
 * executable. Init runs the table loaders one after another, and each loader rebuilds only its own
 * table. The printer offsets, paper trays, groups, lookup tables, per-device print settings and
 * devices come from the BLL list calls, and the rendering options come from DcmPrintServer.ini.
 * The count methods only trust the key file while IsIniFileOk holds, so anything that writes it
 * must reset its creation and last-write times to the stored tick value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.IO;
using System.Management;
using System.Windows.Forms;
using PrintServer;
using PrintServer.BLL;
using PrintServer.Model;
using Dicom;
using PrintServer.Utility;
namespace PrintServer
{
	public static class SettingClass
	{
		public static void Init()
		{
			LoadOffset();
			LoadModality();
			InitPaperSource();
			LoadGroupPrinter();
			LoadLut();
			LoadDictionaryPrintSetting();
			LoadModality();
			LoadIniSetting();
		}
		/// <summary>
		/// Folder for saved print data; LoadIniSetting replaces this default with the ini value,
		/// which falls back to the same path.
		/// </summary>
		public static string DataSavePath
		{
			set
			{
				_dataSavePath = value;
			}
			get
			{
				return _dataSavePath;
			}
		}

		static string _dataSavePath = @"d:\PrintData";

		public static bool isSaveBmp = false;
		
		public static bool isFlipPrint = false;

		/// <summary>
		/// The field defaults below apply only until LoadIniSetting runs, and it uses its own
		/// fallbacks, for example 0.5 for headerPercent instead of 0.8.
		/// </summary>
		public static double headerPercent = 0.8f;

		public static bool isDrawBlackWholePrintable = true;

		public static double actualUsed = 0.98f;

		public static bool IS_LANDSCAPE_HEADER = true;

		public static bool IS_STRETCH_PRINT = true;

		public static bool IS_STRETCH_IMAGE = false;
		
		public static bool isPrintColorBlock = false;
		
		public static double imageCellPercent = 1.0f;

		public static bool IsSave = true;
		/// <summary>
		/// 打印机偏移 
		/// </summary>
		public static Dictionary<string, Point> DicOffset = new Dictionary<string, Point>();
		/// <summary>
		/// 打印机纸张来源设定
		/// </summary>
		public static Dictionary<string, Dictionary<string, string>> DicPaperSource = new Dictionary<string, Dictionary<string, string>>();
		/// <summary>
		/// 组打印机设定
		/// </summary>
		public static Dictionary<string, List<string>> dicGroupPrinter = new Dictionary<string, List<string>>();

		public static Dictionary<string, int[]> dicLut = new Dictionary<string, int[]>();

		public static List<Modality> hosts = new List<Modality>();

		public static Dictionary<string, Dictionary<string,
			PrintServer.Model.PrintSetting>>
			dictionaryPrintSetting 
			= new Dictionary<string, Dictionary<string, PrintServer.Model.PrintSetting>>();

		public static Dictionary<string, int> dictionaryModality = new Dictionary<string, int>();

		public static Dictionary<string, string> hostsLut = new Dictionary<string, string>();

		/// <summary>
		/// Keys are the printer name trimmed and upper-cased, so " hp1 " and "HP1" share an entry;
		/// when two records map to one key the first one read is kept.
		/// </summary>
		public static void LoadOffset()
		{
			// 加载偏移
			DicOffset.Clear();
			List<PrintServer.Model.Offset> listOffset = OffsetBLL.GetListArray(string.Empty);
			Point p;
			foreach (Offset offset in listOffset)
			{
				if (!DicOffset.ContainsKey(offset.Printer.Trim().ToUpper()))
				{
					p = new Point(offset.X, offset.Y);
					DicOffset.Add(offset.Printer.Trim().ToUpper(), p);
				}
			}
		}


		/// <summary>
		/// 初始化纸张来源
		/// </summary>
		public static void InitPaperSource()
		{
			// When the edition check fails, DicPaperSource stays as it was and every tray lookup
			// misses.
			if(!Verify.IsHightEdition)
			{
				return;
			}
			
			List<PaperSourceEntity> listPaperSource = PaperSourceEntityBLL.GetListArray(string.Empty);
			
			Dictionary<string, string> dic = new Dictionary<string, string>();
			
			// The outer dictionary is cleared first, so a reload leaves it as the table is; for a
			// printer and paper size in several trays the first tray wins.
			DicPaperSource.Clear();
			foreach(PaperSourceEntity pp in listPaperSource)
			{
				if(DicPaperSource.ContainsKey(pp.Printer.ToUpper().Trim()))
				{
					dic = DicPaperSource[pp.Printer.ToUpper().Trim()];
					if(!dic.ContainsKey(pp.PaperSize.ToUpper().Trim()))
					{
						dic.Add(pp.PaperSize.ToUpper().Trim(),pp.PaperSource.ToUpper().Trim());
					}
				}
				else
				{
					dic = new Dictionary<string , string>();
					dic.Add(pp.PaperSize.ToUpper().Trim(),pp.PaperSource.ToUpper().Trim());
					DicPaperSource.Add(pp.Printer.ToUpper().Trim() , dic);
				}
			}
		}
		/// <summary>
		/// 加载组打印机
		/// </summary>
		public static void LoadGroupPrinter()
		{
			if (!Verify.IsHightEdition)
			{
				return;
			}
			
			List<string> printers = new List<string>();
			// Installed names are upper-cased and trimmed so that the Contains check below ignores
			// case and surrounding spaces.
			foreach (string pri in PrinterSettings.InstalledPrinters)
			{
				printers.Add(pri.ToUpper().Trim());
			}
			
			dicGroupPrinter.Clear();
			
			List<Group> listGroup = GroupBLL.GetListArray(string.Empty);
			
			List<string> groupPrinters = new List<string>();
			
			List<GroupPrinter> listGroupPrinter;
			
			foreach (Group group in listGroup)
			{
				groupPrinters = new List<string>();
				listGroupPrinter = GroupPrinterBLL.GetListArray(" GroupID=" + group.GroupID);
				foreach (GroupPrinter pr in listGroupPrinter)
				{
					// The duplicate test compares exact strings, while the installed test compares
					// normalised names.
					if (!groupPrinters.Contains(pr.Printer) && printers.Contains(pr.Printer.ToUpper().Trim()))
						groupPrinters.Add(pr.Printer);
				}
				// Dictionary.Add throws ArgumentException when two groups have the same trimmed,
				// upper-cased name.
				dicGroupPrinter.Add(group.GroupName.Trim().ToUpper(), groupPrinters);
			}
		}

		/// <summary>
		/// Returns one integer per line of the file, so the result has exactly as many entries as
		/// the file has lines; blank or non-numeric lines become 0.
		/// </summary>
		static List<int> ReadLut(string filename)
		{
			List<int> listLute = new List<int>();
			FileStream fileStream = new FileStream(filename, FileMode.Open,FileAccess.Read);
			StreamReader reader = new StreamReader(fileStream);
			
			string temp = string.Empty;
			
			int val = 0;
			
			while (!reader.EndOfStream)
			{
				temp = reader.ReadLine().Trim();
				if(!int.TryParse(temp,out val))
				{
					val = 0;
				}
				listLute.Add(val);
			}
			
			reader.Close();
			
			fileStream.Close();
			
			return listLute;
		}

		/// <summary>
		/// The table is keyed by file name without extension, so "Soft.lut" is stored under "Soft".
		/// When the LUT folder is missing the table is left empty.
		/// </summary>
		public static void LoadLut()
		{
			dicLut.Clear();
			
			string strLut = System.IO.Path.Combine(Application.StartupPath, "LUT");
			
			if(!Directory.Exists(strLut))
			{
				return ;
			}
			
			string lutName = string.Empty;
			
			List<int> lutes = new List<int>();
			
			List<int> newLuts = new List<int>();

			foreach (string filename in Directory.GetFiles(strLut, "*.lut"))
			{
				lutName = Path.GetFileNameWithoutExtension(filename);
				
				lutes = ReadLut(filename);
				
				// Only files with more than 255 lines are used, and only their first 256 values,
				// one per grey level, are kept. Shorter files are skipped without any message.
				if(lutes.Count > 255)
				{
					newLuts = lutes.Take(256).ToList<int>();
				
					if(!dicLut.ContainsKey(lutName))
					{
						dicLut.Add(lutName,newLuts.ToArray());
					}
				}
				
			}
		}

		/// <summary>
		/// Builds a two-level table: first by ModalityKey, then by FilmSize and the trimmed,
		/// upper-cased PrintType joined with "_". For example, FilmSize "14INX17IN" and PrintType "
		/// gray " give "14INX17IN_GRAY". When a record repeats a key, the later one replaces the
		/// earlier one.
		/// </summary>
		public static void LoadDictionaryPrintSetting()
		{
			dictionaryPrintSetting.Clear();
			
			GC.Collect();
			
			List<PrintServer.Model.PrintSetting> lst = PrintServer.BLL.PrintSettingBLL.GetListArray(string.Empty);
			
			Dictionary<string,PrintServer.Model.PrintSetting> dic;
			
			string settingKey = string.Empty;
			
			foreach(PrintServer.Model.PrintSetting ps in lst)
			{
				dic = null;
				
				settingKey = ps.FilmSize + "_" + ps.PrintType.Trim().ToUpper();
				
				if(dictionaryPrintSetting.ContainsKey(ps.ModalityKey))
				{
				
					dic = dictionaryPrintSetting[ps.ModalityKey];
					
					if(dic.ContainsKey(settingKey))
					{
						dic[settingKey] = ps;
					}
					else
					{
						dic.Add(settingKey, ps);
					}
				}
				else
				{
           		   dic = new Dictionary<string, PrintServer.Model.PrintSetting>();
				   dic.Add(settingKey, ps);
				   dictionaryPrintSetting.Add(ps.ModalityKey, dic);
				}
			}
		}

		/// <summary>
		/// Rebuilds hosts and two lookups keyed by IP and AE title joined with "_". Both give the
		/// device's Lut and ModalityID, and a later duplicate overwrites an earlier one.
		/// </summary>
		public static void LoadModality()
		{
			hosts = PrintServer.BLL.ModalityBLL.GetListArray(string.Empty);
			
			if(!Verify.IsHightEdition)
			{
				// When the edition check fails, only the first four devices returned are kept, and
				// only they get lookup entries.
				for(int i = hosts.Count-1;i >= 4;i--)
				{
					hosts.RemoveAt(i);
				}
			}
			
			hostsLut.Clear();
			
			dictionaryModality.Clear();
			
			string hostKey = string.Empty;
			
			foreach(PrintServer.Model.Modality modality in hosts)
			{
				hostKey = modality.IP + "_" + modality.AETitle;
				
				if(hostsLut.ContainsKey(hostKey))
				{
				    hostsLut[hostKey] = modality.Lut;
				}
				else
				{
					hostsLut.Add(hostKey, modality.Lut);
				}
				
				if(dictionaryModality.ContainsKey(hostKey))
				{
					dictionaryModality[hostKey] = modality.ModalityID;
				}
				else
				{
					dictionaryModality.Add(hostKey, modality.ModalityID);
				}
			}
		}
		
		/// <summary>
		/// Missing option keys are first written with their defaults, so the file always ends up
		/// listing them, and the values are read back afterwards.
		/// </summary>
		public static void LoadIniSetting()
		{
			string path = System.IO.Path.GetDirectoryName(
				System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
			
			PrintServer.Utility.IniClass ini = new PrintServer.Utility.IniClass(path);

			DataSavePath = ini.GetString("选项","存储路径","d:\\PrintData");
			
			List<string> keynames = ini.GetKeyNames("选项").ToList<string>();
			
			if(!keynames.Contains("实际使用纸张的百分比"))
			{
				ini.WriteValue("选项","实际使用纸张的百分比","0.98");
			}
			if(!keynames.Contains("图像缩放比例"))
			{
				ini.WriteValue("选项","图像缩放比例","1");
			}
			if(!keynames.Contains("反转打印"))
			{
				ini.WriteValue("选项","反转打印","false");
			}
			if(!keynames.Contains("按原始宽高比打印"))
			{
				ini.WriteValue("选项","按原始宽高比打印","true");
			}
			if(!keynames.Contains("不按原始宽高比打印时拉伸图像"))
			{
				ini.WriteValue("选项","不按原始宽高比打印时拉伸图像","false");
			}
			if(!keynames.Contains("激光打印机输出灰阶胶片时打印色块"))
			{
				ini.WriteValue("选项","激光打印机输出灰阶胶片时打印色块","true");
			}
			if(!keynames.Contains("横向打印时打印页眉页脚"))
				ini.WriteValue("选项","横向打印时打印页眉页脚","True");
			if(!keynames.Contains("页眉占空白区域的比例"))
				ini.WriteValue("选项","页眉占空白区域的比例",0.5);
			if(!keynames.Contains("以黑色填充整个可打印区域"))
				ini.WriteValue("选项","以黑色填充整个可打印区域","False");
			actualUsed = ini.GetDouble("选项","实际使用纸张的百分比",0.98);
			
			headerPercent = ini.GetDouble("选项","页眉占空白区域的比例",0.5);
			// A header share outside 0 to 1 falls back to 0.5, so the later division by 100 never
			// sees a value above 1.
			if(headerPercent < 0)
			{
				headerPercent = 0.5;
			}
			if(headerPercent > 1)
			{
				headerPercent = 0.5;
			}
			imageCellPercent = ini.GetDouble("选项","图像缩放比例",1);
			if(imageCellPercent < 0)
			{
				imageCellPercent = 1;
			}
			if(imageCellPercent > 1)
			{
				imageCellPercent = 1;
			}
			// A percentage written as a whole number is turned into a fraction, for example 98
			// becomes 0.98; values of 1 or less are used as they are.
			if(actualUsed > 1)
			{
				actualUsed = actualUsed / 100.0;
			}
			
			if(headerPercent > 1)
			{
				headerPercent = headerPercent / 100.0;
			}
			
			bool parsedValue = true;
			
			// bool.TryParse writes false into the field when the text does not parse, so after the
			// inversion below a bad value gives IS_STRETCH_PRINT = true.
			bool.TryParse(ini.GetString("选项","按原始宽高比打印","true"),out IS_STRETCH_PRINT);
			
			// The stored key is true when the original aspect ratio is kept, so stretching is its
			// inverse.
			IS_STRETCH_PRINT = !IS_STRETCH_PRINT;
			
			bool.TryParse(ini.GetString("选项","不按原始宽高比打印时拉伸图像","false"),out IS_STRETCH_IMAGE);
			
			
			// parsedValue is only a scratch variable for the parses from here on; unlike these
			// two flags, the flags below become true when their value does not parse.
			if(!bool.TryParse(ini.GetString("选项","存储最后的打印图像","false"),out isSaveBmp))
			{
				isSaveBmp = false;
			}
			
			parsedValue = true;
			
			if(bool.TryParse(ini.GetString("选项","激光打印机输出灰阶胶片时打印色块","true"),out parsedValue))
			{
				isPrintColorBlock = parsedValue;
			}
			else
			{
				isPrintColorBlock = true;
			}
			
			parsedValue = true;
			
			if(bool.TryParse(ini.GetString("选项","以黑色填充整个可打印区域","false"),out parsedValue))
			{
				isDrawBlackWholePrintable = parsedValue;
			}
			else
			{
				isDrawBlackWholePrintable = true;
			}
			
			parsedValue = true;
			
			if(bool.TryParse(ini.GetString("选项","反转打印","false"),out parsedValue))
			{
				isFlipPrint = parsedValue;
			}
			else
			{
				isFlipPrint = true;
			}
			
			parsedValue = true;
			
			if(bool.TryParse(ini.GetString("选项","横向打印时打印页眉页脚","true"),out parsedValue))
			{
				IS_LANDSCAPE_HEADER = parsedValue;
			}
			else
			{
				IS_LANDSCAPE_HEADER = true;
			}
			
			parsedValue = true;
			
			if(bool.TryParse(ini.GetString("选项","存储打印数据","false"),out parsedValue))
			{
				IsSave = parsedValue;
			}
			else
			{
				IsSave = true;
			}
		}

		/// <summary>
		/// 检查key是否被使用过
		/// </summary>
		public static bool KeyHasSaved(string key)
		{
			string path = System.IO.Path.GetDirectoryName(
				System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
			
			PrintServer.Utility.Encrypt ec = new PrintServer.Utility.Encrypt();
			
			PrintServer.Utility.IniClass ini = new PrintServer.Utility.IniClass(path);
			
			string value = ini.GetString("0x0411", "1103", string.Empty);
			
			string keyCode = ec.EncryptString(key.Trim());
			
			if(keyCode == value)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 替换文件
		/// </summary>
		public static bool NewFilmIni(string company,DateTime dt,int filmcount,string key)
		{
			string path = System.IO.Path.GetDirectoryName(
				System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
			
			PrintServer.Utility.Encrypt ec = new PrintServer.Utility.Encrypt();
			
			PrintServer.Utility.IniClass ini = new PrintServer.Utility.IniClass(path);
			
			// The ticks of dt are stored so that IsIniFileOk and SavePaperCount can rebuild dt
			// later.
			long l = dt.Ticks;
			
			ini.WriteValue("0x0411", "1100", ec.EncryptString(company.Trim()));
			
			ini.WriteValue("0x0411", "1101", ec.EncryptString(l.ToString()));
			
			// The film count is stored after a 14-character yyyyMMddHHmmss prefix, which
			// GetPaperCount removes again.
			ini.WriteValue("0x0411", "1102", ec.EncryptString(dt.ToString("yyyyMMddHHmmss") + filmcount.ToString()));
			
			ini.WriteValue("0x0411", "1103", ec.EncryptString(key.Trim()));
			
			// The file times are set last, because the writes above change the last-write time and
			// IsIniFileOk requires both times to lie within 4 seconds of dt.
			if (!File.Exists(path))
				return false;
			
			FileInfo fi = new FileInfo(path);
			
			fi.CreationTime = dt;
			
			fi.LastWriteTime = dt;
			
			return true;
		}

		/// <summary>
		/// 保存纸张数目
		/// </summary>
		public static bool SavePaperCount(int c)
		{
			string path = System.IO.Path.GetDirectoryName(
				System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
			// Refuses to write unless the file exists and IsIniFileOk passes, so a file that fails
			// the check keeps its count.
			if (!File.Exists(path))
				return false;
			if (!IsIniFileOk())
				return false;
			
			PrintServer.Utility.Encrypt ec = new PrintServer.Utility.Encrypt();
			
			PrintServer.Utility.IniClass ini = new PrintServer.Utility.IniClass(path);
			
			string str = ini.GetString("0x0411", "1101", string.Empty);
			
			str = ec.DecryptString(str);
			
			long l = 0;
			
			if (!long.TryParse(str, out l))
			{
				return false;
			}
			
			DateTime dt = new DateTime(l);
			
			// The date prefix is rebuilt from the stored ticks rather than the current time, so
			// only the count part of key 1102 changes.
			ini.WriteValue("0x0411", "1102", ec.EncryptString(dt.ToString("yyyyMMddHHmmss") + c.ToString()));
			
			ini.WriteValue("0x0411", "1104", c.ToString());
			
			if (!File.Exists(path))
				return false;
			
			FileInfo fi = new FileInfo(path);
			
			// The times are reset to the stored moment so that IsIniFileOk keeps passing after
			// these writes.
			fi.CreationTime = dt;
			
			fi.LastWriteTime = dt;
			
			return true;
		}
		/// <summary>
		/// 获取剩余纸张数
		/// </summary>
		public static int GetPaperCount()
		{
			string path = System.IO.Path.GetDirectoryName(
				System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
			
			if (!File.Exists(path))
			return 0;
			
			if (!IsIniFileOk())
			return 0;
			
			PrintServer.Utility.Encrypt ec = new PrintServer.Utility.Encrypt();
			
			PrintServer.Utility.IniClass ini = new PrintServer.Utility.IniClass(path);
			
			string value = ini.GetString("0x0411", "1102", string.Empty).Trim();
			
			value = ec.DecryptString(value).Trim();
			
			// The first 14 characters are the date stamp; a 17-character value ending in "150"
			// yields 150. A value of 14 characters or fewer has no count.
			if (value.Length > 14)
			{
				value = value.Substring(14, value.Length - 14);
			}
			else
			{
				return 0;
			}
			
			int i = 0;
			
			if (int.TryParse(value, out i))
			{
				return i;
			}
			else
			{
				return 0;
			}
			
		}

		/// <summary>
		/// 检查文件是否被修改过
		/// </summary>
		public static bool IsIniFileOk()
		{
			string path = System.IO.Path.GetDirectoryName(
				System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
			
			if (!File.Exists(path))
				return false;
			
			FileInfo fi = new FileInfo(path);
			
			PrintServer.Utility.Encrypt ec = new PrintServer.Utility.Encrypt();
			
			PrintServer.Utility.IniClass ini = new PrintServer.Utility.IniClass(path);
			
			string value = ini.GetString("0x0411", "1101", string.Empty);
			
			value = ec.DecryptString(value);
			
			long l = 0;
			
			if (!long.TryParse(value, out l))
			{
				return false;
			}
			
			DateTime dt = new DateTime(l);
			
			TimeSpan ts1 = fi.CreationTime.Subtract(dt);
			
			TimeSpan ts2 = fi.LastWriteTime.Subtract(dt);
			
			if (Math.Abs(ts1.TotalSeconds) <= 4 && Math.Abs(ts2.TotalSeconds) <= 4)
			{
				return true;
			}
			else
			{
				return false;
			}
		}	
	}
}
