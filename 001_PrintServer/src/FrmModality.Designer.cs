using DevExpress.XtraEditors;

namespace PrintServer {
    partial class FrmModality {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmModality));
            this.lblModality = new DevExpress.XtraEditors.LabelControl();
            this.cmbModality = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.grpPrintSetting = new DevExpress.XtraEditors.GroupControl();
            this.cmb8_5INX11IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb8_5INX11IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.cmbA4 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbA3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbA4_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.cmbA3_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.cmb8INX12IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb8INX12IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb8INX10IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cmb8INX10IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.cmb11INX14IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb11INX14IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb10INX12IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb10INX12IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.cmb14INX14IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb14INX14IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb10INX14IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb10INX14IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.cmb14INX17IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb14INX17IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblPaper = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lblPrinter = new DevExpress.XtraEditors.LabelControl();
            this.lblFilmSize = new DevExpress.XtraEditors.LabelControl();
            this.cmb17INX17IN = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb17INX17IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.btnLut = new DevExpress.XtraEditors.SimpleButton();
            this.btnGroup = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteModality = new DevExpress.XtraEditors.SimpleButton();
            this.btnPaperSource = new DevExpress.XtraEditors.SimpleButton();
            this.cmbPrintType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblPrintType = new DevExpress.XtraEditors.LabelControl();
            this.btnOffset = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.cmb13INX17IN_Printer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmb13INX17IN = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbModality.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPrintSetting)).BeginInit();
            this.grpPrintSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8_5INX11IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8_5INX11IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA4_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA3_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX12IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX12IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX10IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX10IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb11INX14IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb11INX14IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX12IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX12IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX14IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX14IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX14IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX14IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX17IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX17IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb17INX17IN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb17INX17IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPrintType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb13INX17IN_Printer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb13INX17IN.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblModality
            // 
            this.lblModality.Location = new System.Drawing.Point(47, 34);
            this.lblModality.Name = "lblModality";
            this.lblModality.Size = new System.Drawing.Size(60, 14);
            this.lblModality.TabIndex = 0;
            this.lblModality.Text = "设备标识：";
            // 
            // cmbModality
            // 
            this.cmbModality.Location = new System.Drawing.Point(109, 31);
            this.cmbModality.Name = "cmbModality";
            this.cmbModality.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbModality.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbModality.Size = new System.Drawing.Size(277, 21);
            this.cmbModality.TabIndex = 0;
            this.cmbModality.SelectedIndexChanged += new System.EventHandler(this.cmbModality_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(371, 445);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "关闭";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpPrintSetting
            // 
            this.grpPrintSetting.Controls.Add(this.cmb8_5INX11IN);
            this.grpPrintSetting.Controls.Add(this.cmb8_5INX11IN_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl14);
            this.grpPrintSetting.Controls.Add(this.cmbA4);
            this.grpPrintSetting.Controls.Add(this.cmbA3);
            this.grpPrintSetting.Controls.Add(this.cmbA4_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl13);
            this.grpPrintSetting.Controls.Add(this.cmbA3_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl2);
            this.grpPrintSetting.Controls.Add(this.cmb8INX12IN);
            this.grpPrintSetting.Controls.Add(this.cmb8INX12IN_Printer);
            this.grpPrintSetting.Controls.Add(this.cmb8INX10IN);
            this.grpPrintSetting.Controls.Add(this.labelControl1);
            this.grpPrintSetting.Controls.Add(this.cmb8INX10IN_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl12);
            this.grpPrintSetting.Controls.Add(this.cmb11INX14IN);
            this.grpPrintSetting.Controls.Add(this.cmb11INX14IN_Printer);
            this.grpPrintSetting.Controls.Add(this.cmb10INX12IN);
            this.grpPrintSetting.Controls.Add(this.cmb10INX12IN_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl7);
            this.grpPrintSetting.Controls.Add(this.labelControl11);
            this.grpPrintSetting.Controls.Add(this.cmb14INX14IN);
            this.grpPrintSetting.Controls.Add(this.cmb14INX14IN_Printer);
            this.grpPrintSetting.Controls.Add(this.cmb10INX14IN);
            this.grpPrintSetting.Controls.Add(this.cmb10INX14IN_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl6);
            this.grpPrintSetting.Controls.Add(this.labelControl10);
            this.grpPrintSetting.Controls.Add(this.cmb13INX17IN);
            this.grpPrintSetting.Controls.Add(this.cmb13INX17IN_Printer);
            this.grpPrintSetting.Controls.Add(this.cmb14INX17IN);
            this.grpPrintSetting.Controls.Add(this.cmb14INX17IN_Printer);
            this.grpPrintSetting.Controls.Add(this.labelControl3);
            this.grpPrintSetting.Controls.Add(this.lblPaper);
            this.grpPrintSetting.Controls.Add(this.labelControl5);
            this.grpPrintSetting.Controls.Add(this.lblPrinter);
            this.grpPrintSetting.Controls.Add(this.lblFilmSize);
            this.grpPrintSetting.Location = new System.Drawing.Point(36, 85);
            this.grpPrintSetting.Name = "grpPrintSetting";
            this.grpPrintSetting.Size = new System.Drawing.Size(399, 351);
            this.grpPrintSetting.TabIndex = 1;
            this.grpPrintSetting.Text = "打印设置";
            // 
            // cmb8_5INX11IN
            // 
            this.cmb8_5INX11IN.Location = new System.Drawing.Point(260, 212);
            this.cmb8_5INX11IN.Name = "cmb8_5INX11IN";
            this.cmb8_5INX11IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb8_5INX11IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb8_5INX11IN.Size = new System.Drawing.Size(121, 21);
            this.cmb8_5INX11IN.TabIndex = 11;
            // 
            // cmb8_5INX11IN_Printer
            // 
            this.cmb8_5INX11IN_Printer.Location = new System.Drawing.Point(89, 212);
            this.cmb8_5INX11IN_Printer.Name = "cmb8_5INX11IN_Printer";
            this.cmb8_5INX11IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb8_5INX11IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb8_5INX11IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb8_5INX11IN_Printer.TabIndex = 10;
            this.cmb8_5INX11IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb8_5INX11IN_Printer_SelectedIndexChanged);
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(21, 216);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(66, 14);
            this.labelControl14.TabIndex = 18;
            this.labelControl14.Text = "8_5INX11IN";
            // 
            // cmbA4
            // 
            this.cmbA4.Location = new System.Drawing.Point(260, 320);
            this.cmbA4.Name = "cmbA4";
            this.cmbA4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbA4.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbA4.Size = new System.Drawing.Size(121, 21);
            this.cmbA4.TabIndex = 19;
            // 
            // cmbA3
            // 
            this.cmbA3.Location = new System.Drawing.Point(260, 293);
            this.cmbA3.Name = "cmbA3";
            this.cmbA3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbA3.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbA3.Size = new System.Drawing.Size(121, 21);
            this.cmbA3.TabIndex = 17;
            // 
            // cmbA4_Printer
            // 
            this.cmbA4_Printer.Location = new System.Drawing.Point(89, 320);
            this.cmbA4_Printer.Name = "cmbA4_Printer";
            this.cmbA4_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbA4_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbA4_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmbA4_Printer.TabIndex = 18;
            this.cmbA4_Printer.SelectedIndexChanged += new System.EventHandler(this.cmbA4_Printer_SelectedIndexChanged);
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(72, 324);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(15, 14);
            this.labelControl13.TabIndex = 12;
            this.labelControl13.Text = "A4";
            // 
            // cmbA3_Printer
            // 
            this.cmbA3_Printer.Location = new System.Drawing.Point(89, 293);
            this.cmbA3_Printer.Name = "cmbA3_Printer";
            this.cmbA3_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbA3_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbA3_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmbA3_Printer.TabIndex = 16;
            this.cmbA3_Printer.SelectedIndexChanged += new System.EventHandler(this.cmbA3_Printer_SelectedIndexChanged);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(72, 297);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(15, 14);
            this.labelControl2.TabIndex = 13;
            this.labelControl2.Text = "A3";
            // 
            // cmb8INX12IN
            // 
            this.cmb8INX12IN.Location = new System.Drawing.Point(260, 239);
            this.cmb8INX12IN.Name = "cmb8INX12IN";
            this.cmb8INX12IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb8INX12IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb8INX12IN.Size = new System.Drawing.Size(121, 21);
            this.cmb8INX12IN.TabIndex = 13;
            // 
            // cmb8INX12IN_Printer
            // 
            this.cmb8INX12IN_Printer.Location = new System.Drawing.Point(89, 239);
            this.cmb8INX12IN_Printer.Name = "cmb8INX12IN_Printer";
            this.cmb8INX12IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb8INX12IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb8INX12IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb8INX12IN_Printer.TabIndex = 12;
            this.cmb8INX12IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb8INX12IN_Printer_SelectedIndexChanged);
            // 
            // cmb8INX10IN
            // 
            this.cmb8INX10IN.Location = new System.Drawing.Point(260, 266);
            this.cmb8INX10IN.Name = "cmb8INX10IN";
            this.cmb8INX10IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb8INX10IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb8INX10IN.Size = new System.Drawing.Size(121, 21);
            this.cmb8INX10IN.TabIndex = 15;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(35, 243);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(52, 14);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "8INX12IN";
            // 
            // cmb8INX10IN_Printer
            // 
            this.cmb8INX10IN_Printer.Location = new System.Drawing.Point(89, 266);
            this.cmb8INX10IN_Printer.Name = "cmb8INX10IN_Printer";
            this.cmb8INX10IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb8INX10IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb8INX10IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb8INX10IN_Printer.TabIndex = 14;
            this.cmb8INX10IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb8INX10IN_Printer_SelectedIndexChanged);
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(35, 270);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(52, 14);
            this.labelControl12.TabIndex = 2;
            this.labelControl12.Text = "8INX10IN";
            // 
            // cmb11INX14IN
            // 
            this.cmb11INX14IN.Location = new System.Drawing.Point(260, 130);
            this.cmb11INX14IN.Name = "cmb11INX14IN";
            this.cmb11INX14IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb11INX14IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb11INX14IN.Size = new System.Drawing.Size(121, 21);
            this.cmb11INX14IN.TabIndex = 5;
            // 
            // cmb11INX14IN_Printer
            // 
            this.cmb11INX14IN_Printer.Location = new System.Drawing.Point(89, 130);
            this.cmb11INX14IN_Printer.Name = "cmb11INX14IN_Printer";
            this.cmb11INX14IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb11INX14IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb11INX14IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb11INX14IN_Printer.TabIndex = 4;
            this.cmb11INX14IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb11INX14IN_Printer_SelectedIndexChanged);
            // 
            // cmb10INX12IN
            // 
            this.cmb10INX12IN.Location = new System.Drawing.Point(260, 185);
            this.cmb10INX12IN.Name = "cmb10INX12IN";
            this.cmb10INX12IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb10INX12IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb10INX12IN.Size = new System.Drawing.Size(121, 21);
            this.cmb10INX12IN.TabIndex = 9;
            // 
            // cmb10INX12IN_Printer
            // 
            this.cmb10INX12IN_Printer.Location = new System.Drawing.Point(89, 185);
            this.cmb10INX12IN_Printer.Name = "cmb10INX12IN_Printer";
            this.cmb10INX12IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb10INX12IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb10INX12IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb10INX12IN_Printer.TabIndex = 8;
            this.cmb10INX12IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb10INX12IN_Printer_SelectedIndexChanged);
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(28, 134);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(59, 14);
            this.labelControl7.TabIndex = 2;
            this.labelControl7.Text = "11INX14IN";
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(28, 189);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(59, 14);
            this.labelControl11.TabIndex = 2;
            this.labelControl11.Text = "10INX12IN";
            // 
            // cmb14INX14IN
            // 
            this.cmb14INX14IN.Location = new System.Drawing.Point(260, 75);
            this.cmb14INX14IN.Name = "cmb14INX14IN";
            this.cmb14INX14IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb14INX14IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb14INX14IN.Size = new System.Drawing.Size(121, 21);
            this.cmb14INX14IN.TabIndex = 3;
            // 
            // cmb14INX14IN_Printer
            // 
            this.cmb14INX14IN_Printer.Location = new System.Drawing.Point(89, 75);
            this.cmb14INX14IN_Printer.Name = "cmb14INX14IN_Printer";
            this.cmb14INX14IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb14INX14IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb14INX14IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb14INX14IN_Printer.TabIndex = 2;
            this.cmb14INX14IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb14INX14IN_Printer_SelectedIndexChanged);
            // 
            // cmb10INX14IN
            // 
            this.cmb10INX14IN.Location = new System.Drawing.Point(260, 158);
            this.cmb10INX14IN.Name = "cmb10INX14IN";
            this.cmb10INX14IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb10INX14IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb10INX14IN.Size = new System.Drawing.Size(121, 21);
            this.cmb10INX14IN.TabIndex = 7;
            // 
            // cmb10INX14IN_Printer
            // 
            this.cmb10INX14IN_Printer.Location = new System.Drawing.Point(89, 158);
            this.cmb10INX14IN_Printer.Name = "cmb10INX14IN_Printer";
            this.cmb10INX14IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb10INX14IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb10INX14IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb10INX14IN_Printer.TabIndex = 6;
            this.cmb10INX14IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb10INX14IN_Printer_SelectedIndexChanged);
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(28, 79);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(59, 14);
            this.labelControl6.TabIndex = 2;
            this.labelControl6.Text = "14INX14IN";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(28, 162);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(59, 14);
            this.labelControl10.TabIndex = 2;
            this.labelControl10.Text = "10INX14IN";
            // 
            // cmb14INX17IN
            // 
            this.cmb14INX17IN.Location = new System.Drawing.Point(260, 48);
            this.cmb14INX17IN.Name = "cmb14INX17IN";
            this.cmb14INX17IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb14INX17IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb14INX17IN.Size = new System.Drawing.Size(121, 21);
            this.cmb14INX17IN.TabIndex = 1;
            // 
            // cmb14INX17IN_Printer
            // 
            this.cmb14INX17IN_Printer.Location = new System.Drawing.Point(89, 48);
            this.cmb14INX17IN_Printer.Name = "cmb14INX17IN_Printer";
            this.cmb14INX17IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb14INX17IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb14INX17IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb14INX17IN_Printer.TabIndex = 0;
            this.cmb14INX17IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb14INX17IN_Printer_SelectedIndexChanged);
            // 
            // lblPaper
            // 
            this.lblPaper.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblPaper.Location = new System.Drawing.Point(269, 25);
            this.lblPaper.Name = "lblPaper";
            this.lblPaper.Size = new System.Drawing.Size(52, 14);
            this.lblPaper.TabIndex = 1;
            this.lblPaper.Text = "输出纸张";
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(28, 52);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(59, 14);
            this.labelControl5.TabIndex = 2;
            this.labelControl5.Text = "14INX17IN";
            // 
            // lblPrinter
            // 
            this.lblPrinter.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblPrinter.Location = new System.Drawing.Point(98, 25);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Size = new System.Drawing.Size(39, 14);
            this.lblPrinter.TabIndex = 1;
            this.lblPrinter.Text = "打印机";
            // 
            // lblFilmSize
            // 
            this.lblFilmSize.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblFilmSize.Location = new System.Drawing.Point(30, 25);
            this.lblFilmSize.Name = "lblFilmSize";
            this.lblFilmSize.Size = new System.Drawing.Size(52, 14);
            this.lblFilmSize.TabIndex = 1;
            this.lblFilmSize.Text = "胶片尺寸";
            // 
            // cmb17INX17IN
            // 
            this.cmb17INX17IN.Location = new System.Drawing.Point(244, 4);
            this.cmb17INX17IN.Name = "cmb17INX17IN";
            this.cmb17INX17IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb17INX17IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb17INX17IN.Size = new System.Drawing.Size(121, 21);
            this.cmb17INX17IN.TabIndex = 1;
            this.cmb17INX17IN.Visible = false;
            // 
            // cmb17INX17IN_Printer
            // 
            this.cmb17INX17IN_Printer.Location = new System.Drawing.Point(73, 4);
            this.cmb17INX17IN_Printer.Name = "cmb17INX17IN_Printer";
            this.cmb17INX17IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb17INX17IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb17INX17IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb17INX17IN_Printer.TabIndex = 0;
            this.cmb17INX17IN_Printer.Visible = false;
            this.cmb17INX17IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb17INX17IN_Printer_SelectedIndexChanged);
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(6, 8);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(59, 14);
            this.labelControl8.TabIndex = 2;
            this.labelControl8.Text = "17INX17IN";
            this.labelControl8.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(301, 445);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 30);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(360, 12);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Properties.Caption = "禁止访问";
            this.checkEdit1.Size = new System.Drawing.Size(75, 19);
            this.checkEdit1.TabIndex = 4;
            this.checkEdit1.Visible = false;
            // 
            // btnLut
            // 
            this.btnLut.Location = new System.Drawing.Point(406, 31);
            this.btnLut.Name = "btnLut";
            this.btnLut.Size = new System.Drawing.Size(29, 21);
            this.btnLut.TabIndex = 12;
            this.btnLut.Text = "LUT";
            this.btnLut.Click += new System.EventHandler(this.btnLut_Click);
            // 
            // btnGroup
            // 
            this.btnGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGroup.Location = new System.Drawing.Point(196, 445);
            this.btnGroup.Name = "btnGroup";
            this.btnGroup.Size = new System.Drawing.Size(89, 30);
            this.btnGroup.TabIndex = 2;
            this.btnGroup.Text = "打印机阵列";
            this.btnGroup.Click += new System.EventHandler(this.btnGroup_Click);
            // 
            // btnDeleteModality
            // 
            this.btnDeleteModality.Appearance.ForeColor = System.Drawing.Color.Red;
            this.btnDeleteModality.Appearance.Options.UseForeColor = true;
            this.btnDeleteModality.Location = new System.Drawing.Point(387, 31);
            this.btnDeleteModality.Name = "btnDeleteModality";
            this.btnDeleteModality.Size = new System.Drawing.Size(18, 21);
            this.btnDeleteModality.TabIndex = 13;
            this.btnDeleteModality.Text = "X";
            this.btnDeleteModality.Click += new System.EventHandler(this.btnDeleteModality_Click);
            // 
            // btnPaperSource
            // 
            this.btnPaperSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPaperSource.Location = new System.Drawing.Point(101, 445);
            this.btnPaperSource.Name = "btnPaperSource";
            this.btnPaperSource.Size = new System.Drawing.Size(89, 30);
            this.btnPaperSource.TabIndex = 2;
            this.btnPaperSource.Text = "纸张来源";
            this.btnPaperSource.Click += new System.EventHandler(this.btnPaperSource_Click);
            // 
            // cmbPrintType
            // 
            this.cmbPrintType.EditValue = "Grayscale";
            this.cmbPrintType.Location = new System.Drawing.Point(109, 58);
            this.cmbPrintType.Name = "cmbPrintType";
            this.cmbPrintType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPrintType.Properties.Items.AddRange(new object[] {
            "Grayscale",
            "Color"});
            this.cmbPrintType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbPrintType.Size = new System.Drawing.Size(277, 21);
            this.cmbPrintType.TabIndex = 14;
            this.cmbPrintType.SelectedIndexChanged += new System.EventHandler(this.cmbModality_SelectedIndexChanged);
            // 
            // lblPrintType
            // 
            this.lblPrintType.Location = new System.Drawing.Point(47, 61);
            this.lblPrintType.Name = "lblPrintType";
            this.lblPrintType.Size = new System.Drawing.Size(60, 14);
            this.lblPrintType.TabIndex = 0;
            this.lblPrintType.Text = "打印类型：";
            // 
            // btnOffset
            // 
            this.btnOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOffset.Location = new System.Drawing.Point(36, 445);
            this.btnOffset.Name = "btnOffset";
            this.btnOffset.Size = new System.Drawing.Size(59, 30);
            this.btnOffset.TabIndex = 2;
            this.btnOffset.Text = "偏移设置";
            this.btnOffset.Click += new System.EventHandler(this.btnOffset_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(28, 106);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(59, 14);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "13INX17IN";
            // 
            // cmb13INX17IN_Printer
            // 
            this.cmb13INX17IN_Printer.Location = new System.Drawing.Point(89, 102);
            this.cmb13INX17IN_Printer.Name = "cmb13INX17IN_Printer";
            this.cmb13INX17IN_Printer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb13INX17IN_Printer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb13INX17IN_Printer.Size = new System.Drawing.Size(155, 21);
            this.cmb13INX17IN_Printer.TabIndex = 0;
            this.cmb13INX17IN_Printer.SelectedIndexChanged += new System.EventHandler(this.cmb13INX17IN_Printer_SelectedIndexChanged);
            // 
            // cmb13INX17IN
            // 
            this.cmb13INX17IN.Location = new System.Drawing.Point(260, 102);
            this.cmb13INX17IN.Name = "cmb13INX17IN";
            this.cmb13INX17IN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb13INX17IN.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmb13INX17IN.Size = new System.Drawing.Size(121, 21);
            this.cmb13INX17IN.TabIndex = 1;
            // 
            // FrmModality
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(466, 490);
            this.Controls.Add(this.cmbPrintType);
            this.Controls.Add(this.btnDeleteModality);
            this.Controls.Add(this.btnLut);
            this.Controls.Add(this.checkEdit1);
            this.Controls.Add(this.grpPrintSetting);
            this.Controls.Add(this.btnPaperSource);
            this.Controls.Add(this.btnOffset);
            this.Controls.Add(this.btnGroup);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cmbModality);
            this.Controls.Add(this.lblPrintType);
            this.Controls.Add(this.lblModality);
            this.Controls.Add(this.cmb17INX17IN);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.cmb17INX17IN_Printer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(482, 528);
            this.MinimumSize = new System.Drawing.Size(482, 528);
            this.Name = "FrmModality";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "打印设置";
            this.Load += new System.EventHandler(this.FrmModality_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cmbModality.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPrintSetting)).EndInit();
            this.grpPrintSetting.ResumeLayout(false);
            this.grpPrintSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8_5INX11IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8_5INX11IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA4_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbA3_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX12IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX12IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX10IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb8INX10IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb11INX14IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb11INX14IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX12IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX12IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX14IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX14IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX14IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb10INX14IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX17IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb14INX17IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb17INX17IN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb17INX17IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPrintType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb13INX17IN_Printer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb13INX17IN.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LabelControl lblModality;
        private ComboBoxEdit cmbModality;
        private SimpleButton btnCancel;
        private GroupControl grpPrintSetting;
        private ComboBoxEdit cmb11INX14IN_Printer;
        private LabelControl labelControl7;
        private LabelControl labelControl6;
        private ComboBoxEdit cmb14INX17IN_Printer;
        private LabelControl labelControl5;
        private LabelControl lblPrinter;
        private LabelControl lblFilmSize;
        private ComboBoxEdit cmb8INX10IN_Printer;
        private LabelControl labelControl12;
        private ComboBoxEdit cmb10INX12IN_Printer;
        private LabelControl labelControl11;
        private ComboBoxEdit cmb10INX14IN_Printer;
        private LabelControl labelControl10;
        private LabelControl lblPaper;
        private ComboBoxEdit cmb14INX14IN_Printer;
        private SimpleButton btnSave;
        private CheckEdit checkEdit1;
        private ComboBoxEdit cmb8INX10IN;
        private ComboBoxEdit cmb11INX14IN;
        private ComboBoxEdit cmb10INX12IN;
        private ComboBoxEdit cmb14INX14IN;
        private ComboBoxEdit cmb10INX14IN;
        private ComboBoxEdit cmb14INX17IN;
        private SimpleButton btnLut;
        private ComboBoxEdit cmb17INX17IN;
        private ComboBoxEdit cmb17INX17IN_Printer;
        private LabelControl labelControl8;
        private SimpleButton btnGroup;
        private SimpleButton btnDeleteModality;
        private SimpleButton btnPaperSource;
        private ComboBoxEdit cmb8_5INX11IN;
        private ComboBoxEdit cmb8_5INX11IN_Printer;
        private LabelControl labelControl14;
        private ComboBoxEdit cmbA4;
        private ComboBoxEdit cmbA3;
        private ComboBoxEdit cmbA4_Printer;
        private LabelControl labelControl13;
        private ComboBoxEdit cmbA3_Printer;
        private LabelControl labelControl2;
        private ComboBoxEdit cmbPrintType;
        private LabelControl lblPrintType;
        private ComboBoxEdit cmb8INX12IN;
        private ComboBoxEdit cmb8INX12IN_Printer;
        private LabelControl labelControl1;
        private SimpleButton btnOffset;
        private ComboBoxEdit cmb13INX17IN;
        private ComboBoxEdit cmb13INX17IN_Printer;
        private LabelControl labelControl3;
    }
}
