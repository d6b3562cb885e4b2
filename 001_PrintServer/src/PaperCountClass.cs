/*
 * Keeps a film count in two places: an encrypted value file beside the executable and a card
 * reached through MWIC.MW_URD_R310. NewFilmIni seeds the file with company, a timestamp, a count
 * and a key; SavePaperCount and GetPaperCount later rewrite and read that count, each first
 * requiring IsIniFileOk to accept the file's timestamps. ReadCardPaperCount and CardCounter read a
 * count and a checksum from the card, rebuild the checksum from GetCompany, FormatNumber and
 * MD5_16, and only trust the count when both agree. CardCounter then decrements the count and
 * writes the count and a fresh checksum back.
 */
using PrintServer.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Threading;
namespace PrintServer
{
    public static class PaperCountClass
    {
        /// <summary>
        /// These strings are returned by ReadCardPaperCount in place of a count and set as the
        /// message by CardCounter, so a caller of ReadCardPaperCount tells a count from a message
        /// only by whether the result parses as a number.
        /// </summary>
        public static string MW_URD_CardNotFound = "未找到卡片！";
        public static string MW_URD_CardLocked = "卡片已锁定！";
        public static string MW_URD_NotAvalide = "卡片无效！";
        public static string MW_URD_ChangeCard = "胶片已用完，请更换卡片！";
        public static string MW_URD_CardError = "验证卡片信息错误！";
        public static string MW_URD_CardDown = "请将卡片芯片朝下插入读卡器！";



        /// <summary>
        /// Compares ciphertexts rather than decrypting, so it matches only when encrypting the
        /// trimmed key yields exactly the stored string.
        /// </summary>
        private static bool KeyHasSaved(string key)
        {
            string inifilename = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
            Encrypt encrpt = new Encrypt();
            IniClass inifile = new IniClass(inifilename);
            string tmpkey = inifile.GetString("0x0411", "1103", string.Empty);
            if (encrpt.EncryptString(key.Trim()) == tmpkey)
                return true;
            return false;
        }
        /// <summary>
        /// Both the ticks and the date prefix of the combined value come from the same dt, which is
        /// what lets SavePaperCount rebuild the prefix later from the ticks alone.
        /// </summary>
        public static bool NewFilmIni(string company, DateTime dt, int filmcount, string key)
        {
            string inifilename = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
            Encrypt encrpt = new Encrypt();

            IniClass inifile = new IniClass(inifilename);
            long ticks = dt.Ticks;
            inifile.WriteValue("0x0411", "1100", encrpt.EncryptString(company.Trim()));
            inifile.WriteValue("0x0411", "1101", encrpt.EncryptString(ticks.ToString()));
            inifile.WriteValue("0x0411", "1102", encrpt.EncryptString(dt.ToString("yyyyMMddHHmmss") + filmcount.ToString()));
            inifile.WriteValue("0x0411", "1103", encrpt.EncryptString(key.Trim()));

            // The file times are set to dt after writing; otherwise the write would move
            // LastWriteTime and IsIniFileOk would reject the file on the next read.
            if (!File.Exists(inifilename))
                return false;

            FileInfo fi = new FileInfo(inifilename);
            fi.CreationTime = dt;
            fi.LastWriteTime = dt;
            return true;
        }
        public static bool SavePaperCount(int c)
        {
            // 0x0411, 1100 公司名
            // 0x0411, 1101 加密时间刻度
            // 0x0411, 1102 date(yyyyMMddHHmmss) + num
            // 0x0411, 1103 密钥
            // 0x0411  1104 胶片数


            string inifilename = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
            if (!File.Exists(inifilename))
                return false;

            // Refuses to update a file whose creation or write time has drifted from the stored
            // ticks, so a file not written by these methods is never refreshed here.
            if (!IsIniFileOk())
                return false;
            Encrypt encrpt = new Encrypt();
            IniClass inifile = new IniClass(inifilename);
            string s_ticks = inifile.GetString("0x0411", "1101", string.Empty);
            s_ticks = encrpt.DecryptString(s_ticks);
            long ticks = 0;

            if (!long.TryParse(s_ticks, out ticks))
                return false;

            // The stored ticks, not the current time, supply the 14-character date prefix, so the
            // prefix stays the same across updates and only the count after it changes.
            DateTime dt = new DateTime(ticks);

            inifile.WriteValue("0x0411", "1102", encrpt.EncryptString(dt.ToString("yyyyMMddHHmmss") + c.ToString()));
            inifile.WriteValue("0x0411", "1104", c.ToString());
            if (!File.Exists(inifilename))
                return false;

            // Restores both file times to the stored date so that the next IsIniFileOk call still
            // passes after this write.
            FileInfo fi = new FileInfo(inifilename);
            fi.CreationTime = dt;
            fi.LastWriteTime = dt;
            return true;
        }
        public static int GetPaperCount()
        {
            string inifilename = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
            if (!File.Exists(inifilename))
                return 0;

            if (!IsIniFileOk())
                return 0;

            Encrypt encrpt = new Encrypt();
            IniClass inifile = new IniClass(inifilename);
            // The decrypted value is a 14-character yyyyMMddHHmmss date followed by the count; for
            // a date followed by 37 the substring from index 14 is "37" and 37 is returned. A
            // value of 14 characters or fewer, a failed check or a missing file all give 0.
            string s_count = inifile.GetString("0x0411", "1102", string.Empty).Trim();
            s_count = encrpt.DecryptString(s_count).Trim();
            if (s_count.Length > 14)
                s_count = s_count.Substring(14, s_count.Length - 14);
            else
                return 0;

            int c = 0;
            if (int.TryParse(s_count, out c))
                return c;
            return 0;
        }

