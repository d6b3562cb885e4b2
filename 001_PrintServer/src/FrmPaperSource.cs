/*
 * Chooses, for each installed printer and each of its paper sizes, the paper source (tray) that
 * pages of that size are fed from. The rows go through PaperSourceEntityBLL, keyed like its
 * table by printer and paper source, so a tray holds one paper size: giving a tray to another size
 * moves it there. Frmmain.InitPaperSource maps them to printer -> paper size -> source for
 * PrinterManager.SetPaperSource. After each saved change OnPaperSourceChanged is raised. Setting
 * Lang reloads the captions for the chosen culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using PrintServer.BLL;
using PrintServer.Model;

namespace PrintServer
{
    public partial class FrmPaperSource : DevExpress.XtraEditors.XtraForm
    {
        private string lang = string.Empty;
        private string RES_DEFAULT_SOURCE = "默认";
        private string RES_SELECT_PAPER_PLEASE = "请先选择纸张！";
        private string RES_SAVED = "已保存";

        public FrmPaperSource()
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
            ResourceManager resManager = new ResourceManager(typeof(FrmPaperSource));
            lblPrinter.Text = resManager.GetString("lblPrinter.Text");
            lblSource.Text = resManager.GetString("lblSource.Text");
            colPaper.Text = resManager.GetString("colPaper.Text");
            colSource.Text = resManager.GetString("colSource.Text");
            btnSave.Text = resManager.GetString("btnSave.Text");
            btnClose.Text = resManager.GetString("btnClose.Text");
            this.Text = resManager.GetString("this.Text");
            RES_DEFAULT_SOURCE = resManager.GetString("RES_DEFAULT_SOURCE");
            RES_SELECT_PAPER_PLEASE = resManager.GetString("RES_SELECT_PAPER_PLEASE");
            RES_SAVED = resManager.GetString("RES_SAVED");
            // The first source entry carries the default text, so the lists are built again.
            RefreshPaper();
        }

        //纸张来源改变事件
        public event EventHandler OnPaperSourceChanged;

        private void RaisePaperSourceChanged()
        {
            if (OnPaperSourceChanged != null)
            {
                OnPaperSourceChanged(this, EventArgs.Empty);
            }
        }

        private static bool SameName(string a, string b)
        {
            return a.Trim().ToUpper() == b.Trim().ToUpper();
        }

        /// <summary>
        /// Lists the selected printer's paper sizes and fills the source list with the default
        /// entry followed by the printer's paper sources.
        /// </summary>
        private void RefreshPaper()
        {
            lblMessage.Text = string.Empty;
            lst.Items.Clear();
            cmbSource.Properties.Items.Clear();
            cmbSource.Properties.Items.Add(RES_DEFAULT_SOURCE);
            cmbSource.SelectedIndex = 0;
            string printer = cmbPrinter.Text.Trim();
            if (printer == string.Empty)
            {
                return;
            }
            PrinterSettings settings = new PrinterSettings();
            settings.PrinterName = printer;
            foreach (PaperSource source in settings.PaperSources)
            {
                cmbSource.Properties.Items.Add(source.SourceName);
            }
            foreach (PaperSize size in settings.PaperSizes)
            {
                lst.Items.Add(new ListViewItem(new string[] { size.PaperName, string.Empty }));
            }
            RefreshSourceColumn();
        }

        /// <summary>
        /// Shows the stored source of each paper size of the selected printer.
        /// </summary>
        private void RefreshSourceColumn()
        {
            string printer = cmbPrinter.Text.Trim();
            List<PaperSourceEntity> rows = PaperSourceEntityBLL.GetListArray(string.Empty);
            foreach (ListViewItem item in lst.Items)
            {
                string source = string.Empty;
                foreach (PaperSourceEntity row in rows)
                {
                    if (SameName(row.Printer, printer) && SameName(row.PaperSize, item.Text))
                    {
                        source = row.PaperSource;
                        break;
                    }
                }
                item.SubItems[1].Text = source;
            }
        }

        private void cmbPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshPaper();
        }

        private void lst_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblMessage.Text = string.Empty;
            if (lst.SelectedItems.Count == 0)
            {
                return;
            }
            string source = lst.SelectedItems[0].SubItems[1].Text;
            cmbSource.SelectedIndex = 0;
            for (int i = 1; i < cmbSource.Properties.Items.Count; i++)
            {
                if (source != string.Empty && SameName(cmbSource.Properties.Items[i].ToString(), source))
                {
                    cmbSource.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the chosen source for the selected paper size: the size's other rows go, and the
        /// tray's row is moved to this size or added. The default entry only removes the size's rows.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string printer = cmbPrinter.Text.Trim();
            if (printer == string.Empty || lst.SelectedItems.Count == 0)
            {
                lblMessage.Text = RES_SELECT_PAPER_PLEASE;
                return;
            }
            string paper = lst.SelectedItems[0].Text;
            string source = cmbSource.SelectedIndex > 0 ? cmbSource.Text : string.Empty;

            List<PaperSourceEntity> rows = PaperSourceEntityBLL.GetListArray(string.Empty);
            PaperSourceEntity tray = null;
            foreach (PaperSourceEntity row in rows)
            {
                if (!SameName(row.Printer, printer))
                {
                    continue;
                }
                if (source != string.Empty && SameName(row.PaperSource, source))
                {
                    tray = row;
                }
                else if (SameName(row.PaperSize, paper))
                {
                    PaperSourceEntityBLL.Delete(row.Printer, row.PaperSource);
                }
            }
            if (tray != null)
            {
                if (tray.PaperSize != paper)
                {
                    tray.PaperSize = paper;
                    PaperSourceEntityBLL.Update(tray);
                }
            }
            else if (source != string.Empty)
            {
                PaperSourceEntity entity = new PaperSourceEntity();
                entity.Printer = printer;
                entity.PaperSize = paper;
                entity.PaperSource = source;
                PaperSourceEntityBLL.Add(entity);
            }
            RefreshSourceColumn();
            lblMessage.Text = RES_SAVED;
            RaisePaperSourceChanged();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
