/*
 * Edits which printer or printer group and which paper each film size is sent to, for each imaging
 * device and print type, and saves those choices through PrintSettingBLL. Load fills twelve
 * printer lists with a default-printer entry, the installed printers and, in the higher edition,
 * the printer groups. Selecting a device or a print type reads that pair's saved rows and selects
 * the matching printer and paper in each film-size row. Each printer list's SelectedIndexChanged
 * handler rebuilds its paired paper list, either from the chosen printer's paper sizes or from the
 * sizes all printers of a group share, so a row's printer must be chosen before its paper. Save
 * writes all twelve rows back as update-or-insert, and the LUT, group, paper-source, offset and
 * delete actions report back to the caller through latched Is* flags and relayed LUT events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using PrintServer.BLL;
using PrintServer.Model;
using PrintServer.Utility;
using DevExpress.XtraEditors;

namespace PrintServer {
    public partial class FrmModality : XtraForm {
        #region "Language"
        /// <summary>
        /// Current language code. It starts empty, so the first assignment of any non-empty code
        /// through Lang triggers SetLanguage.
        /// </summary>
        private string lang = string.Empty;

        /// <summary>
        /// The language is applied again only when the value changes, so assigning the same code
        /// twice does nothing and assigning an empty string first never runs UpdateUI. Set it
        /// before the form loads: Load copies RES_DEFAULT_PRINTER into every printer list, and the
        /// printer handlers compare the selected text against the field's current value, so both
        /// texts must come from the same language.
        /// </summary>
        public string Lang {
            get { return lang; }
            set {
                if (lang != value) {
                    lang = value;
                    SetLanguage();
                }
            }
        }

        /// <summary>
        /// Chooses the UI culture and reloads every localized text from resources. Only two codes
        /// are accepted; anything else, including a blank value, falls back to zh-CHS. For example
        /// Lang = "fr-FR" fails both comparisons and gives zh-CHS, while "en-gb" passes the
        /// upper-cased test and is kept as the caller wrote it.
        /// </summary>
        private void SetLanguage() {
            string lan = string.Empty;
            lan = lang.Trim();
            if (lang.Trim() == string.Empty) {
                lan = "zh-CHS";
            }
            // The test upper-cases before comparing, so the accepted codes match in any letter
            // case; only unrecognized codes are replaced.
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB") {
                lan = "zh-CHS";
            }

            // The culture must be set before UpdateUI, because ResourceManager.GetString looks up
            // strings for the current thread's UI culture. This assignment also changes the
            // culture for anything run later on this UI thread.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lan);
            UpdateUI();
        }

        /// <summary>
        /// Reads this form's resource strings for the culture chosen in SetLanguage. It overwrites
        /// the button, label, group and window captions, and also the message and default-entry
        /// strings held in the RES_ fields. Controls not listed here, such as the film-size labels
        /// and the LUT and delete buttons, keep their designer text.
        /// </summary>
        private void UpdateUI() {
            System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(FrmModality));

            this.btnSave.Text = res.GetString("btnSave.Text");
            this.btnCancel.Text = res.GetString("btnCancel.Text");
            this.btnPaperSource.Text = res.GetString("btnPaperSource.Text");
            this.btnGroup.Text = res.GetString("btnGroup.Text");
            this.btnOffset.Text = res.GetString("btnOffset.Text");
            this.lblFilmSize.Text = res.GetString("lblFilmSize.Text");
            this.lblModality.Text = res.GetString("lblModality.Text");
            this.lblPaper.Text = res.GetString("lblPaper.Text");
            this.lblPrinter.Text = res.GetString("lblPrinter.Text");
            this.lblPrintType.Text = res.GetString("lblPrintType.Text");
            this.grpPrintSetting.Text = res.GetString("grpPrintSetting.Text");
            this.Text = res.GetString("this.Text");

            // The RES_ fields feed the message boxes and the default printer and paper entries, so
            // from here on the printer handlers compare against the new language's text.
            RES_INFOMATION = res.GetString("RES_INFOMATION");
            RES_DEFAULT_PRINTER = res.GetString("RES_DEFAULT_PRINTER");
            RES_DEFAULT_PAPER = res.GetString("RES_DEFAULT_PAPER");
            RES_SELECT_MODALITY_FIRST = res.GetString("RES_SELECT_MODALITY_FIRST");
            RES_ARE_YOU_WANT_TO_DELETE_MODALITY = res.GetString("RES_ARE_YOU_WANT_TO_DELETE_MODALITY");
        }
        #endregion"Language"

        /// <summary>
        /// These are the fallback texts used until UpdateUI replaces them from resources.
        /// RES_DEFAULT_PRINTER and RES_DEFAULT_PAPER serve both as list entries and as saved
        /// values, so their exact text matters when saved rows are matched on load.
        /// </summary>
        private string RES_INFOMATION = "提示";
        private string RES_DEFAULT_PRINTER = "默认打印机";
        private string RES_DEFAULT_PAPER = "默认纸张";
        private string RES_SELECT_MODALITY_FIRST = "请先选择设备标识！";
        private string RES_ARE_YOU_WANT_TO_DELETE_MODALITY = "确定要删除当前选择的设备吗？";

        /// <summary>
        /// Printer groups, loaded once in Load and appended after the installed printers in each
        /// printer list. A list item is therefore either a printer-name string or a Group object,
        /// and the printer handlers tell the two apart by type.
        /// </summary>
        private List<Group> lsGroups = new List<Group>();

        //父窗口的边界。
        private Rectangle parentBound = new Rectangle();

        /// <summary>
        /// Only builds the controls; the lists are filled in Load, not here.
        /// </summary>
        public FrmModality() {
            InitializeComponent();
        }

        /// <summary>
        /// Resets each printer list to its first entry, which Load makes the default-printer entry.
        /// Clearing to -1 first makes the list's SelectedIndexChanged run even when it is already at
        /// index 0, so the paired paper list is rebuilt and the default paper selected. The count
        /// checks skip lists that are still empty. The method is used when a device has no saved rows for the print type and when
        /// the last device is deleted.
        /// </summary>
        private void SetCmbSelectIndex() {
            if (this.cmb17INX17IN_Printer.Properties.Items.Count > 0) {
                this.cmb17INX17IN_Printer.SelectedIndex = -1;
                this.cmb17INX17IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb14INX17IN_Printer.Properties.Items.Count > 0) {
                this.cmb14INX17IN_Printer.SelectedIndex = -1;
                this.cmb14INX17IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb13INX17IN_Printer.Properties.Items.Count > 0) {
                this.cmb13INX17IN_Printer.SelectedIndex = -1;
                this.cmb13INX17IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb14INX14IN_Printer.Properties.Items.Count > 0) {
                this.cmb14INX14IN_Printer.SelectedIndex = -1;
                this.cmb14INX14IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb11INX14IN_Printer.Properties.Items.Count > 0) {
                this.cmb11INX14IN_Printer.SelectedIndex = -1;
                this.cmb11INX14IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb10INX14IN_Printer.Properties.Items.Count > 0) {
                this.cmb10INX14IN_Printer.SelectedIndex = -1;
                this.cmb10INX14IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb10INX12IN_Printer.Properties.Items.Count > 0) {
                this.cmb10INX12IN_Printer.SelectedIndex = -1;
                this.cmb10INX12IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb8_5INX11IN_Printer.Properties.Items.Count > 0) {
                this.cmb8_5INX11IN_Printer.SelectedIndex = -1;
                this.cmb8_5INX11IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb8INX10IN_Printer.Properties.Items.Count > 0) {
                this.cmb8INX10IN_Printer.SelectedIndex = -1;
                this.cmb8INX10IN_Printer.SelectedIndex = 0;
            }

            if (this.cmb8INX12IN_Printer.Properties.Items.Count > 0) {
                this.cmb8INX12IN_Printer.SelectedIndex = -1;
                this.cmb8INX12IN_Printer.SelectedIndex = 0;
            }

            if (this.cmbA3_Printer.Properties.Items.Count > 0) {
                this.cmbA3_Printer.SelectedIndex = -1;
                this.cmbA3_Printer.SelectedIndex = 0;
            }

            if (this.cmbA4_Printer.Properties.Items.Count > 0) {
                this.cmbA4_Printer.SelectedIndex = -1;
                this.cmbA4_Printer.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shared handler for the device list and, through the designer wiring, for the print-type
        /// list, so changing either reloads the saved settings for that device and type. It queries
        /// PrintSettingBLL with a filter built from the trimmed print-type text, with single quotes
        /// doubled, and the device's numeric ID. No rows means defaults for every film size.
        /// Otherwise each row updates only the film-size row it names, and rows with a film size
        /// outside the twelve cases are ignored.
        /// </summary>
        private void cmbModality_SelectedIndexChanged(object sender, EventArgs e) {
            // There is no selection after the list is cleared or the selected device is removed,
            // so there is nothing to load.
            if (this.cmbModality.SelectedIndex == -1) {
                return;
            }

            // Load adds Modality objects directly, so any other item is treated like no selection.
            Modality srcM = this.cmbModality.SelectedItem as Modality;

            if (srcM == null) {
                return;
            }
            // For print type Color and device ID 7, the filter reads PrintType='Color' and
            // PrintSetting.modalityid=7. A quote typed into the print-type text would be doubled
            // to '' and so stay inside the literal.
            List<PrintSetting> lds = PrintSettingBLL.GetListArray("PrintType=\'" + this.cmbPrintType.Text.Trim().Replace("'", "''") + "\' and PrintSetting.modalityid=" + srcM.ModalityID.ToString());
            // Nothing is saved for this device and type, so the rows fall back to the default
            // printer and paper instead of showing the previous device's choices.
            if (lds.Count == 0) {
                SetCmbSelectIndex();
                return;
            }

            // In every case, matching is done on trimmed, upper-cased text against each item's
            // ToString. A stored name that differs from the list item only in case or surrounding
            // spaces still matches.
            foreach (PrintSetting ds in lds) {
                switch (ds.FilmSize) {
                    case "17INX17IN":
                        // Clearing to -1 first makes the later assignment raise
                        // SelectedIndexChanged even when the stored printer is already selected,
                        // so the paper list is rebuilt for it. If no printer matches, the
                        // selection stays at -1 and the paper list stays as the -1 step left it,
                        // so the paper loop below finds nothing to select.
                        this.cmb17INX17IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb17INX17IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb17INX17IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb17INX17IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb17INX17IN.Properties.Items.Count; i++) {
                            // The printer handler has just rebuilt this paper list, with the
                            // default-paper entry first and already selected. If the stored paper
                            // is not offered by the printer, that default stays selected.
                            if (ds.Paper.Trim().ToUpper() == this.cmb17INX17IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb17INX17IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "14INX17IN":
                        // Same clear-then-match steps for the 14INX17IN row, which is the top
                        // visible row of the group box.
                        this.cmb14INX17IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb14INX17IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb14INX17IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb14INX17IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb14INX17IN.Properties.Items.Count; i++) {
                            // Paper is matched only against the list the printer handler built for
                            // the stored printer, so a paper saved for a different printer is not
                            // restored.
                            if (ds.Paper.Trim().ToUpper() == this.cmb14INX17IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb14INX17IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "13INX17IN":
                        // 13INX17IN row: the same two-step restore, printer first and then paper.
                        this.cmb13INX17IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb13INX17IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb13INX17IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb13INX17IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb13INX17IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb13INX17IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb13INX17IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "14INX14IN":
                        // 14INX14IN row. Because the printer must be selected before the paper
                        // list exists, this order cannot be swapped.
                        this.cmb14INX14IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb14INX14IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb14INX14IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb14INX14IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb14INX14IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb14INX14IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb14INX14IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "11INX14IN":
                        // 11INX14IN row, restored the same way.
                        this.cmb11INX14IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb11INX14IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb11INX14IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb11INX14IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb11INX14IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb11INX14IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb11INX14IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "10INX14IN":
                        // 10INX14IN row, restored the same way.
                        this.cmb10INX14IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb10INX14IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb10INX14IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb10INX14IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb10INX14IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb10INX14IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb10INX14IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "10INX12IN":
                        // 10INX12IN row, restored the same way.
                        this.cmb10INX12IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb10INX12IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb10INX12IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb10INX12IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb10INX12IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb10INX12IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb10INX12IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "8_5INX11IN":
                        // The 8_5INX11IN film size is matched by its literal text with the
                        // underscore, the same text btnSave_Click stores.
                        this.cmb8_5INX11IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb8_5INX11IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb8_5INX11IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb8_5INX11IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb8_5INX11IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb8_5INX11IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb8_5INX11IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "8INX10IN":
                        // 8INX10IN row, restored the same way.
                        this.cmb8INX10IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb8INX10IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb8INX10IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb8INX10IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb8INX10IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb8INX10IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb8INX10IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "8INX12IN":
                        // 8INX12IN row, restored the same way.
                        this.cmb8INX12IN_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmb8INX12IN_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmb8INX12IN_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb8INX12IN_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmb8INX12IN.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmb8INX12IN.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmb8INX12IN.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "A3":
                        // A3 and A4 rows use the short film-size names, which are also the texts
                        // they are saved under.
                        this.cmbA3_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmbA3_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmbA3_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmbA3_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmbA3.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmbA3.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmbA3.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                    case "A4":
                        // A4 is the last case. A row whose film size matches none of the cases
                        // falls through the switch and changes nothing.
                        this.cmbA4_Printer.SelectedIndex = -1;
                        for (int i = 0; i < this.cmbA4_Printer.Properties.Items.Count; i++) {
                            if (ds.Printer.Trim().ToUpper() == this.cmbA4_Printer.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmbA4_Printer.SelectedIndex = i;
                                break;
                            }
                        }
                        //fill paper
                        for (int i = 0; i < this.cmbA4.Properties.Items.Count; i++) {
                            if (ds.Paper.Trim().ToUpper() == this.cmbA4.Properties.Items[i].ToString().Trim().ToUpper()) {
                                this.cmbA4.SelectedIndex = i;
                                break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the 17INX17IN paper list whenever its printer selection changes. Empty text
        /// clears the papers. A Group item lists the default-paper entry plus the papers all
        /// printers in the group share. Any other item is a printer name, and the default-printer
        /// entry leaves PrintDocument on the system default printer. The default-paper entry always
        /// comes first and is then selected. These controls are hidden in the designer but are
        /// still filled, restored and saved.
        /// </summary>
        private void cmb17INX17IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            // This case is reached when the load handler clears the selection to -1 before
            // matching. The paper list is emptied so no paper from another printer stays
            // selectable.
            if (this.cmb17INX17IN_Printer.Text == string.Empty) {
                this.cmb17INX17IN.Text = string.Empty;
                this.cmb17INX17IN.Properties.Items.Clear();
                return;
            }

            // The test compares exact types rather than using is, so only Group items take the
            // group branch. Installed printers arrive as strings from InstalledPrinters.
            if (this.cmb17INX17IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb17INX17IN.Properties.Items.Clear();
                this.cmb17INX17IN.Text = string.Empty;
                this.cmb17INX17IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                // For a group, the sizes shared by its member printers are the only source of
                // paper names.
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb17INX17IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb17INX17IN.Properties.Items.Add(ps.PaperName);
                }
                // This check always passes once the default-paper entry has been added. Index 0,
                // that entry, is selected, so every printer change resets the paper to default.
                if (this.cmb17INX17IN.Properties.Items.Count > 0) {
                    this.cmb17INX17IN.SelectedIndex = 0;
                }
            }
            else {
                // A new PrintDocument targets the system default printer, so leaving PrinterName
                // unset is how the default-printer entry is served. The document is disposed once
                // the sizes are copied.
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb17INX17IN.Properties.Items.Clear();
                    // The comparison is case-insensitive against the current RES_DEFAULT_PRINTER,
                    // the same text Load put at index 0.
                    if (this.cmb17INX17IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb17INX17IN_Printer.Text;
                    }
                    this.cmb17INX17IN.Text = string.Empty;
                    this.cmb17INX17IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    // Sizes are read from the printer just named, and only the names are kept, so
                    // the paper is saved and matched by name.
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb17INX17IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb17INX17IN.Properties.Items.Count > 0) {
                        this.cmb17INX17IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the paper sizes that every printer of the group offers, keeping the first
        /// printer's PaperSize objects in their order. Printers come from the GroupPrinterBLL rows
        /// for the group ID, and one PrintDocument is reused by switching PrinterName for each row.
        /// Names are compared trimmed and case-insensitively. Example with printers P1 [A4, Letter,
        /// A3], P2 [a4, A3] and P3 [A4]: A4 is found in both other lists, so matchCount is 2, which
        /// equals Count - 1, and A4 is kept. A3 is found only in P2, so matchCount is 1 and A3 is
        /// dropped. The result is [A4].
        /// </summary>
        private List<PaperSize> GetGroupPaperSize(int groupID) {
            List<PaperSize> ls = new List<PaperSize>();

            // The filter is built from the integer ID, so it holds only digits after GroupID=.
            List<GroupPrinter> lgp = GroupPrinterBLL.GetListArray(" GroupID=" + groupID);
            List<List<PaperSize>> lallOfps = new List<List<PaperSize>>();

            using (PrintDocument printDocument1 = new PrintDocument()) {
                foreach (GroupPrinter gp in lgp) {
                    // Reassigning the name makes the following PaperSizes read come from that
                    // printer.
                    printDocument1.PrinterSettings.PrinterName = gp.Printer;

                    List<PaperSize> lofps = new List<PaperSize>();
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        lofps.Add(ps);
                    }

                    // There is one list per group printer, in the order the rows were returned;
                    // index 0 is the reference printer whose sizes are tested.
                    lallOfps.Add(lofps);
                }

                if (lallOfps.Count > 0) {
                    foreach (PaperSize ps in lallOfps[0]) {
                        // Counts how many of the other printers offer this name.
                        int matchCount = 0;
                        for (int i = 1; i < lallOfps.Count; i++) {
                            for (int j = 0; j < lallOfps[i].Count; j++) {
                                if (ps.PaperName.Trim().ToUpper() == lallOfps[i][j].PaperName.Trim().ToUpper()) {
                                    matchCount++;
                                    // The loop stops at the first hit, so a printer that lists the
                                    // same name twice still counts once and matchCount never
                                    // exceeds Count - 1.
                                    break;
                                }
                            }
                        }

                        // matchCount equals Count - 1 only when every other printer matched. A
                        // name repeated within the first printer's own list is added once for each
                        // repeat.
                        if (matchCount == lallOfps.Count - 1) {
                            ls.Add(ps);
                        }
                    }
                }
            }

            return ls;
        }

        /// <summary>
        /// Same rebuild as the 17INX17IN handler, for the 14INX17IN row; a group selection offers
        /// only the sizes all of its printers share.
        /// </summary>
        private void cmb14INX17IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb14INX17IN_Printer.Text == string.Empty) {
                this.cmb14INX17IN.Text = string.Empty;
                this.cmb14INX17IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb14INX17IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb14INX17IN.Properties.Items.Clear();
                this.cmb14INX17IN.Text = string.Empty;
                this.cmb14INX17IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb14INX17IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb14INX17IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb14INX17IN.Properties.Items.Count > 0) {
                    this.cmb14INX17IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb14INX17IN.Properties.Items.Clear();
                    // The default-printer entry is recognized by text, so a real printer whose
                    // name equals that text would be read from the system default printer instead.
                    if (this.cmb14INX17IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb14INX17IN_Printer.Text;
                    }
                    this.cmb14INX17IN.Text = string.Empty;
                    this.cmb14INX17IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb14INX17IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb14INX17IN.Properties.Items.Count > 0) {
                        this.cmb14INX17IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 14INX14IN row.
        /// </summary>
        private void cmb14INX14IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb14INX14IN_Printer.Text == string.Empty) {
                this.cmb14INX14IN.Text = string.Empty;
                this.cmb14INX14IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb14INX14IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb14INX14IN.Properties.Items.Clear();
                this.cmb14INX14IN.Text = string.Empty;
                this.cmb14INX14IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb14INX14IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb14INX14IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb14INX14IN.Properties.Items.Count > 0) {
                    this.cmb14INX14IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb14INX14IN.Properties.Items.Clear();
                    if (this.cmb14INX14IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb14INX14IN_Printer.Text;
                    }
                    this.cmb14INX14IN.Text = string.Empty;
                    this.cmb14INX14IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb14INX14IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb14INX14IN.Properties.Items.Count > 0) {
                        this.cmb14INX14IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 11INX14IN row.
        /// </summary>
        private void cmb11INX14IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb11INX14IN_Printer.Text == string.Empty) {
                this.cmb11INX14IN.Text = string.Empty;
                this.cmb11INX14IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb11INX14IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb11INX14IN.Properties.Items.Clear();
                this.cmb11INX14IN.Text = string.Empty;
                this.cmb11INX14IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb11INX14IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb11INX14IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb11INX14IN.Properties.Items.Count > 0) {
                    this.cmb11INX14IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb11INX14IN.Properties.Items.Clear();
                    if (this.cmb11INX14IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb11INX14IN_Printer.Text;
                    }
                    this.cmb11INX14IN.Text = string.Empty;
                    this.cmb11INX14IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb11INX14IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb11INX14IN.Properties.Items.Count > 0) {
                        this.cmb11INX14IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 10INX14IN row.
        /// </summary>
        private void cmb10INX14IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb10INX14IN_Printer.Text == string.Empty) {
                this.cmb10INX14IN.Text = string.Empty;
                this.cmb10INX14IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb10INX14IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb10INX14IN.Properties.Items.Clear();
                this.cmb10INX14IN.Text = string.Empty;
                this.cmb10INX14IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb10INX14IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb10INX14IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb10INX14IN.Properties.Items.Count > 0) {
                    this.cmb10INX14IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb10INX14IN.Properties.Items.Clear();
                    if (this.cmb10INX14IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb10INX14IN_Printer.Text;
                    }
                    this.cmb10INX14IN.Text = string.Empty;
                    this.cmb10INX14IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb10INX14IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb10INX14IN.Properties.Items.Count > 0) {
                        this.cmb10INX14IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 10INX12IN row.
        /// </summary>
        private void cmb10INX12IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb10INX12IN_Printer.Text == string.Empty) {
                this.cmb10INX12IN.Text = string.Empty;
                this.cmb10INX12IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb10INX12IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb10INX12IN.Properties.Items.Clear();
                this.cmb10INX12IN.Text = string.Empty;
                this.cmb10INX12IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb10INX12IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb10INX12IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb10INX12IN.Properties.Items.Count > 0) {
                    this.cmb10INX12IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb10INX12IN.Properties.Items.Clear();
                    if (this.cmb10INX12IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb10INX12IN_Printer.Text;
                    }
                    this.cmb10INX12IN.Text = string.Empty;
                    this.cmb10INX12IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb10INX12IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb10INX12IN.Properties.Items.Count > 0) {
                        this.cmb10INX12IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 8_5INX11IN row.
        /// </summary>
        private void cmb8_5INX11IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb8_5INX11IN_Printer.Text == string.Empty) {
                this.cmb8_5INX11IN.Text = string.Empty;
                this.cmb8_5INX11IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb8_5INX11IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb8_5INX11IN.Properties.Items.Clear();
                this.cmb8_5INX11IN.Text = string.Empty;
                this.cmb8_5INX11IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb8_5INX11IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb8_5INX11IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb8_5INX11IN.Properties.Items.Count > 0) {
                    this.cmb8_5INX11IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb8_5INX11IN.Properties.Items.Clear();
                    if (this.cmb8_5INX11IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb8_5INX11IN_Printer.Text;
                    }
                    this.cmb8_5INX11IN.Text = string.Empty;
                    this.cmb8_5INX11IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb8_5INX11IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb8_5INX11IN.Properties.Items.Count > 0) {
                        this.cmb8_5INX11IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 8INX12IN row.
        /// </summary>
        private void cmb8INX12IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb8INX12IN_Printer.Text == string.Empty) {
                this.cmb8INX12IN.Text = string.Empty;
                this.cmb8INX12IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb8INX12IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb8INX12IN.Properties.Items.Clear();
                this.cmb8INX12IN.Text = string.Empty;
                this.cmb8INX12IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb8INX12IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb8INX12IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb8INX12IN.Properties.Items.Count > 0) {
                    this.cmb8INX12IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb8INX12IN.Properties.Items.Clear();
                    if (this.cmb8INX12IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb8INX12IN_Printer.Text;
                    }
                    this.cmb8INX12IN.Text = string.Empty;
                    this.cmb8INX12IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb8INX12IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb8INX12IN.Properties.Items.Count > 0) {
                        this.cmb8INX12IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the 8INX10IN row.
        /// </summary>
        private void cmb8INX10IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb8INX10IN_Printer.Text == string.Empty) {
                this.cmb8INX10IN.Text = string.Empty;
                this.cmb8INX10IN.Properties.Items.Clear();
                return;
            }

            if (this.cmb8INX10IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb8INX10IN.Properties.Items.Clear();
                this.cmb8INX10IN.Text = string.Empty;
                this.cmb8INX10IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb8INX10IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb8INX10IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb8INX10IN.Properties.Items.Count > 0) {
                    this.cmb8INX10IN.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb8INX10IN.Properties.Items.Clear();
                    if (this.cmb8INX10IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb8INX10IN_Printer.Text;
                    }
                    this.cmb8INX10IN.Text = string.Empty;
                    this.cmb8INX10IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb8INX10IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb8INX10IN.Properties.Items.Count > 0) {
                        this.cmb8INX10IN.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the A3 row.
        /// </summary>
        private void cmbA3_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmbA3_Printer.Text == string.Empty) {
                this.cmbA3.Text = string.Empty;
                this.cmbA3.Properties.Items.Clear();
                return;
            }

            if (this.cmbA3_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmbA3.Properties.Items.Clear();
                this.cmbA3.Text = string.Empty;
                this.cmbA3.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmbA3_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmbA3.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmbA3.Properties.Items.Count > 0) {
                    this.cmbA3.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmbA3.Properties.Items.Clear();
                    if (this.cmbA3_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmbA3_Printer.Text;
                    }
                    this.cmbA3.Text = string.Empty;
                    this.cmbA3.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmbA3.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmbA3.Properties.Items.Count > 0) {
                        this.cmbA3.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same rebuild for the A4 row, the bottom row of the group box.
        /// </summary>
        private void cmbA4_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmbA4_Printer.Text == string.Empty) {
                this.cmbA4.Text = string.Empty;
                this.cmbA4.Properties.Items.Clear();
                return;
            }

            if (this.cmbA4_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmbA4.Properties.Items.Clear();
                this.cmbA4.Text = string.Empty;
                this.cmbA4.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmbA4_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmbA4.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmbA4.Properties.Items.Count > 0) {
                    this.cmbA4.SelectedIndex = 0;
                }
            }
            else {
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmbA4.Properties.Items.Clear();
                    if (this.cmbA4_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmbA4_Printer.Text;
                    }
                    this.cmbA4.Text = string.Empty;
                    this.cmbA4.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmbA4.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmbA4.Properties.Items.Count > 0) {
                        this.cmbA4.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row per film size for the selected device and print type: all twelve every
        /// time, including the hidden 17INX17IN row. Each block asks PrintSettingBLL.Exists about
        /// the device, film size and trimmed print type, then updates that row or adds a new one
        /// from a fresh PrintSetting. Printer and paper are stored as their displayed text, so the
        /// default entries are saved as the current RES_DEFAULT_PRINTER and RES_DEFAULT_PAPER
        /// strings, the form the load handler matches back. There is no try block, so an exception
        /// from a BLL call stops the save partway, with earlier film sizes already written and the
        /// flag not set.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            // Nothing is written without a device. Focus returns to the device list so it can be
            // chosen.
            if (this.cmbModality.SelectedIndex == -1) {
                XtraMessageBox.Show(RES_SELECT_MODALITY_FIRST, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.cmbModality.Focus();
                return;
            }

            Modality srcM = this.cmbModality.SelectedItem as Modality;
            // Each block below replaces this object before use, so no value carries over from one
            // film size to the next.
            PrintSetting ds = new PrintSetting();//当前要保存的数据对象

            //17INX17IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "17INX17IN", this.cmbPrintType.Text.Trim())) {
                // The row already exists for this device, film size and print type, so it is
                // updated from a fresh object that carries those keys and the current texts.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "17INX17IN";
                ds.Paper = this.cmb17INX17IN.Text;
                ds.Printer = this.cmb17INX17IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                // There is no row yet, so one is added. After the first save of a device and type,
                // every later save takes the update path.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "17INX17IN";
                ds.Paper = this.cmb17INX17IN.Text;
                ds.Printer = this.cmb17INX17IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //17INX17IN->End

            //14INX17IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "14INX17IN", this.cmbPrintType.Text.Trim())) {
                // The print type is part of the key, so Grayscale and Color settings for the same
                // film size are kept as separate rows.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "14INX17IN";
                ds.Paper = this.cmb14INX17IN.Text;
                ds.Printer = this.cmb14INX17IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                // The paper text may be empty when the printer list has no selection, and it is
                // saved as it is.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "14INX17IN";
                ds.Paper = this.cmb14INX17IN.Text;
                ds.Printer = this.cmb14INX17IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //14INX17IN->End

            //13INX17IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "13INX17IN", this.cmbPrintType.Text.Trim())) {
                // 13INX17IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "13INX17IN";
                ds.Paper = this.cmb13INX17IN.Text;
                ds.Printer = this.cmb13INX17IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "13INX17IN";
                ds.Paper = this.cmb13INX17IN.Text;
                ds.Printer = this.cmb13INX17IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //13INX17IN->End

            //14INX14IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "14INX14IN", this.cmbPrintType.Text.Trim())) {
                // 14INX14IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID =srcM.ModalityID;
                ds.FilmSize = "14INX14IN";
                ds.Paper = this.cmb14INX14IN.Text;
                ds.Printer = this.cmb14INX14IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "14INX14IN";
                ds.Paper = this.cmb14INX14IN.Text;
                ds.Printer = this.cmb14INX14IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //14INX14IN->End

            //11INX14IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "11INX14IN", this.cmbPrintType.Text.Trim())) {
                // 11INX14IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "11INX14IN";
                ds.Paper = this.cmb11INX14IN.Text;
                ds.Printer = this.cmb11INX14IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "11INX14IN";
                ds.Paper = this.cmb11INX14IN.Text;
                ds.Printer = this.cmb11INX14IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //11INX14IN->End

            //10INX14IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "10INX14IN", this.cmbPrintType.Text.Trim())) {
                // 10INX14IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "10INX14IN";
                ds.Paper = this.cmb10INX14IN.Text;
                ds.Printer = this.cmb10INX14IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "10INX14IN";
                ds.Paper = this.cmb10INX14IN.Text;
                ds.Printer = this.cmb10INX14IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //10INX14IN->End

            //10INX12IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "10INX12IN", this.cmbPrintType.Text.Trim())) {
                // 10INX12IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "10INX12IN";
                ds.Paper = this.cmb10INX12IN.Text;
                ds.Printer = this.cmb10INX12IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "10INX12IN";
                ds.Paper = this.cmb10INX12IN.Text;
                ds.Printer = this.cmb10INX12IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }

            //10INX12IN->End

            //8_5INX11IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "8_5INX11IN", this.cmbPrintType.Text.Trim())) {
                // The 8_5INX11IN key must stay spelled exactly like the load handler's case label,
                // or saved rows would no longer be restored.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "8_5INX11IN";
                ds.Paper = this.cmb8_5INX11IN.Text;
                ds.Printer = this.cmb8_5INX11IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "8_5INX11IN";
                ds.Paper = this.cmb8_5INX11IN.Text;
                ds.Printer = this.cmb8_5INX11IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //8_5INX11IN->End

            //8INX10IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "8INX10IN", this.cmbPrintType.Text.Trim())) {
                // 8INX10IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "8INX10IN";
                ds.Paper = this.cmb8INX10IN.Text;
                ds.Printer = this.cmb8INX10IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "8INX10IN";
                ds.Paper = this.cmb8INX10IN.Text;
                ds.Printer = this.cmb8INX10IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //8INX10IN->End

            //8INX12IN->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "8INX12IN", this.cmbPrintType.Text.Trim())) {
                // 8INX12IN: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "8INX12IN";
                ds.Paper = this.cmb8INX12IN.Text;
                ds.Printer = this.cmb8INX12IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "8INX12IN";
                ds.Paper = this.cmb8INX12IN.Text;
                ds.Printer = this.cmb8INX12IN_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //8INX12IN->End

            //A3->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "A3", this.cmbPrintType.Text.Trim())) {
                // A3: same update-or-add pair.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "A3";
                ds.Paper = this.cmbA3.Text;
                ds.Printer = this.cmbA3_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "A3";
                ds.Paper = this.cmbA3.Text;
                ds.Printer = this.cmbA3_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //A3->End

            //A4->Start
            if (PrintSettingBLL.Exists(srcM.ModalityID, "A4", this.cmbPrintType.Text.Trim())) {
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "A4";
                ds.Paper = this.cmbA4.Text;
                ds.Printer = this.cmbA4_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Update(ds);
            }
            else {
                // This is the last block. After it the form sets isPrintSettingChanged, which
                // stays true for this instance unless the caller resets IsPrintSettingChanged.
                ds = new PrintSetting();
                ds.ModalityID = srcM.ModalityID;
                ds.FilmSize = "A4";
                ds.Paper = this.cmbA4.Text;
                ds.Printer = this.cmbA4_Printer.Text;
                ds.PrintType = this.cmbPrintType.Text.Trim();
                PrintSettingBLL.Add(ds);
            }
            //A4->End
            isPrintSettingChanged = true;
        }

        /// <summary>
        /// Sets the cancel result and hides the form instead of disposing it, so this instance,
        /// with its Is* flags, stays readable after the dialog ends.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        //属性：父窗口的边界。
        public Rectangle ParentBound {
            // Stored for the caller; this form passes its own location and size to FrmLUT instead.
            get {
                return this.parentBound;
            }
            set {
                this.parentBound = value;
            }
        }

        /// <summary>
        /// Fills the lists in a fixed order: groups, devices, then for every printer list the
        /// default-printer entry, the installed printers and the groups. The default entry must be
        /// added first, because SetCmbSelectIndex relies on index 0 being that entry. Selecting the
        /// first device comes last, so its saved settings overwrite those defaults.
        /// </summary>
        private void FrmModality_Load(object sender, EventArgs e) {
            #region"Load Control"
            // An empty filter string is passed to load the groups; the same list object is shared
            // by all twelve printer lists.
            this.lsGroups = GroupBLL.GetListArray(string.Empty);

            #region Load Modality
            List<Modality> lm = ModalityBLL.GetListArray(string.Empty);
            // Outside the higher edition only the first four devices are kept. Counting down from
            // the end removes indices Count-1 down to 4, so six devices lose indices 5 and 4. With
            // four devices or fewer the loop does nothing.
            if (!Verify.IsHightEdition) {
                for (int i = lm.Count - 1; i >= 4; i--) {
                    lm.RemoveAt(i);
                }
            }
            this.cmbModality.Properties.Items.Clear();
            // Modality objects go in directly, and the handlers cast SelectedItem back to
            // Modality.
            this.cmbModality.Properties.Items.AddRange(lm);
            #endregion

            #region Load Printer
            // Each list gets the default-printer entry first, using the RES_DEFAULT_PRINTER text
            // current at load time.
            this.cmb17INX17IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb14INX17IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb13INX17IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb14INX14IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb11INX14IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb10INX14IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb10INX12IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb8INX12IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb8INX10IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmb8_5INX11IN_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmbA3_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);
            this.cmbA4_Printer.Properties.Items.Add(RES_DEFAULT_PRINTER);

            // InstalledPrinters is read once, and the same collection is added to all twelve
            // lists, so every row offers the same printers in the same order.
            PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
            this.cmb17INX17IN_Printer.Properties.Items.AddRange(printers);
            this.cmb14INX17IN_Printer.Properties.Items.AddRange(printers);
            this.cmb13INX17IN_Printer.Properties.Items.AddRange(printers);
            this.cmb14INX14IN_Printer.Properties.Items.AddRange(printers);
            this.cmb11INX14IN_Printer.Properties.Items.AddRange(printers);
            this.cmb10INX14IN_Printer.Properties.Items.AddRange(printers);
            this.cmb10INX12IN_Printer.Properties.Items.AddRange(printers);
            this.cmb8INX10IN_Printer.Properties.Items.AddRange(printers);
            this.cmb8INX12IN_Printer.Properties.Items.AddRange(printers);
            this.cmb8_5INX11IN_Printer.Properties.Items.AddRange(printers);
            this.cmbA3_Printer.Properties.Items.AddRange(printers);
            this.cmbA4_Printer.Properties.Items.AddRange(printers);

            // Groups are offered only in the higher edition and only when some exist. They follow
            // the printers, and their item type decides which branch the printer handlers take.
            if (lsGroups.Count > 0&&Verify.IsHightEdition) {
                this.cmb17INX17IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb14INX17IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb13INX17IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb14INX14IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb11INX14IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb10INX14IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb10INX12IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb8INX10IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb8INX12IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmb8_5INX11IN_Printer.Properties.Items.AddRange(lsGroups);
                this.cmbA3_Printer.Properties.Items.AddRange(lsGroups);
                this.cmbA4_Printer.Properties.Items.AddRange(lsGroups);
            }
            #endregion

            #region Load Modality Printer Paper
            // Gives every row the default printer and paper before any device is chosen, so rows
            // without saved settings still show defaults.
            SetCmbSelectIndex();

            if (this.cmbModality.Properties.Items.Count > 0) {
                // Raises cmbModality_SelectedIndexChanged, which lays the first device's saved
                // rows over the defaults for the current print type, Grayscale as set in the
                // designer.
                this.cmbModality.SelectedIndex = 0;
            }
            #endregion Load Modality Printer Paper

            // Group and paper-source editing is offered only in the higher edition, matching the
            // group entries left out of the printer lists above.
            if(!Verify.IsHightEdition){
                this.btnGroup.Visible = false;
                this.btnPaperSource.Visible = false;

                this.btnGroup.Text = string.Empty;
                this.btnPaperSource.Text = string.Empty;

            }
            #endregion"Load Control"

        }

        /// <summary>
        /// The folder handed to FrmLUT; it keeps this fixed default until the caller assigns
        /// another.
        /// </summary>
        private string _dataSavePath = @"d:\PrintData";

        public string DataSavePath {
            get {
                return _dataSavePath;
            }
            // Assigning the same value does nothing, and no path check is made here.
            set {
                if (_dataSavePath != value) {
                    _dataSavePath = value;
                }
            }
        }

        /// <summary>
        /// Opens the LUT dialog for the selected device. The dialog receives the data folder, the
        /// device's IP and AE title through LoadImages, the device itself, the language and this
        /// form's bounds. Its LUT selected and deleted events are routed to this form while the
        /// dialog is open.
        /// </summary>
        private void btnLut_Click(object sender, EventArgs e) {
            Modality srcM = this.cmbModality.SelectedItem as Modality;

            // Without a selected device there is nothing to pass to the dialog, so the click does
            // nothing.
            if (srcM == null) {
                return;
            }

            using (FrmLUT frmLut = new FrmLUT()) {
                frmLut.DataSavePath = this.DataSavePath;
                frmLut.LoadImages(srcM.IP, srcM.AETitle);
                frmLut.Modality = srcM;
                frmLut.Lang = this.lang;
                frmLut.OnLutNameSelected += new FrmLUT.LutNameSelectedEventHandler(frm_OnLutNameSelected);
                frmLut.OnLutNameDeleted += new FrmLUT.LutNameDeletedEventHandler(frm_OnLutNameDeleted);
                // Gives the dialog the bounds of this form, built from its current screen location
                // and size.
                frmLut.ParentBound = new Rectangle(this.Location, this.Size);

                // Any exception from the modal dialog is discarded: this form is reactivated and
                // the method returns before the unsubscriptions, while the using block still
                // disposes the dialog.
                try {
                    frmLut.ShowDialog(this);
                }
                catch (Exception ex) {
                    ex.ToString();
                    this.Activate();
                    return;
                }
                // Removing with a new delegate for the same method and target removes the handlers
                // added above.
                frmLut.OnLutNameSelected -= new FrmLUT.LutNameSelectedEventHandler(frm_OnLutNameSelected);
                frmLut.OnLutNameDeleted -= new FrmLUT.LutNameDeletedEventHandler(frm_OnLutNameDeleted);
            }

            // Brings this form back to the front after the dialog closes.
            this.Activate();
        }

        /// <summary>
        /// Passes a LUT deletion from FrmLUT on to this form's own subscribers, keeping only the
        /// name.
        /// </summary>
        private void frm_OnLutNameDeleted(object sender, FrmLUT.LutNameDeletedEventArgs e) {
            this.RaiseLutNameDeleted(e.LutName);
        }

        /// <summary>
        /// Event data for OnLutNameDeleted; it carries only the deleted LUT's name, which is empty
        /// by default.
        /// </summary>
        public class LutNameDeletedEventArgs : EventArgs {
            private string _lutName = string.Empty;

            public string LutName {
                get {
                    return this._lutName;
                }
                set {
                    this._lutName = value;
                }
            }
        }

        public delegate void LutNameDeletedEventHandler(object sender, LutNameDeletedEventArgs e);
        public event LutNameDeletedEventHandler OnLutNameDeleted;
        /// <summary>
        /// Builds the event data and calls the subscribers synchronously; when there are none,
        /// nothing is created.
        /// </summary>
        public void RaiseLutNameDeleted(string lutName) {
            if (OnLutNameDeleted != null) {
                LutNameDeletedEventArgs e = new LutNameDeletedEventArgs();
                e.LutName = lutName;
                this.OnLutNameDeleted(this, e);
            }
        }

        /// <summary>
        /// Records the chosen LUT on the selected Modality object held in the device list, as CLut
        /// for color or Lut for grayscale, then republishes it with the device ID. Only the
        /// in-memory object changes; this method writes nothing to the database.
        /// </summary>
        private void frm_OnLutNameSelected(object sender, FrmLUT.LutNameSelectedEventArgs e) {
            Modality srcM = this.cmbModality.SelectedItem as Modality;

            // If no device is selected, the selection is dropped and not republished.
            if (srcM == null) {
                return;
            }

            if (e.IsColor) {
                srcM.CLut = e.LutName;
            }
            else {
                srcM.Lut = e.LutName;
            }

            this.RaiseLutNameSelected(srcM.ModalityID, e.IsColor, e.LutName);
        }

        /// <summary>
        /// Event data for OnLutNameSelected: which device, whether the LUT is for color printing,
        /// and its name.
        /// </summary>
        public class LutNameSelectedEventArgs : EventArgs {
            private bool isColor = false;
            private int _modalityID;
            private string _lutName = string.Empty;

            public bool IsColor {
                get {
                    return this.isColor;
                }
                set {
                    this.isColor = value;
                }
            }

            public int ModalityID {
                get {
                    return this._modalityID;
                }
                set {
                    this._modalityID = value;
                }
            }

            public string LutName {
                get {
                    return this._lutName;
                }
                set {
                    this._lutName = value;
                }
            }
        }

        public delegate void LutNameSelectedEventHandler(object sender, LutNameSelectedEventArgs e);
        public event LutNameSelectedEventHandler OnLutNameSelected;
        /// <summary>
        /// Copies the three values into new event data; the event is skipped entirely when there
        /// are no subscribers.
        /// </summary>
        public void RaiseLutNameSelected(int modalityID, bool isColor, string lutName) {
            if (OnLutNameSelected != null) {
                LutNameSelectedEventArgs e = new LutNameSelectedEventArgs();
                e.IsColor = isColor;
                e.ModalityID = modalityID;
                e.LutName = lutName;
                this.OnLutNameSelected(this, e);
            }
        }

        public class LUTChangedEventArgs : EventArgs {
            private Modality _modality = null;
            private string _lutName = string.Empty;
            public Modality Modality {
                get {
                    return this._modality;
                }
                set {
                    this._modality = value;
                }
            }

            public string LutName {
                get {
                    return this._lutName;
                }
                set {
                    this._lutName = value;
                }
            }
        }

        public delegate void LUTChangedEventHandler(object sender, LUTChangedEventArgs e);
        public event LUTChangedEventHandler OnLUTChanged;
        public void RaiseLUTChanged(Modality m, string lutName) {
            if (OnLUTChanged != null) {
                LUTChangedEventArgs e = new LUTChangedEventArgs();
                e.Modality = m;
                e.LutName = lutName;
                this.OnLUTChanged(this, e);
            }
        }

        /// <summary>
        /// Opens the printer-group editor modally. isPrinterGroupChanged latches: once any visit
        /// reports a change it stays true, and a later visit with no change cannot clear it.
        /// </summary>
        private void btnGroup_Click(object sender, EventArgs e) {
            using (FrmGroup frmGrp = new FrmGroup()) {
                frmGrp.Lang = this.lang;
                frmGrp.ShowDialog(this);
                if (!isPrinterGroupChanged) {
                    isPrinterGroupChanged = frmGrp.IsPrinterGroupChanged;
                }
            }
        }

        /// <summary>
        /// Opens the paper-source editor. The subscription lets the dialog set isPaperSourceChanged
        /// while it is open, and the dialog is disposed at the end of the using block.
        /// </summary>
        private void btnPaperSource_Click(object sender, EventArgs e) {
            using (FrmPaperSource frmPSource = new FrmPaperSource()) {
                frmPSource.Lang = this.lang;
                frmPSource.OnPaperSourceChanged += new EventHandler(frm_OnPaperSourceChanged);
                frmPSource.ShowDialog(this);
            }
        }

        /// <summary>
        /// Latches true on any change notification; only the IsPaperSourceChanged setter resets it.
        /// </summary>
        private void frm_OnPaperSourceChanged(object sender, EventArgs e) {
            isPaperSourceChanged = true;
        }

        /// <summary>
        /// Deletes the selected device after confirmation. ModalityBLL.Delete must report success
        /// before anything else changes. Then the item is removed from the list, the flag is set,
        /// another device or the defaults are shown, and finally the device's print settings are
        /// removed by ID. A failed delete leaves the list and the settings as they were.
        /// </summary>
        private void btnDeleteModality_Click(object sender, EventArgs e) {
            if (this.cmbModality.SelectedIndex == -1) {
                return;
            }

            Modality srcM = this.cmbModality.SelectedItem as Modality;
            if (srcM == null) {
                return;
            }

            // Only an explicit No cancels; the box offers just Yes and No.
            if (XtraMessageBox.Show(RES_ARE_YOU_WANT_TO_DELETE_MODALITY, RES_INFOMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                return;
            }

            if (ModalityBLL.Delete(srcM.ModalityID)) {
                // Removing at the current index drops the item just deleted. The text is cleared
                // because the selection no longer points at a device.
                this.cmbModality.Properties.Items.RemoveAt(this.cmbModality.SelectedIndex);
                this.cmbModality.Text = string.Empty;
                this.isModalityDeleted = true;
                if (this.cmbModality.Properties.Items.Count > 0) {
                    // Selecting the first remaining device reloads its settings through the
                    // selection handler.
                    this.cmbModality.SelectedIndex = 0;
                }
                else {
                    // With no devices left, the rows go back to the default printer and paper.
                    SetCmbSelectIndex();
                }

                //删除打印机设置
                PrintSettingBLL.DeleteByModalityID(srcM.ModalityID);
            }
        }

        /// <summary>
        /// Set after a successful delete and never cleared by this form.
        /// </summary>
        private bool isModalityDeleted = false;

        public bool IsModalityDeleted {
            get {
                return this.isModalityDeleted;
            }
            set {
                this.isModalityDeleted = value;
            }
        }

        /// <summary>
        /// Set by every completed save, even one that wrote the same values again.
        /// </summary>
        private bool isPrintSettingChanged = false;

        public bool IsPrintSettingChanged {
            get {
                return this.isPrintSettingChanged;
            }
            set {
                this.isPrintSettingChanged = value;
            }
        }

        /// <summary>
        /// Copied from FrmGroup's own flag in btnGroup_Click, and latched there.
        /// </summary>
        private bool isPrinterGroupChanged = false;

        public bool IsPrinterGroupChanged {
            get {
                return this.isPrinterGroupChanged;
            }
            set {
                this.isPrinterGroupChanged = value;
            }
        }

        /// <summary>
        /// Set only through frm_OnPaperSourceChanged.
        /// </summary>
        private bool isPaperSourceChanged = false;

        public bool IsPaperSourceChanged {
            get {
                return this.isPaperSourceChanged;
            }
            set {
                this.isPaperSourceChanged = value;
            }
        }


        /// <summary>
        /// A public field rather than a property, latched from FrmOffset.IsModified like the other
        /// flags.
        /// </summary>
        public bool IsOffsetChanged = false;

        /// <summary>
        /// Opens the offset dialog modally and sets IsOffsetChanged once any visit reports a
        /// modification; later unmodified visits leave it true.
        /// </summary>
        private void btnOffset_Click(object sender, EventArgs e) {
            using (FrmOffset frmOffset = new FrmOffset()) {
                frmOffset.Lang = lang;
                frmOffset.ShowDialog(this);
                if (!IsOffsetChanged) {
                    IsOffsetChanged = frmOffset.IsModified;
                }
            }
        }

        /// <summary>
        /// Same rebuild as the 17INX17IN handler, for the 13INX17IN row, which sits second in the
        /// group box.
        /// </summary>
        private void cmb13INX17IN_Printer_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.cmb13INX17IN_Printer.Text == string.Empty) {
                this.cmb13INX17IN.Text = string.Empty;
                this.cmb13INX17IN.Properties.Items.Clear();
                return;
            }

            // An exact Group type sends the row to the shared-size path; a printer-name string
            // goes to the PrintDocument path below.
            if (this.cmb13INX17IN_Printer.SelectedItem.GetType() == typeof(Group)) {
                this.cmb13INX17IN.Properties.Items.Clear();
                this.cmb13INX17IN.Text = string.Empty;
                this.cmb13INX17IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                List<PaperSize> lPagerSize = GetGroupPaperSize((this.cmb13INX17IN_Printer.SelectedItem as Group).GroupID);
                foreach (PaperSize ps in lPagerSize) {
                    this.cmb13INX17IN.Properties.Items.Add(ps.PaperName);
                }
                if (this.cmb13INX17IN.Properties.Items.Count > 0) {
                    this.cmb13INX17IN.SelectedIndex = 0;
                }
            }
            else {
                // The default-printer entry leaves PrinterName unset, so the sizes come from the
                // system default printer.
                using (PrintDocument printDocument1 = new PrintDocument()) {
                    this.cmb13INX17IN.Properties.Items.Clear();
                    if (this.cmb13INX17IN_Printer.Text.ToUpper().Trim() != RES_DEFAULT_PRINTER.Trim().ToUpper()) {
                        printDocument1.PrinterSettings.PrinterName = this.cmb13INX17IN_Printer.Text;
                    }
                    this.cmb13INX17IN.Text = string.Empty;
                    this.cmb13INX17IN.Properties.Items.Add(RES_DEFAULT_PAPER);
                    foreach (PaperSize ps in printDocument1.PrinterSettings.PaperSizes) {
                        this.cmb13INX17IN.Properties.Items.Add(ps.PaperName);
                    }
                    if (this.cmb13INX17IN.Properties.Items.Count > 0) {
                        this.cmb13INX17IN.SelectedIndex = 0;
                    }
                }
            }
        }
    }
}
