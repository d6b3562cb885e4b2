/*
 * Runs a dialog that adds film credit after checking an entered code against a local derivation.
 * The constructor loads the institution name from the INI file beside the executable. It also
 * fills the read-only-looking ID box with a hash of the machine serial. On OK, the ID,
 * institution, today's date and the padded count are hashed twice and compared with the typed
 * code. The code is also checked against the last stored one in the .db file. On success the count
 * is published through pageCount and OnCheckedOk before the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;
using PrintServer.Utility;

namespace PrintServer
{
    public partial class FrmFilmControl : DevExpress.XtraEditors.XtraForm
    {
        private String company = String.Empty;
        /// <summary>
        /// Backing value for Count; the setter keeps lblCount showing the same number.
        /// </summary>
        private int count;

        public int pageCount;
        private String lang = "";
        private String RES_INFOMATION = "提示";
        private String RES_PLEASE_INPUT_COUNT = "请输入授权使用的胶片数！";
        private String RES_PLEASE_INPUT_CORRECT_COUNT = "请输入正确的胶片数！";
        private String RES_PLEASE_INPUT_SN = "请输入验证码！";
        private String RES_SN_CANT_USE = "该验证码已使用过，不能再次使用！";
        private String RES_PLEASE_INPUT_CORRECT_SN = "请输入正确的验证码！";

        public FrmFilmControl()
        {
            InitializeComponent();
            company = GetCompany();

            String  sn = Program.GetSn();
            // The serial is uppercased before hashing, so the displayed ID does not depend on the
            // serial's case.
            txtID.Text =MD5_16(sn.ToUpper());
        }

        public Int32 Count
        {
            get { return count; }
            set
            {
                count = value;
                lblCount.Text = value.ToString();
            }
        }

        /// <summary>
        /// Setting the same value again skips SetLanguage, so the UI culture and texts are only
        /// reloaded on a change.
        /// </summary>
        public String Lang
        {
            set
            {
                if (lang != value)
                {
                    lang = value;
                    SetLanguage();
                }
            }

            get
            {
                return lang;
            }
        }

        private void SetLanguage()
        {
            String curLang = String.Empty;

            curLang = lang.Trim();
            if (lang.Trim() == String.Empty)
                curLang = "zh-CHS";
            // Only zh-CHS and en-GB are accepted, compared case-insensitively; any other value,
            // including blank, falls back to zh-CHS.
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB")
                curLang = "zh-CHS";


            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(curLang);

            UpdateUI();
        }

        private void UpdateUI()
        {
            // Strings are read for the thread's CurrentUICulture set just before, so UpdateUI must
            // run after the culture change.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmFilmControl));

            this.Text = resources.GetString("this.Text");
            btnOk.Text = resources.GetString("btnOk.Text");
            btnCancel.Text = resources.GetString("btnCancel.Text");
            lblFilmCount.Text = resources.GetString("lblFilmCount.Text");
            lblKey.Text = resources.GetString("lblKey.Text");
            lblModality.Text = resources.GetString("lblModality.Text");
            lblRest.Text = resources.GetString("lblRest.Text");
            RES_INFOMATION = resources.GetString("RES_INFOMATION");
        }

        /// <summary>
        /// 查找信任机构
        /// </summary>
        /// <returns>信任机构的名字</returns>
        private String GetCompany()
        {
            String iniFile = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + @"\DcmPrintServer.ini";
            IniClass ini = new IniClass(iniFile);

            String secName = "OEM";
            String keyName = "Institution";

            String data = ini.GetString(secName, keyName, "");

            // If the Institution key is absent from the OEM section, an empty entry is written so
            // the key exists for later editing.
            List<String> keys = ini.GetKeyNames(secName).ToList<String>();
            Boolean hasKey = false;
            foreach ( String key in keys)
               if ( key.Trim().ToUpper() == keyName.ToUpper() ){
                   hasKey = true;
                   break;
               }
            if (!hasKey)
                ini.WriteValue(secName, keyName, "");


            if (data.Trim() == String.Empty)
                return String.Empty;
            else
            {
                // The stored value is encrypted; a decryption failure yields an empty institution
                // rather than an exception.
                Encrypt decry = new Encrypt();
                try
                {
                    data = decry.DecryptString(data);
                }
                catch (Exception error)
                {
                    error.ToString();
                    data = String.Empty;
                }

                return data;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Pads with leading zeros by adding 10^len and keeping the last len digits, e.g. value 42,
        /// len 8: 100000000 + 42 = 100000042, giving "00000042".
        /// </summary>
        private String FormatNumber(Int32 value, Int32 len)
        {
            Int32 b = (Int32)(Math.Pow(10, len));
            b += value;
            String value1 = b.ToString();
            return value1.Substring(value1.Length - len, len);
        }

        /// <summary>
        /// Hashes the GB2312 bytes and keeps hash bytes 4 through 11 as 16 hex digits. It then
        /// takes every second digit, the high nibble of each byte, giving 8 uppercase hex
        /// characters.
        /// </summary>
        private String MD5_16(String str)
        {
            MD5CryptoServiceProvider myMD5Provider = new MD5CryptoServiceProvider();

            System.Text.Encoding strEncoding = System.Text.Encoding.GetEncoding("GB2312");
            String sMd5String = BitConverter.ToString(myMD5Provider.ComputeHash(strEncoding.GetBytes(str)), 4, 8);
            sMd5String = sMd5String.Replace("-", "");

            String result = String.Empty;

            for (Int32 i = 0; i < sMd5String.Length; i += 2)
                result += sMd5String.Substring(i, 1);

            return result;
        }

        private Boolean KeyHasSaved(String key)
        {
            String recFile = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + @"\DcmPrintServer.db";

            Encrypt cry = new Encrypt();
            IniClass ini = new IniClass(recFile);

            // Only this single stored entry is compared, after encrypting the trimmed candidate
            // the same way.
            String enKey = ini.GetString("0x0411", "1103", String.Empty);

            if (cry.EncryptString(key.Trim()) == enKey)   
                return true;

            return false;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (txtCount.Text.Trim() == String.Empty)
            {
                XtraMessageBox.Show(RES_PLEASE_INPUT_COUNT, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtCount.Focus();
                return;
            }

            Int32 num = 0;
            if (!Int32.TryParse(txtCount.Text.Trim(),out num))
            {
                XtraMessageBox.Show(RES_PLEASE_INPUT_CORRECT_COUNT, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // The count is made non-negative before it enters the key, so "-5" and "5" derive the
            // same code.
            num = Math.Abs(num);

            if (txtSn.Text.Trim() == String.Empty)
            {
                XtraMessageBox.Show(RES_PLEASE_INPUT_SN, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Because today's date is part of the input, a code matches only on the same calendar
            // day it was derived for.
            string key = txtID.Text.Trim().ToUpper() + "*" + company + "|" +
                                                  DateTime.Now.ToString("yyyyMMdd") + "/" +
                                                  FormatNumber(num, 8);
        
            key = MD5_16(  MD5_16(key));

            // The comparison ignores case and surrounding spaces of the typed code.
            if (key.ToUpper() == txtSn.Text.Trim().ToUpper())
            {
                if (KeyHasSaved(txtSn.Text.Trim()))
                {
                    XtraMessageBox.Show(RES_SN_CANT_USE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (ad != null)
                {
                    // pageCount is set before raising the event so handlers can read the accepted
                    // count from the sender.
                    this.pageCount = num;
                    ad(this, new EventArgs());
                }
                // The form closes on a valid code even when no handler is attached.
                this.Close();
            }
            else
            {

                XtraMessageBox.Show(RES_PLEASE_INPUT_CORRECT_SN, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A wrong code is cleared and focus returned so the user can retype it.
                txtSn.Text = String.Empty;
                txtSn.Focus();
            }
        }

        private event EventHandler ad;
        /// <summary>
        /// Exposes the private event so outside code can subscribe but not raise it.
        /// </summary>
        public event EventHandler OnCheckedOk
        {
            add { this.ad += value; }
            remove { this.ad -= value; }
        }

        private void txtCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Key code 8 is Backspace, which is always let through so the field can be shortened.
            if (e.KeyChar == 8) return;

            // Blocks further keys once the trimmed text reaches MaxLength (8 digits).
            if (txtCount.Text.Trim().Length >= txtCount.Properties.MaxLength)
                e.Handled = true;
        }
    }
}
