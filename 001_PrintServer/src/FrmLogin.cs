/*
 * Login dialog for the protected toolbar buttons. The password is the 登录密码 entry of the 选项
 * section in DcmPrintServer.ini beside the program, kept encrypted through Encrypt. A missing entry
 * is written empty, and an empty entry logs in. A right password closes the dialog with OK; a wrong
 * one leaves it open and says so. Setting Lang reloads the captions for the chosen culture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using PrintServer.Utility;

namespace PrintServer
{
    public partial class FrmLogin : DevExpress.XtraEditors.XtraForm
    {
        private string lang = string.Empty;
        private string RES_PASSWORD_ERROR = "密码错误！";

        public FrmLogin()
        {
            InitializeComponent();
        }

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

        private void SetLanguage()
        {
            string sLanguage = lang;
            if (lang.Trim() == string.Empty)
            {
                sLanguage = "zh-CHS";
            }
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB")
            {
                sLanguage = "zh-CHS";
            }
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(sLanguage);
            UpdateUI();
        }

        private void UpdateUI()
        {
            ResourceManager resManager = new ResourceManager(typeof(FrmLogin));
            lblPassword.Text = resManager.GetString("lblPassword.Text");
            btnOK.Text = resManager.GetString("btnOK.Text");
            btnCancel.Text = resManager.GetString("btnCancel.Text");
            this.Text = resManager.GetString("this.Text");
            RES_PASSWORD_ERROR = resManager.GetString("RES_PASSWORD_ERROR");
        }

        /// <summary>
        /// 父窗口的边界，仅保存
        /// </summary>
        private Rectangle parentBound = new Rectangle();

        public Rectangle ParentBound
        {
            get { return parentBound; }
            set { parentBound = value; }
        }

        /// <summary>
        /// 读取登录密码。A missing entry is written empty first. Returns the decrypted password,
        /// an empty string for an empty entry, and null for an entry that does not decrypt, which
        /// then lets no one in.
        /// </summary>
        private string ReadPassword()
        {
            string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            IniClass ini = new IniClass(path);
            List<string> keys = ini.GetKeyNames("选项").ToList();
            if (!keys.Contains("登录密码"))
            {
                ini.WriteValue("选项", "登录密码", "");
            }
            string password = ini.GetString("选项", "登录密码", "").Trim();
            if (password == string.Empty)
            {
                return string.Empty;
            }
            try
            {
                return new Encrypt().DecryptString(password);
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string password = ReadPassword();
            if (password != null && (password == string.Empty || txtPassword.Text == password))
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            lblMessage.Text = RES_PASSWORD_ERROR;
            txtPassword.SelectAll();
            txtPassword.Focus();
        }
    }
}
