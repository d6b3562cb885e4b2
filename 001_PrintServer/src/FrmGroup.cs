/*
 * Manages named groups of printers stored through GroupBLL and GroupPrinterBLL. The form loads
 * every group into cmb and rebuilds the checklist lst from the installed printers, ticking the
 * selected group's members. Add, Modify and Delete write group and member rows, then set
 * isPrinterGroupChanged. Setting Lang reloads the captions and message texts for the chosen
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using PrintServer.Utility;
using System.Threading;
using System.Globalization;
using System.Resources;

namespace PrintServer
{
    public partial class FrmGroup : DevExpress.XtraEditors.XtraForm
    {
        private string lang = string.Empty;
        /// <summary>
        /// These texts start as Chinese literals and stay so until a change of Lang runs UpdateUI,
        /// which replaces them from resources.
        /// </summary>
        private string RES_INFOMATION = "提示";
        private string RES_SELECT_PRINTER_PLEASE = "请先选择打印机！";
        private string RES_SELECT_TWO_PRINTER_ATLEAST = "请选择至少两个打印机！";
        private string RES_INPUT_PRINTGROUP_NAME_PLEASE = "请先输入打印机阵列的名称！";
        private string RES_DEFAULT_PRINTER = "默认打印机";
        private string RES_PRINTER_EXIST = "该打印机阵列已经存在！";
        private string RES_ARE_YOU_WANT_TO_DELETE_THE_PRINTGROUP = "确定要删除当前选择的打印机阵列吗？";
        private string RES_CANT_USE_DEFAULT_PRINTNAME="禁止使用“{0}”作为打印机阵列的名称！";
        public FrmGroup()
        {
            InitializeComponent();

            RefreshCombo();
            RefreshPrinter();

        }
        public string Lang
        {
            get { return lang; }
            // SetLanguage runs only when the value really changes, so assigning an empty string to
            // a fresh form, or the current value again, reloads nothing.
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
            string sLanguage = string.Empty;
            sLanguage = lang.Trim();
            // An empty or unknown name falls back to zh-CHS, so "en-US" resolves to zh-CHS; a name
            // that matches ZH-CHS or EN-GB, ignoring case and spaces, is used trimmed.
            if (lang.Trim() == string.Empty)
            {
                sLanguage = "zh-CHS";
            }
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB")
            {
                sLanguage = "zh-CHS";
            }
            // This sets the UI culture of the calling thread, so every later resource lookup on
            // that thread follows it, not just this form.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(sLanguage);
            UpdateUI();
        }

        private void UpdateUI()
        {
            // GetString reads each key for the current UI culture set by SetLanguage, which is why
            // UpdateUI must run after the culture change.
            ResourceManager resManager = new ResourceManager(typeof(FrmGroup));
            btnAdd.Text = resManager.GetString("btnAdd.Text");
            btnClose.Text = resManager.GetString("btnClose.Text");
            btnDelete.Text = resManager.GetString("btnDelete.Text");
            btnModify.Text = resManager.GetString("btnModify.Text");
            
            this.Text = resManager.GetString("this.Text");

            RES_INFOMATION = resManager.GetString("RES_INFOMATION");
            RES_SELECT_PRINTER_PLEASE = resManager.GetString("RES_SELECT_PRINTER_PLEASE");
            RES_SELECT_TWO_PRINTER_ATLEAST = resManager.GetString("RES_SELECT_TWO_PRINTER_ATLEAST");
            RES_INPUT_PRINTGROUP_NAME_PLEASE = resManager.GetString("RES_INPUT_PRINTGROUP_NAME_PLEASE");
            RES_DEFAULT_PRINTER = resManager.GetString("RES_DEFAULT_PRINTER");
            RES_PRINTER_EXIST = resManager.GetString("RES_PRINTER_EXIST");
            RES_ARE_YOU_WANT_TO_DELETE_THE_PRINTGROUP = resManager.GetString("RES_ARE_YOU_WANT_TO_DELETE_THE_PRINTGROUP");
            RES_CANT_USE_DEFAULT_PRINTNAME = resManager.GetString("RES_CANT_USE_DEFAULT_PRINTNAME");
        }


        private bool isPrinterGroupChanged;

        public bool IsPrinterGroupChanged
        {
            get { return isPrinterGroupChanged; }
            set { isPrinterGroupChanged = value; }
        }

        private static string Quote(string value)
        {
            // Doubles each single quote so a name can sit inside a quoted filter literal, for
            // example O'Neil becomes O''Neil; null yields an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        private void RefreshCombo()
        {
            // The empty filter loads all groups; selecting the first one lets
            // cmb_SelectedIndexChanged rebuild the checklist for it.
            cmb.EditValue = string.Empty;
            List<PrintServer.Model.Group> groups = PrintServer.BLL.GroupBLL.GetListArray(string.Empty);
            cmb.Properties.Items.Clear();
            cmb.Properties.Items.AddRange(groups);
            if (cmb.Properties.Items.Count > 0)
            {
                cmb.SelectedIndex = 0;
            }
        }
       
        private void RefreshPrinter()
        {
            lst.Items.Clear();
            // Every installed printer starts unchecked, and the rest returns early when no group
            // is selected, leaving all boxes clear.
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                lst.Items.Add(printer, false);
            }
            if (cmb.SelectedItem == null)
            {
                return;
            }
            PrintServer.Model.Group group = cmb.SelectedItem as PrintServer.Model.Group;
            if (group == null)
            {
                return;
            }

            List<PrintServer.Model.GroupPrinter> printers = PrintServer.BLL.GroupPrinterBLL.GetListArray("GroupID="+ group.GroupID.ToString());
            foreach (PrintServer.Model.GroupPrinter p in printers)
            {
                bool printerExist = false;
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in lst.Items)
                {
                    // Names match ignoring case and outer spaces, so a stored "hp1 " ticks the
                    // installed "HP1".
                    if (p.Printer.ToUpper().Trim() == item.Value.ToString().ToUpper().Trim())
                    {
                        item.CheckState = CheckState.Checked;
                        printerExist = true;
                        break;
                    }
                }
                if (!printerExist)
                {
                    // A member that is no longer installed is added ticked but disabled, so the
                    // counts in btnAdd and the sync in btnModify skip it.
                    lst.Items.Add(p.Printer.Trim(), CheckState.Checked, false);
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

       

        private void cmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshPrinter();
        }

        private int GetSelectedPrinterCount()
        {
            int count = 0;
            for (int i = 0; i < lst.Items.Count; i++)
            {
                // Disabled items are stale members from RefreshPrinter and are never counted.
                if (lst.Items[i].Enabled
                    && lst.Items[i].CheckState == CheckState.Checked)
                {
                    count++;
                }
            }
            return count;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The checks run in order: no printer, only one printer, empty name, the reserved
            // default-printer name, then an existing group of that name; each warns and stops.
            int checkedCount = GetSelectedPrinterCount();
            if (checkedCount == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(RES_SELECT_PRINTER_PLEASE, RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            if (checkedCount == 1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(RES_SELECT_TWO_PRINTER_ATLEAST, RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            if (cmb.Text.Trim() == string.Empty)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(RES_INPUT_PRINTGROUP_NAME_PLEASE, RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                cmb.Focus();
                return;
            }

            // The reserved name is the localized RES_DEFAULT_PRINTER, so the forbidden word
            // follows the current language.
            if (cmb.Text.Trim() == RES_DEFAULT_PRINTER)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(RES_CANT_USE_DEFAULT_PRINTNAME.Replace("{0}", RES_DEFAULT_PRINTER), RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                cmb.Focus();
                return;
            }

            if (PrintServer.BLL.GroupBLL.Exists("GroupName='" + Quote(cmb.Text.Trim()) + "'"))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(RES_PRINTER_EXIST, RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                cmb.Focus();
                return;
            }

            PrintServer.Model.Group g = new PrintServer.Model.Group();
            g.GroupName = cmb.Text;
            if (PrintServer.BLL.GroupBLL.Add(g))
            {
                // The group is read back by name so g carries the GroupID used for each member row
                // below.
                g = PrintServer.BLL.GroupBLL.GetModel("GroupName='" + Quote(g.GroupName) + "'");
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in lst.Items)
                {
                    if (item.Enabled
                        && item.CheckState == CheckState.Checked)
                    {
                        PrintServer.BLL.GroupPrinterBLL.Add(new PrintServer.Model.GroupPrinter() { Printer = item.Value.ToString().Trim(), GroupID = g.GroupID });
                    }
                }
                // Members are written only if the group row was added, and refreshing the combo
                // reselects the first group.
                isPrinterGroupChanged = true;
                RefreshCombo();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (cmb.SelectedIndex == -1)
            {
                return;
            }
            if (DevExpress.XtraEditors.XtraMessageBox.Show(RES_ARE_YOU_WANT_TO_DELETE_THE_PRINTGROUP, RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            PrintServer.Model.Group group = cmb.SelectedItem as PrintServer.Model.Group;
            if (group == null)
            {
                return;
            }
            // Member rows go first, then the group row; the combo is reloaded and the flag set
            // only when the group delete returns true.
            PrintServer.BLL.GroupPrinterBLL.Delete(group.GroupID);
            if (PrintServer.BLL.GroupBLL.Delete(group.GroupID))
            {
                RefreshCombo();
                isPrinterGroupChanged = true;
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            if (cmb.SelectedIndex == -1)
            {
                return;
            }
            PrintServer.Model.Group group = cmb.SelectedItem as PrintServer.Model.Group;
            if (group == null)
            {
                return;
            }

            PrintServer.BLL.GroupPrinterBLL.GetListArray(" GroupID=" + group.GroupID.ToString());

            // Each enabled item is synced on its own: a ticked printer with no row gets one, an
            // unticked printer with a row loses it, and ticked printers that already have rows are
            // left as they are. For example, with A and B stored and A ticked, B unticked and C
            // ticked, B's row is deleted and C's row is added.
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in lst.Items)
            {
                if (item.Enabled)
                {
                    if (item.CheckState == CheckState.Checked)
                    {
                        if (!PrintServer.BLL.GroupPrinterBLL.Exists("GroupID=" + group.GroupID + " and Printer='" + Quote(item.Value.ToString().Trim()) + "'"))
                        {
                            PrintServer.BLL.GroupPrinterBLL.Add(new PrintServer.Model.GroupPrinter() { GroupID = group.GroupID, Printer = item.Value.ToString().Trim() });
                        }
                    }
                    else if (item.CheckState == CheckState.Unchecked)
                    {
                        if (PrintServer.BLL.GroupPrinterBLL.Exists("GroupID=" + group.GroupID + " and Printer='" + Quote(item.Value.ToString().Trim()) + "'"))
                        {
                            PrintServer.BLL.GroupPrinterBLL.Delete("GroupID=" + group.GroupID + " and Printer='" + Quote(item.Value.ToString().Trim()) + "'");
                        }
                    }
                }
            }
            // This is set even when no row changed.
            isPrinterGroupChanged = true;
        }
    }
}
