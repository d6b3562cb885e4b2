/*
 * Edits the print offset of each installed printer: X and Y in hundredths of an inch, the units
 * the printed page is drawn in, stored per printer through OffsetBLL. PrinterManager moves the
 * image area of every page for that printer by this offset. IsModified tells the caller that
 * something was saved, so it reloads the offsets. Setting Lang reloads the captions for the chosen
 * culture.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using PrintServer.BLL;
using PrintServer.Model;

namespace PrintServer
{
    public partial class FrmOffset : DevExpress.XtraEditors.XtraForm
    {
        private string lang = string.Empty;
        private string RES_SAVED = "已保存";

        public FrmOffset()
        {
            InitializeComponent();

            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                cmbPrinter.Properties.Items.Add(printer);
            }
            if (cmbPrinter.Properties.Items.Count > 0)
            {
                cmbPrinter.SelectedIndex = 0;
            }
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
            ResourceManager resManager = new ResourceManager(typeof(FrmOffset));
            lblPrinter.Text = resManager.GetString("lblPrinter.Text");
            lblX.Text = resManager.GetString("lblX.Text");
            lblY.Text = resManager.GetString("lblY.Text");
            lblUnit.Text = resManager.GetString("lblUnit.Text");
            btnSave.Text = resManager.GetString("btnSave.Text");
            btnClose.Text = resManager.GetString("btnClose.Text");
            this.Text = resManager.GetString("this.Text");
            RES_SAVED = resManager.GetString("RES_SAVED");
        }

        private bool isModified = false;
        /// <summary>
        /// 是否保存过偏移
        /// </summary>
        public bool IsModified
        {
            get { return isModified; }
        }

        /// <summary>
        /// The stored row of a printer, names compared trimmed and upper-case; null when none.
        /// </summary>
        private Offset FindOffset(string printer)
        {
            foreach (Offset o in OffsetBLL.GetListArray(string.Empty))
            {
                if (o.Printer.Trim().ToUpper() == printer.Trim().ToUpper())
                {
                    return o;
                }
            }
            return null;
        }

        private void cmbPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblMessage.Text = string.Empty;
            Offset o = FindOffset(cmbPrinter.Text);
            numX.Value = o == null ? 0 : Math.Max(numX.Minimum, Math.Min(numX.Maximum, o.X));
            numY.Value = o == null ? 0 : Math.Max(numY.Minimum, Math.Min(numY.Maximum, o.Y));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string printer = cmbPrinter.Text.Trim();
            if (printer == string.Empty)
            {
                return;
            }
            Offset o = FindOffset(printer);
            if (o == null)
            {
                o = new Offset();
                o.Printer = printer;
                o.X = (int)numX.Value;
                o.Y = (int)numY.Value;
                OffsetBLL.Add(o);
            }
            else
            {
                o.X = (int)numX.Value;
                o.Y = (int)numY.Value;
                OffsetBLL.Update(o);
            }
            isModified = true;
            lblMessage.Text = RES_SAVED;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
