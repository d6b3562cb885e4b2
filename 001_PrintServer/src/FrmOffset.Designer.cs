namespace PrintServer
{
    partial class FrmOffset
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblPrinter = new DevExpress.XtraEditors.LabelControl();
            this.cmbPrinter = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblX = new DevExpress.XtraEditors.LabelControl();
            this.numX = new System.Windows.Forms.NumericUpDown();
            this.lblY = new DevExpress.XtraEditors.LabelControl();
            this.numY = new System.Windows.Forms.NumericUpDown();
            this.lblUnit = new DevExpress.XtraEditors.LabelControl();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPrinter
            // 
            this.lblPrinter.Location = new System.Drawing.Point(20, 25);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Size = new System.Drawing.Size(70, 14);
            this.lblPrinter.TabIndex = 0;
            this.lblPrinter.Text = "打印机：";
            // 
            // cmbPrinter
            // 
            this.cmbPrinter.Location = new System.Drawing.Point(96, 21);
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbPrinter.Size = new System.Drawing.Size(200, 23);
            this.cmbPrinter.TabIndex = 1;
            this.cmbPrinter.SelectedIndexChanged += new System.EventHandler(this.cmbPrinter_SelectedIndexChanged);
            // 
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(20, 61);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(70, 14);
            this.lblX.TabIndex = 2;
            this.lblX.Text = "水平偏移：";
            // 
            // numX
            // 
            this.numX.Location = new System.Drawing.Point(96, 58);
            this.numX.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numX.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.numX.Name = "numX";
            this.numX.Size = new System.Drawing.Size(80, 21);
            this.numX.TabIndex = 3;
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(20, 95);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(70, 14);
            this.lblY.TabIndex = 4;
            this.lblY.Text = "垂直偏移：";
            // 
            // numY
            // 
            this.numY.Location = new System.Drawing.Point(96, 92);
            this.numY.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numY.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.numY.Name = "numY";
            this.numY.Size = new System.Drawing.Size(80, 21);
            this.numY.TabIndex = 5;
            // 
            // lblUnit
            // 
            this.lblUnit.Location = new System.Drawing.Point(186, 78);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(130, 14);
            this.lblUnit.TabIndex = 6;
            this.lblUnit.Text = "单位：0.01 英寸";
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(20, 136);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(130, 14);
            this.lblMessage.TabIndex = 7;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(162, 128);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 30);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(232, 128);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(64, 30);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmOffset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(326, 174);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.numY);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.numX);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.cmbPrinter);
            this.Controls.Add(this.lblPrinter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmOffset";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "打印偏移";
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.LabelControl lblPrinter;
        private DevExpress.XtraEditors.ComboBoxEdit cmbPrinter;
        private DevExpress.XtraEditors.LabelControl lblX;
        private System.Windows.Forms.NumericUpDown numX;
        private DevExpress.XtraEditors.LabelControl lblY;
        private System.Windows.Forms.NumericUpDown numY;
        private DevExpress.XtraEditors.LabelControl lblUnit;
        private DevExpress.XtraEditors.LabelControl lblMessage;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnClose;
    }
}
