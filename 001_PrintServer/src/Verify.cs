/*
 * Checks a hardware licence key at startup. Echo loads the display language from
 * DcmPrintServer.ini, then finds, opens and verifies the key through ET99_API, and shows a message
 * box in the chosen language at the first step that fails. Open stores the communication handle in
 * hHandle, and GetSn, _Verify and CloseDog all use that handle, so they depend on Open having
 * succeeded. Separately, the static constructor loads two lists of 16-character uppercase serial
 * numbers from Standard.dat and Professional.dat beside the executable, and SnInFile compares the
 * key's serial against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors;
using System.Windows.Forms;

using PrintServer.Utility;
using System.Data;

namespace PrintServer
{
    /// <summary>
    /// 加密狗验证类
    /// </summary>
    public static class Verify
    {
        /// <summary>
        /// 放在“标准版”列表中的序列号
        /// </summary>
        private static System.Collections.Generic.List<string> lsSnsStandard = new List<string>();

        /// <summary>
        /// 放在“专业版”列表中的序列号
        /// </summary>
        private static System.Collections.Generic.List<string> lsSnsProfessional = new List<string>();

        /// <summary>
        /// 当前语言
        /// </summary>
        private static string lang = string.Empty;

        #region 表格内容

        /// <summary>
        /// These texts start in Chinese and are replaced by SetLanguage, so a message shown before
        /// any language is set appears in Chinese.
        /// </summary>
        static string RES_KEY_NOT_FIND = "未找到加密锁！";

        static string RES_ERROR = "错误";

        static string RES_CLOSE_ERROR = "关闭加密狗失败！";

        static string RES_KEY_OPEN_ERROR = "打开加密锁错误！";

        static string RES_KEY_VERIFY_ERROR = "验证加密信息错误！";
        #endregion

        /// <summary>
        /// Filled by et_OpenToken in Open and passed to every later key call; reset to IntPtr.Zero
        /// only when CloseDog closes the key without error.
        /// </summary>
        private static IntPtr hHandle;             //通讯句柄
        /// <summary>
        /// Set to true by Read once the earlier checks in Echo pass; it can also be written through
        /// IsHightEdition.
        /// </summary>
        static bool isHightEdition = false;

        /// <summary>
        /// 从文件里读序列号
        /// </summary>
        /// <returns></returns>
        private static List<string> ReadSNs(string path)
        {
            // Returns an empty list when the file is missing, and on an IOException returns the
            // entries read before the error.
            List<string> lsRt = new List<string>();
            if (!File.Exists(path))
            {
                return lsRt;
            }
            try
            {
                //打开文件
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);

                string sLine;
                string sFin = string.Empty;
                sLine = sr.ReadLine();
                while (sLine != null)
                {
                    Console.WriteLine(sLine);
                    // Each line is uppercased and trimmed, lines shorter than 16 characters are
                    // skipped, and longer ones are cut to 16 and added once. For example, '
                    // 0123456789abcdefXY' becomes '0123456789ABCDEF', the same 16-hex-digit form
                    // GetSn returns.
                    sLine = sLine.ToUpper().Trim();

                    if (sLine == string.Empty)
                    {
                        sLine = sr.ReadLine();
                        continue;
                    }
                    else if (sLine.Length < 16)
                    {
                        sLine = sr.ReadLine();
                        continue;
                    }
                    else
                    {
                        sLine = sLine.Substring(0, 16);
                        if (!lsRt.Contains(sLine))
                        {
                            lsRt.Add(sLine.ToUpper().Trim());
                        }
                        sLine = sr.ReadLine();
                        continue;
                    }
                }
                sr.Close();
            }
            catch (IOException e)
            {
                e.ToString();
            }

            return lsRt;
        }

        private static void InitLang()
        {
            // The ini file is looked for beside the running executable, and a missing 系统语言 entry
            // is written as zh-CHS before the value is read.
            string fileName = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            IniClass ini = new IniClass(fileName);

            List<string> keys = ini.GetKeyNames("选项").ToList();

            if (!keys.Contains("系统语言"))
            {
                ini.WriteValue("选项", "系统语言", "zh-CHS");
            }

            string lang = ini.GetString("选项", "系统语言", "zh-CHS").Trim();

            // Any value other than zh-CHS or en-GB, in any letter case, falls back to ZH-CHS.
            // Accepted values keep their own case, which works because SetLanguage compares
            // uppercased text.
            if (lang.ToUpper() != "ZH-CHS" && lang.ToUpper() != "EN-GB")
            {
                lang = "ZH-CHS";
            }

            // Assigning through the property rather than the field is what triggers SetLanguage;
            // the local lang here hides the field of the same name.
            Verify.Lang = lang;
        }

        /// <summary>
        /// 语言控制， zh-CHS 或 en-GB
        /// </summary>
        public static string Lang
        {
            get
            {
                return lang;
            }
            set
            {
                // The texts are reloaded only when the value changes. Because the field starts
                // empty and InitLang never assigns an empty value, the first assignment from
                // InitLang reloads them.
                if (lang != value)
                {
                    lang = value;

                    SetLanguage();
                }
            }
        }

        private static void SetLanguage()
        {
            string tempLang = string.Empty;

            tempLang = Verify.lang;

            // Empty or unknown values select Chinese, so only en-GB, in any case, selects the
            // English texts.
            if (Verify.lang.Trim() == string.Empty)
            {
                tempLang = "zh-CHS";
            }

            if (Verify.lang.Trim().ToUpper() != "ZH-CHS" && Verify.lang.Trim().ToUpper() != "EN-GB")
            {
                tempLang = "zh-CHS";
            }

            if (tempLang.Trim().ToUpper() == "ZH-CHS")
            {
                RES_KEY_NOT_FIND = "未找到加密锁！";

                RES_ERROR = "错误";

                RES_CLOSE_ERROR = "关闭加密狗失败！";

                RES_KEY_OPEN_ERROR = "打开加密锁错误！";

                RES_KEY_VERIFY_ERROR = "验证加密信息错误！";
            }       
            else
            {
                RES_KEY_NOT_FIND = "Dongle not found!";

                RES_ERROR = "Error";

                RES_CLOSE_ERROR = "Close dongle failure！";

                RES_KEY_OPEN_ERROR = "Open dongle failure！";

                RES_KEY_VERIFY_ERROR = "Verify dongle error！";
            }
        }

        /// <summary>
        /// Runs once, before Verify is first used, so both lists are loaded before Echo or SnInFile
        /// runs; a missing file leaves its list empty.
        /// </summary>
        static Verify()
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            path = Path.Combine(path, "Standard.dat");
            lsSnsStandard = ReadSNs(path);

            path = Path.GetDirectoryName(Application.ExecutablePath);
            path = Path.Combine(path, "Professional.dat");
            lsSnsProfessional = ReadSNs(path);
        }

        /// <summary>
        /// 读取序列号
        /// </summary>
        /// <returns>返回16进制序列号，为空则未插加密狗</returns>
        public static string GetSn()
        {
            // Each of the eight serial bytes becomes two uppercase hex digits, so bytes 0x01,
            // 0xAB, … give a 16-character string starting '01AB'. A non-zero return gives an empty
            // string instead.
            byte[] sn = new byte[8];
            string hex = "";

            uint retVal = (ET99_API.et_GetSN(hHandle, sn));
            if (retVal == 0)
            {
                for (int i = 0; i < 8; i++)
                {
                    hex += string.Format("{0:X2}", (int)sn[i]);
                }
            }
            else
            {
                hex = string.Empty;
            }

            return hex;
        }

        /// <summary>
        /// 检查当前加密狗序列号是否在 lsSns 中
        /// </summary>
        /// <param name="lsSns">序列号列表</param>
        /// <returns></returns>
        private static bool SnInFile(System.Collections.Generic.List<string> lsSns)
        {
            if (lsSns == null)
            {
                return false;
            }
            // The serial is compared in uppercase, as ReadSNs stores it. An empty serial from a
            // failed GetSn can't match, because ReadSNs keeps no entry shorter than 16 characters.
            string sn = Verify.GetSn().Trim().ToUpper();

            return lsSns.Contains(sn);
        }

        /// <summary>
        /// 1）寻找加密狗并打开
        /// 2）验证加密信息
        /// 3）读取加密信息
        /// </summary>
        /// <returns>true：Echo成功 false：Echo失败</returns>
        public static bool Echo()
        {
            // The language is loaded first so that every error box below uses the chosen texts.
            InitLang();

            // Each step runs only if the one before it returned true, and only the first failure
            // is reported. A failed Read shows the same verify text as a failed _Verify.
            if (Find())                                           //寻找加密狗
            {
                if (Open())                                        //打开加密狗
                {
                    if (_Verify())                       //验证加密信息
                    {
                        if (Read())                        //读取加密信息
                        {
                            return true;
                        }
                        else
                        {
                            XtraMessageBox.Show(RES_KEY_VERIFY_ERROR, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else
                    {
                        XtraMessageBox.Show(RES_KEY_VERIFY_ERROR, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    XtraMessageBox.Show(RES_KEY_OPEN_ERROR, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                XtraMessageBox.Show(RES_KEY_NOT_FIND, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        private static bool Read()
        {
            isHightEdition = true;

            return true;
        }

        private static bool _Verify()
        {
            //这个函数是很常用的。如果验证时发现软件与锁不匹配，则要提示用户
            //连接错误的并且禁止软件功能使用。
            string data = "YOUR_VERIFY_KEY_";
            byte[] buf = new byte[16];
            int index = 0;

            // The ASCII bytes of data replace the 16-byte buffer created above and are passed with
            // index 0; a zero return from et_Verify counts as a match.
            buf = Encoding.ASCII.GetBytes(data);

            uint retVal = (ET99_API.et_Verify(hHandle, index, buf));         
            if (retVal == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 高级特性标记
        /// </summary>
        public static bool IsHightEdition
        {
            get
            {
                return isHightEdition;
            }
            set
            {
                isHightEdition = value;
            }
        }

        /// <summary>
        /// 打开加密狗
        /// </summary>
        /// <returns></returns>
        private static bool Open()
        {
            int permissionVal = 1;
            string userPin = "YOUR_PIN";
            byte[] authAlg = new byte[8];
            // The ASCII bytes of userPin replace the eight-byte array and are passed with
            // permission value 1. On a zero return, hHandle is written through the ref argument.
            authAlg = Encoding.ASCII.GetBytes(userPin);

            uint retVal = (ET99_API.et_OpenToken(ref hHandle, authAlg, permissionVal));

            if (retVal == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 找到加密狗，给出当前操作的加密狗
        /// </summary>
        /// <returns></returns>
        private static bool Find()
        {
            string userPin = "YOUR_PIN";
            byte[] authAlg = new byte[8];
            int token = 0;
            authAlg = Encoding.ASCII.GetBytes(userPin);

            // Only the return code decides the result: zero means a key was found.
            uint retVal = ET99_API.et_FindToken(authAlg, out token);

            if (retVal == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 关闭加密狗
        /// </summary>
        public static void CloseDog()
        {
            // On failure hHandle is kept, and the error box adds, on a new line, the text
            // ET99_API.ShowResultText gives for the return code.
            uint retVal = ET99_API.et_CloseToken(hHandle);

            if (retVal == 0)
            {
                hHandle = System.IntPtr.Zero;
            }
            else
            {
                XtraMessageBox.Show(RES_CLOSE_ERROR + "\r\n" + ET99_API.ShowResultText(retVal), RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
