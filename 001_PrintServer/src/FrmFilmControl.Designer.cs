namespace PrintServer
{
    partial class FrmFilmControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFilmControl));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtSn = new DevExpress.XtraEditors.TextEdit();
            this.lblKey = new DevExpress.XtraEditors.LabelControl();
            this.txtCount = new DevExpress.XtraEditors.TextEdit();
            this.lblFilmCount = new DevExpress.XtraEditors.LabelControl();
            this.txtID = new DevExpress.XtraEditors.TextEdit();
            this.lblModality = new DevExpress.XtraEditors.LabelControl();
            this.lblRest = new DevExpress.XtraEditors.LabelControl();
            this.lblCount = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtSn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtID.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(147, 128);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 30);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确定";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(217, 128);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtSn
            // 
            this.txtSn.Location = new System.Drawing.Point(91, 94);
            this.txtSn.Name = "txtSn";
            this.txtSn.Size = new System.Drawing.Size(167, 23);
            this.txtSn.TabIndex = 2;
            // 
            // lblKey
            // 
            this.lblKey.Location = new System.Drawing.Point(45, 98);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(40, 14);
            this.lblKey.TabIndex = 9;
            this.lblKey.Text = "验证码:";
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(91, 63);
            this.txtCount.Name = "txtCount";
            this.txtCount.Properties.Mask.EditMask = "d";
            this.txtCount.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtCount.Properties.MaxLength = 8;
            this.txtCount.Size = new System.Drawing.Size(167, 23);
            this.txtCount.TabIndex = 1;
            this.txtCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCount_KeyPress);
            // 
            // lblFilmCount
            // 
            this.lblFilmCount.Location = new System.Drawing.Point(33, 67);
            this.lblFilmCount.Name = "lblFilmCount";
            this.lblFilmCount.Size = new System.Drawing.Size(52, 14);
            this.lblFilmCount.TabIndex = 11;
            this.lblFilmCount.Text = "胶片数量:";
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(91, 32);
            this.txtID.Name = "txtID";
            this.txtID.Properties.Appearance.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txtID.Properties.Appearance.Options.UseBackColor = true;
            this.txtID.Properties.MaxLength = 8;
            this.txtID.Size = new System.Drawing.Size(167, 23);
            this.txtID.TabIndex = 0;
            // 
            // lblModality
            // 
            this.lblModality.Location = new System.Drawing.Point(33, 36);
            this.lblModality.Name = "lblModality";
            this.lblModality.Size = new System.Drawing.Size(52, 14);
            this.lblModality.TabIndex = 13;
            this.lblModality.Text = "设备标识:";
            // 
            // lblRest
            // 
            this.lblRest.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.lblRest.Location = new System.Drawing.Point(57, 137);
            this.lblRest.Name = "lblRest";
            this.lblRest.Size = new System.Drawing.Size(28, 14);
            this.lblRest.TabIndex = 15;
            this.lblRest.Text = "剩余:";
            // 
            // lblCount
            // 
            this.lblCount.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblCount.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.lblCount.Location = new System.Drawing.Point(88, 137);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(48, 14);
            this.lblCount.TabIndex = 16;
            this.lblCount.Text = "100000";
            // 
            // FrmFilmControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(293, 170);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblRest);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lblModality);
            this.Controls.Add(this.txtCount);
            this.Controls.Add(this.lblFilmCount);
            this.Controls.Add(this.txtSn);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(309, 208);
            this.MinimumSize = new System.Drawing.Size(301, 197);
            this.Name = "FrmFilmControl";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "增加胶片";
            ((System.ComponentModel.ISupportInitialize)(this.txtSn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtID.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblKey;
        private DevExpress.XtraEditors.TextEdit txtCount;
        private DevExpress.XtraEditors.LabelControl lblFilmCount;
        private DevExpress.XtraEditors.TextEdit txtID;
        private DevExpress.XtraEditors.LabelControl lblModality;
        private DevExpress.XtraEditors.LabelControl lblRest;
        private DevExpress.XtraEditors.LabelControl lblCount;
        public DevExpress.XtraEditors.TextEdit txtSn;
    }
}