        /// <summary>
        /// Accepts the file only when both its creation time and last write time lie within 4
        /// seconds of the date decoded from the stored ticks; missing or unparsable ticks reject
        /// it.
        /// </summary>
        private static bool IsIniFileOk()
        {
            string inifilename = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.db";
            if (!File.Exists(inifilename))
                return false;
            FileInfo fi = new FileInfo(inifilename);
            Encrypt encrpt = new Encrypt();
            IniClass inifile = new IniClass(inifilename);
            string s_ticks = inifile.GetString("0x0411", "1101", string.Empty);
            s_ticks = encrpt.DecryptString(s_ticks);
            long ticks = 0;

            if (!long.TryParse(s_ticks, out ticks))
                return false;


            DateTime dt = new DateTime(ticks);

            TimeSpan ts1, ts2;
            ts1 = fi.CreationTime.Subtract(dt);
            ts2 = fi.LastWriteTime.Subtract(dt);

            if (Math.Abs(ts1.TotalSeconds) <= 4 && Math.Abs(ts2.TotalSeconds) <= 4)
                return true;
            return false;
        }


        public static string GetCompany()
        {
            // Reads from the .ini file, not from the .db file used by the count methods.
            string file1 = Path.GetDirectoryName(
       Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            IniClass inifile1 = new IniClass(file1);
            string ret = inifile1.GetString("OEM", "Institution", "");

            // The key-name scan ignores case and surrounding spaces; when no Institution key
            // exists, an empty one is written so the entry appears in the file.
            List<string> keys = inifile1.GetKeyNames("OEM").ToList();
            bool IsHave = false;
            foreach (string s in keys)
            {
                if (s.Trim().ToUpper() == "Institution".ToUpper())
                {
                    IsHave = true;
                    break;
                }
            }
            if (!IsHave)
            {
                inifile1.WriteValue("OEM", "Institution", "");
            }

            if (ret.Trim() == string.Empty)
                return string.Empty;

            Encrypt encrpt = new Encrypt();
            // A value that fails to decrypt is treated as no company, so callers fall back to
            // "n/a" in the card checksum.
            try
            {
                ret = encrpt.DecryptString(ret);
            }
            catch (Exception ex)
            {
                ex.ToString();
                ret = string.Empty;
            }
            return ret.Trim();
        }
        public static bool IsUseCarder()
        {
            return MWIC.MW_URD_R310.icdev > 0;
        }

        public static string MD5_16(string str)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            System.Text.Encoding b = System.Text.Encoding.GetEncoding("GB2312");
            // BitConverter.ToString with offset 4 and length 8 takes the middle 8 of the 16 hash
            // bytes as uppercase hex pairs joined by hyphens; removing the hyphens leaves 16 hex
            // digits, the same length ReadData16 reads from the card.
            string tmpstr = BitConverter.ToString(md5.ComputeHash(b.GetBytes(str)), 4, 8);
            tmpstr = tmpstr.Replace("-", "");
            return tmpstr;
        }

