/*
 * Registration dialog shown at start when the licence check fails. It shows this machine's code
 * (Program.GetSn), takes the hospital name and the registration code, writes them to the 注册信息
 * section of DcmPrintServer.key beside the program and checks them the way the start does
 * (Program.CheckCurrentLicense). A refused code is said on the dialog, which stays open. Company,
 * the OEM supplier, is named as the one to ask for a code. The texts follow the language Verify
 * read from DcmPrintServer.ini.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using PrintServer.Utility;

namespace PrintServer.Controls
{
    public partial class FrmLicense : DevExpress.XtraEditors.XtraForm
    {
        private string RES_CONTACT = "请将机器码发给供应商以获取注册码。";
        private string RES_CONTACT_COMPANY = "请将机器码发给 {0} 以获取注册码。";
        private string RES_INPUT_HOSPITAL_PLEASE = "请输入医院名称！";
        private string RES_INPUT_SN_PLEASE = "请输入注册码！";
        private string RES_SN_REFUSED = "注册码无效，注册失败！";

        public FrmLicense()
        {
            InitializeComponent();

            SetLanguage();
            txtMachineCode.Text = Program.GetSn();
            lblMessage.Text = RES_CONTACT;
        }

        private string company = string.Empty;
        /// <summary>
        /// OEM 厂家，为空时提示联系供应商
        /// </summary>
        public string Company
        {
            get { return company; }
            set
            {
                company = value == null ? string.Empty : value;
                lblMessage.Text = company.Trim() == string.Empty ? RES_CONTACT : string.Format(RES_CONTACT_COMPANY, company.Trim());
            }
        }

        private void SetLanguage()
        {
            string sLanguage = Verify.Lang == null ? string.Empty : Verify.Lang;
            if (sLanguage.Trim().ToUpper() != "EN-GB")
            {
                sLanguage = "zh-CHS";
            }
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(sLanguage.Trim());
            UpdateUI();
        }

        private void UpdateUI()
        {
            ResourceManager resManager = new ResourceManager(typeof(FrmLicense));
            lblMachineCode.Text = resManager.GetString("lblMachineCode.Text");
            lblHospital.Text = resManager.GetString("lblHospital.Text");
            lblSn.Text = resManager.GetString("lblSn.Text");
            btnRegister.Text = resManager.GetString("btnRegister.Text");
            btnCancel.Text = resManager.GetString("btnCancel.Text");
            this.Text = resManager.GetString("this.Text");
            RES_CONTACT = resManager.GetString("RES_CONTACT");
            RES_CONTACT_COMPANY = resManager.GetString("RES_CONTACT_COMPANY");
            RES_INPUT_HOSPITAL_PLEASE = resManager.GetString("RES_INPUT_HOSPITAL_PLEASE");
            RES_INPUT_SN_PLEASE = resManager.GetString("RES_INPUT_SN_PLEASE");
            RES_SN_REFUSED = resManager.GetString("RES_SN_REFUSED");
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            if (txtHospital.Text.Trim() == string.Empty)
            {
                lblMessage.Text = RES_INPUT_HOSPITAL_PLEASE;
                txtHospital.Focus();
                return;
            }
            if (txtSn.Text.Trim() == string.Empty)
            {
                lblMessage.Text = RES_INPUT_SN_PLEASE;
                txtSn.Focus();
                return;
            }

            // 写入注册信息，再按启动时的方式验证
            string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.key";
            IniClass iniclass = new IniClass(path);
            iniclass.WriteValue("注册信息", "机器码", txtMachineCode.Text.Trim());
            iniclass.WriteValue("注册信息", "医院名称", txtHospital.Text.Trim());
            iniclass.WriteValue("注册信息", "注册日期", DateTime.Now.ToString());
            iniclass.WriteValue("注册信息", "注册码", txtSn.Text.Trim());

            if (Program.CheckCurrentLicense())
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            lblMessage.Text = RES_SN_REFUSED;
        }
    }
}
