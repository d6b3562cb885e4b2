namespace PrintServer.Controls
{
    partial class FrmLicense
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
            this.lblMachineCode = new DevExpress.XtraEditors.LabelControl();
            this.txtMachineCode = new System.Windows.Forms.TextBox();
            this.lblHospital = new DevExpress.XtraEditors.LabelControl();
            this.txtHospital = new DevExpress.XtraEditors.TextEdit();
            this.lblSn = new DevExpress.XtraEditors.LabelControl();
            this.txtSn = new DevExpress.XtraEditors.TextEdit();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.btnRegister = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lblMachineCode
            // 
            this.lblMachineCode.Location = new System.Drawing.Point(20, 25);
            this.lblMachineCode.Name = "lblMachineCode";
            this.lblMachineCode.Size = new System.Drawing.Size(110, 14);
            this.lblMachineCode.TabIndex = 0;
            this.lblMachineCode.Text = "机器码：";
            // 
            // txtMachineCode
            // 
            this.txtMachineCode.Location = new System.Drawing.Point(140, 22);
            this.txtMachineCode.Name = "txtMachineCode";
            this.txtMachineCode.ReadOnly = true;
            this.txtMachineCode.Size = new System.Drawing.Size(300, 21);
            this.txtMachineCode.TabIndex = 1;
            this.txtMachineCode.TabStop = false;
            // 
            // lblHospital
            // 
            this.lblHospital.Location = new System.Drawing.Point(20, 59);
            this.lblHospital.Name = "lblHospital";
            this.lblHospital.Size = new System.Drawing.Size(110, 14);
            this.lblHospital.TabIndex = 2;
            this.lblHospital.Text = "医院名称：";
            // 
            // txtHospital
            // 
            this.txtHospital.Location = new System.Drawing.Point(140, 55);
            this.txtHospital.Name = "txtHospital";
            this.txtHospital.Properties.MaxLength = 100;
            this.txtHospital.Size = new System.Drawing.Size(300, 23);
            this.txtHospital.TabIndex = 3;
            // 
            // lblSn
            // 
            this.lblSn.Location = new System.Drawing.Point(20, 93);
            this.lblSn.Name = "lblSn";
            this.lblSn.Size = new System.Drawing.Size(110, 14);
            this.lblSn.TabIndex = 4;
            this.lblSn.Text = "注册码：";
            // 
            // txtSn
            // 
            this.txtSn.Location = new System.Drawing.Point(140, 89);
            this.txtSn.Name = "txtSn";
            this.txtSn.Properties.MaxLength = 100;
            this.txtSn.Size = new System.Drawing.Size(300, 23);
            this.txtSn.TabIndex = 5;
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new System.Drawing.Point(20, 126);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(420, 14);
            this.lblMessage.TabIndex = 6;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(300, 154);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(64, 30);
            this.btnRegister.TabIndex = 7;
            this.btnRegister.Text = "注册";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(376, 154);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 30);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";
            // 
            // FrmLicense
            // 
            this.AcceptButton = this.btnRegister;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(464, 200);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtSn);
            this.Controls.Add(this.lblSn);
            this.Controls.Add(this.txtHospital);
            this.Controls.Add(this.lblHospital);
            this.Controls.Add(this.txtMachineCode);
            this.Controls.Add(this.lblMachineCode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件注册";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraEditors.LabelControl lblMachineCode;
        private System.Windows.Forms.TextBox txtMachineCode;
        private DevExpress.XtraEditors.LabelControl lblHospital;
        private DevExpress.XtraEditors.TextEdit txtHospital;
        private DevExpress.XtraEditors.LabelControl lblSn;
        private DevExpress.XtraEditors.TextEdit txtSn;
        private DevExpress.XtraEditors.LabelControl lblMessage;
        private DevExpress.XtraEditors.SimpleButton btnRegister;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