        public static string FormatNumber(int value, int len)
        {
            // Adding 10^len and keeping the last len digits zero-pads the value: value 5, len 8
            // gives 100000005, returned as "00000005". A value with more digits keeps only its
            // last len, as value 123, len 2 gives 223 and "23"; len must stay below 10 for 10^len
            // to fit in an int.
            int i = (int)Math.Pow(10, len);
            i += value;
            string s= i.ToString();
            return s.Substring(s.Length - len, len);
        }

        public static string ReadCardPaperCount()
        {
            if (!MWIC.MW_URD_R310.GetStatus())
            {
                return MW_URD_CardNotFound;
            }
            if (MWIC.MW_URD_R310.GetCounter() == 0)
            {
                return MW_URD_CardLocked;
            }

            // The count is read at offset 32 and its checksum at offset 48; the checksum is
            // recomputed from the uppercased company or "n/a", the count padded to 8 digits and a
            // fixed suffix, and must equal the stored one exactly.
            if (MWIC.MW_URD_R310.CheckPassword("<CARD_PASSWORD>"))
            {
                string cnt = MWIC.MW_URD_R310.ReadData8(32);
                string md5 = MWIC.MW_URD_R310.ReadData16(48);

                int i = 0;
                if (!int.TryParse(cnt, out i))
                {
                    return MW_URD_NotAvalide;
                }

                string company = GetCompany().Trim();
                if (company == string.Empty)
                    cnt = "n/a";
                else
                    cnt = company.ToUpper().Trim();

                cnt += FormatNumber(i, 8);
                cnt += "<CARD_SALT>";
                cnt = MD5_16(cnt);

                if (md5 == cnt)
                {
                    // A verified count of zero or below reports the change-card message rather
                    // than the number.
                    if (i <= 0)
                        return MW_URD_ChangeCard;
                    return i.ToString();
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

        public static void Beep(int time)
        {
            MWIC.MW_URD_R310.Beep(time);
        }
        public static bool CardCounter(out string msg)
        {
            msg = string.Empty;
            if (!MWIC.MW_URD_R310.GetStatus())
            {
                msg =MW_URD_CardNotFound;
                return false;
            }
            if (MWIC.MW_URD_R310.GetCounter() == 0)
            {
                msg = MW_URD_CardLocked;
                return false;
            }

            // Verification runs the same way as in ReadCardPaperCount, so both methods accept and
            // reject the same cards.
            if (MWIC.MW_URD_R310.CheckPassword("<CARD_PASSWORD>"))
            {
                string cnt = MWIC.MW_URD_R310.ReadData8(32);
                string md5 = MWIC.MW_URD_R310.ReadData16(48);

                int i = 0;
                if (!int.TryParse(cnt, out i))
                {
                    msg = MW_URD_NotAvalide;
                    return false;
                }

                string company = GetCompany().Trim();
                if (company == string.Empty)
                    cnt = "n/a";
                else
                    cnt = company.ToUpper().Trim();

                cnt += FormatNumber(i, 8);
                cnt += "<CARD_SALT>";
                cnt = MD5_16(cnt);

                if (md5 == cnt)
                {
                    // The decrement happens only after the checksum matches; a card already at 0
                    // goes to -1 here and is not written, ending with three beeps and the
                    // change-card message.
                    i--;
                    if (i < 0)
                    {
                        MWIC.MW_URD_R310.Beep(10);

                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);
                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);


                        msg = MW_URD_ChangeCard;
                        return false;
                    }
                    else
                    {
                        // The checksum is rebuilt from the decremented count so that the next read
                        // of the card verifies against the new value.
                        cnt = string.Empty;
                        if (company == string.Empty)
                            cnt = "n/a";
                        else
                            cnt = company.ToUpper().Trim();

                        cnt += FormatNumber(i, 8);
                        cnt += "<CARD_SALT>";
                        cnt = MD5_16(cnt);

                        // The count is written before its checksum; both must be written for the
                        // card to verify on the next read.
                        MWIC.MW_URD_R310.WriteData8(32, FormatNumber(i, 8));
                        MWIC.MW_URD_R310.WriteData16(48, cnt);
                    }
                    // When the decrement reaches 0 the card is still written, then three beeps
                    // sound and the change-card message is set with a false result; a count left
                    // above 0 gets one longer beep and true.
                    if (i <= 0)
                    {
                        MWIC.MW_URD_R310.Beep(10);

                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);
                        Thread.Sleep(100);
                        MWIC.MW_URD_R310.Beep(10);

                        msg = MW_URD_ChangeCard;
                        return false;
                    }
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


    }
}
