namespace PrintServer
{
    partial class FrmHeader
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmHeader));
            this.tb = new DevExpress.XtraTab.XtraTabControl();
            this.tpColor = new DevExpress.XtraTab.XtraTabPage();
            this.btn_color_footer_open = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_footer_new = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_hospitalname_new = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_hospitalname_open = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_footer_del = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_footer_edit = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_hospitalname_del = new DevExpress.XtraEditors.SimpleButton();
            this.btn_color_hospitalname_edit = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_color_footer = new DevExpress.XtraEditors.LabelControl();
            this.lbl_color_hospitalname = new DevExpress.XtraEditors.LabelControl();
            this.pic_color_footer = new DevExpress.XtraEditors.PictureEdit();
            this.pic_color_hospitalname = new DevExpress.XtraEditors.PictureEdit();
            this.tpMono = new DevExpress.XtraTab.XtraTabPage();
            this.btn_mono_footer_new = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_hospitalname_new = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_footer_open = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_hospitalname_open = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_footer_del = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_footer_edit = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_hospitalname_del = new DevExpress.XtraEditors.SimpleButton();
            this.btn_mono_hospitalname_edit = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_mono_footer = new DevExpress.XtraEditors.LabelControl();
            this.lbl_mono_hospitalname = new DevExpress.XtraEditors.LabelControl();
            this.pic_mono_footer = new DevExpress.XtraEditors.PictureEdit();
            this.pic_mono_hospitalname = new DevExpress.XtraEditors.PictureEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cmbModality = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblModality = new DevExpress.XtraEditors.LabelControl();
            this.lblFilmSize = new DevExpress.XtraEditors.LabelControl();
            this.cmbFilmSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.tb)).BeginInit();
            this.tb.SuspendLayout();
            this.tpColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_color_footer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_color_hospitalname.Properties)).BeginInit();
            this.tpMono.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_mono_footer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_mono_hospitalname.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbModality.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilmSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tb
            // 
            this.tb.Location = new System.Drawing.Point(29, 63);
            this.tb.Name = "tb";
            this.tb.SelectedTabPage = this.tpColor;
            this.tb.Size = new System.Drawing.Size(671, 289);
            this.tb.TabIndex = 0;
            this.tb.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpColor,
            this.tpMono});
            // 
            // tpColor
            // 
            this.tpColor.Controls.Add(this.btn_color_footer_open);
            this.tpColor.Controls.Add(this.btn_color_footer_new);
            this.tpColor.Controls.Add(this.btn_color_hospitalname_new);
            this.tpColor.Controls.Add(this.btn_color_hospitalname_open);
            this.tpColor.Controls.Add(this.btn_color_footer_del);
            this.tpColor.Controls.Add(this.btn_color_footer_edit);
            this.tpColor.Controls.Add(this.btn_color_hospitalname_del);
            this.tpColor.Controls.Add(this.btn_color_hospitalname_edit);
            this.tpColor.Controls.Add(this.lbl_color_footer);
            this.tpColor.Controls.Add(this.lbl_color_hospitalname);
            this.tpColor.Controls.Add(this.pic_color_footer);
            this.tpColor.Controls.Add(this.pic_color_hospitalname);
            this.tpColor.Name = "tpColor";
            this.tpColor.Size = new System.Drawing.Size(667, 261);
            this.tpColor.Text = "彩色胶片";
            // 
            // btn_color_footer_open
            // 
            this.btn_color_footer_open.Enabled = false;
            this.btn_color_footer_open.Location = new System.Drawing.Point(353, 140);
            this.btn_color_footer_open.Name = "btn_color_footer_open";
            this.btn_color_footer_open.Size = new System.Drawing.Size(50, 23);
            this.btn_color_footer_open.TabIndex = 12;
            this.btn_color_footer_open.Text = "打开";
            this.btn_color_footer_open.Visible = false;
            this.btn_color_footer_open.Click += new System.EventHandler(this.btn_color_footer_open_Click);
            // 
            // btn_color_footer_new
            // 
            this.btn_color_footer_new.Location = new System.Drawing.Point(483, 138);
            this.btn_color_footer_new.Name = "btn_color_footer_new";
            this.btn_color_footer_new.Size = new System.Drawing.Size(50, 23);
            this.btn_color_footer_new.TabIndex = 12;
            this.btn_color_footer_new.Text = "新建";
            this.btn_color_footer_new.Click += new System.EventHandler(this.btn_color_footer_new_Click);
            // 
            // btn_color_hospitalname_new
            // 
            this.btn_color_hospitalname_new.Location = new System.Drawing.Point(483, 11);
            this.btn_color_hospitalname_new.Name = "btn_color_hospitalname_new";
            this.btn_color_hospitalname_new.Size = new System.Drawing.Size(50, 23);
            this.btn_color_hospitalname_new.TabIndex = 12;
            this.btn_color_hospitalname_new.Text = "新建";
            this.btn_color_hospitalname_new.Click += new System.EventHandler(this.btn_color_hospitalname_new_Click);
            // 
            // btn_color_hospitalname_open
            // 
            this.btn_color_hospitalname_open.Enabled = false;
            this.btn_color_hospitalname_open.Location = new System.Drawing.Point(353, 9);
            this.btn_color_hospitalname_open.Name = "btn_color_hospitalname_open";
            this.btn_color_hospitalname_open.Size = new System.Drawing.Size(50, 23);
            this.btn_color_hospitalname_open.TabIndex = 12;
            this.btn_color_hospitalname_open.Text = "打开";
            this.btn_color_hospitalname_open.Visible = false;
            this.btn_color_hospitalname_open.Click += new System.EventHandler(this.btn_color_hospitalname_open_Click);
            // 
            // btn_color_footer_del
            // 
            this.btn_color_footer_del.Location = new System.Drawing.Point(595, 138);
            this.btn_color_footer_del.Name = "btn_color_footer_del";
            this.btn_color_footer_del.Size = new System.Drawing.Size(50, 23);
            this.btn_color_footer_del.TabIndex = 12;
            this.btn_color_footer_del.Text = "删除";
            this.btn_color_footer_del.Click += new System.EventHandler(this.btn_color_footer_del_Click);
            // 
            // btn_color_footer_edit
            // 
            this.btn_color_footer_edit.Location = new System.Drawing.Point(539, 138);
            this.btn_color_footer_edit.Name = "btn_color_footer_edit";
            this.btn_color_footer_edit.Size = new System.Drawing.Size(50, 23);
            this.btn_color_footer_edit.TabIndex = 12;
            this.btn_color_footer_edit.Text = "编辑";
            this.btn_color_footer_edit.Click += new System.EventHandler(this.btn_color_footer_edit_Click);
            // 
            // btn_color_hospitalname_del
            // 
            this.btn_color_hospitalname_del.Location = new System.Drawing.Point(595, 11);
            this.btn_color_hospitalname_del.Name = "btn_color_hospitalname_del";
            this.btn_color_hospitalname_del.Size = new System.Drawing.Size(50, 23);
            this.btn_color_hospitalname_del.TabIndex = 12;
            this.btn_color_hospitalname_del.Text = "删除";
            this.btn_color_hospitalname_del.Click += new System.EventHandler(this.btn_color_hospitalname_del_Click);
            // 
            // btn_color_hospitalname_edit
            // 
            this.btn_color_hospitalname_edit.Location = new System.Drawing.Point(539, 11);
            this.btn_color_hospitalname_edit.Name = "btn_color_hospitalname_edit";
            this.btn_color_hospitalname_edit.Size = new System.Drawing.Size(50, 23);
            this.btn_color_hospitalname_edit.TabIndex = 12;
            this.btn_color_hospitalname_edit.Text = "编辑";
            this.btn_color_hospitalname_edit.Click += new System.EventHandler(this.btn_color_hospitalname_edit_Click);
            // 
            // lbl_color_footer
            // 
            this.lbl_color_footer.Location = new System.Drawing.Point(20, 145);
            this.lbl_color_footer.Name = "lbl_color_footer";
            this.lbl_color_footer.Size = new System.Drawing.Size(36, 14);
            this.lbl_color_footer.TabIndex = 11;
            this.lbl_color_footer.Text = "页脚：";
            // 
            // lbl_color_hospitalname
            // 
            this.lbl_color_hospitalname.Location = new System.Drawing.Point(20, 18);
            this.lbl_color_hospitalname.Name = "lbl_color_hospitalname";
            this.lbl_color_hospitalname.Size = new System.Drawing.Size(60, 14);
            this.lbl_color_hospitalname.TabIndex = 10;
            this.lbl_color_hospitalname.Text = "医院名称：";
            // 
            // pic_color_footer
            // 
            this.pic_color_footer.Location = new System.Drawing.Point(20, 165);
            this.pic_color_footer.Name = "pic_color_footer";
            this.pic_color_footer.Properties.ShowMenu = false;
            this.pic_color_footer.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pic_color_footer.Size = new System.Drawing.Size(625, 71);
            this.pic_color_footer.TabIndex = 0;
            // 
            // pic_color_hospitalname
            // 
            this.pic_color_hospitalname.Location = new System.Drawing.Point(20, 38);
            this.pic_color_hospitalname.Name = "pic_color_hospitalname";
            this.pic_color_hospitalname.Properties.ShowMenu = false;
            this.pic_color_hospitalname.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pic_color_hospitalname.Size = new System.Drawing.Size(625, 96);
            this.pic_color_hospitalname.TabIndex = 0;
            // 
            // tpMono
            // 
            this.tpMono.Controls.Add(this.btn_mono_footer_new);
            this.tpMono.Controls.Add(this.btn_mono_hospitalname_new);
            this.tpMono.Controls.Add(this.btn_mono_footer_open);
            this.tpMono.Controls.Add(this.btn_mono_hospitalname_open);
            this.tpMono.Controls.Add(this.btn_mono_footer_del);
            this.tpMono.Controls.Add(this.btn_mono_footer_edit);
            this.tpMono.Controls.Add(this.btn_mono_hospitalname_del);
            this.tpMono.Controls.Add(this.btn_mono_hospitalname_edit);
            this.tpMono.Controls.Add(this.lbl_mono_footer);
            this.tpMono.Controls.Add(this.lbl_mono_hospitalname);
            this.tpMono.Controls.Add(this.pic_mono_footer);
            this.tpMono.Controls.Add(this.pic_mono_hospitalname);
            this.tpMono.Name = "tpMono";
            this.tpMono.Size = new System.Drawing.Size(667, 261);
            this.tpMono.Text = "黑白胶片";
            // 
            // btn_mono_footer_new
            // 
            this.btn_mono_footer_new.Location = new System.Drawing.Point(483, 138);
            this.btn_mono_footer_new.Name = "btn_mono_footer_new";
            this.btn_mono_footer_new.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_footer_new.TabIndex = 20;
            this.btn_mono_footer_new.Text = "新建";
            this.btn_mono_footer_new.Click += new System.EventHandler(this.btn_mono_footer_new_Click);
            // 
            // btn_mono_hospitalname_new
            // 
            this.btn_mono_hospitalname_new.Location = new System.Drawing.Point(483, 11);
            this.btn_mono_hospitalname_new.Name = "btn_mono_hospitalname_new";
            this.btn_mono_hospitalname_new.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_hospitalname_new.TabIndex = 19;
            this.btn_mono_hospitalname_new.Text = "新建";
            this.btn_mono_hospitalname_new.Click += new System.EventHandler(this.btn_mono_hospitalname_new_Click);
            // 
            // btn_mono_footer_open
            // 
            this.btn_mono_footer_open.Enabled = false;
            this.btn_mono_footer_open.Location = new System.Drawing.Point(347, 136);
            this.btn_mono_footer_open.Name = "btn_mono_footer_open";
            this.btn_mono_footer_open.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_footer_open.TabIndex = 18;
            this.btn_mono_footer_open.Text = "打开";
            this.btn_mono_footer_open.Visible = false;
            this.btn_mono_footer_open.Click += new System.EventHandler(this.btn_mono_footer_open_Click);
            // 
            // btn_mono_hospitalname_open
            // 
            this.btn_mono_hospitalname_open.Enabled = false;
            this.btn_mono_hospitalname_open.Location = new System.Drawing.Point(347, 11);
            this.btn_mono_hospitalname_open.Name = "btn_mono_hospitalname_open";
            this.btn_mono_hospitalname_open.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_hospitalname_open.TabIndex = 18;
            this.btn_mono_hospitalname_open.Text = "打开";
            this.btn_mono_hospitalname_open.Visible = false;
            this.btn_mono_hospitalname_open.Click += new System.EventHandler(this.btn_mono_hospitalname_open_Click);
            // 
            // btn_mono_footer_del
            // 
            this.btn_mono_footer_del.Location = new System.Drawing.Point(595, 138);
            this.btn_mono_footer_del.Name = "btn_mono_footer_del";
            this.btn_mono_footer_del.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_footer_del.TabIndex = 17;
            this.btn_mono_footer_del.Text = "删除";
            this.btn_mono_footer_del.Click += new System.EventHandler(this.btn_mono_footer_del_Click);
            // 
            // btn_mono_footer_edit
            // 
            this.btn_mono_footer_edit.Location = new System.Drawing.Point(539, 138);
            this.btn_mono_footer_edit.Name = "btn_mono_footer_edit";
            this.btn_mono_footer_edit.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_footer_edit.TabIndex = 16;
            this.btn_mono_footer_edit.Text = "编辑";
            this.btn_mono_footer_edit.Click += new System.EventHandler(this.btn_mono_footer_edit_Click);
            // 
            // btn_mono_hospitalname_del
            // 
            this.btn_mono_hospitalname_del.Location = new System.Drawing.Point(595, 11);
            this.btn_mono_hospitalname_del.Name = "btn_mono_hospitalname_del";
            this.btn_mono_hospitalname_del.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_hospitalname_del.TabIndex = 17;
            this.btn_mono_hospitalname_del.Text = "删除";
            this.btn_mono_hospitalname_del.Click += new System.EventHandler(this.btn_mono_hospitalname_del_Click);
            // 
            // btn_mono_hospitalname_edit
            // 
            this.btn_mono_hospitalname_edit.Location = new System.Drawing.Point(539, 11);
            this.btn_mono_hospitalname_edit.Name = "btn_mono_hospitalname_edit";
            this.btn_mono_hospitalname_edit.Size = new System.Drawing.Size(50, 23);
            this.btn_mono_hospitalname_edit.TabIndex = 16;
            this.btn_mono_hospitalname_edit.Text = "编辑";
            this.btn_mono_hospitalname_edit.Click += new System.EventHandler(this.btn_mono_hospitalname_edit_Click);
            // 
            // lbl_mono_footer
            // 
            this.lbl_mono_footer.Location = new System.Drawing.Point(20, 145);
            this.lbl_mono_footer.Name = "lbl_mono_footer";
            this.lbl_mono_footer.Size = new System.Drawing.Size(36, 14);
            this.lbl_mono_footer.TabIndex = 15;
            this.lbl_mono_footer.Text = "页脚：";
            // 
            // lbl_mono_hospitalname
            // 
            this.lbl_mono_hospitalname.Location = new System.Drawing.Point(20, 18);
            this.lbl_mono_hospitalname.Name = "lbl_mono_hospitalname";
            this.lbl_mono_hospitalname.Size = new System.Drawing.Size(60, 14);
            this.lbl_mono_hospitalname.TabIndex = 14;
            this.lbl_mono_hospitalname.Text = "医院名称：";
            // 
            // pic_mono_footer
            // 
            this.pic_mono_footer.Location = new System.Drawing.Point(20, 165);
            this.pic_mono_footer.Name = "pic_mono_footer";
            this.pic_mono_footer.Properties.ShowMenu = false;
            this.pic_mono_footer.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pic_mono_footer.Size = new System.Drawing.Size(625, 71);
            this.pic_mono_footer.TabIndex = 12;
            // 
            // pic_mono_hospitalname
            // 
            this.pic_mono_hospitalname.Location = new System.Drawing.Point(20, 38);
            this.pic_mono_hospitalname.Name = "pic_mono_hospitalname";
            this.pic_mono_hospitalname.Properties.ShowMenu = false;
            this.pic_mono_hospitalname.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pic_mono_hospitalname.Size = new System.Drawing.Size(625, 96);
            this.pic_mono_hospitalname.TabIndex = 13;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(562, 358);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 30);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "保存";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(632, 358);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 30);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cmbModality
            // 
            this.cmbModality.Location = new System.Drawing.Point(100, 25);
            this.cmbModality.Name = "cmbModality";
            this.cmbModality.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbModality.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbModality.Size = new System.Drawing.Size(215, 23);
            this.cmbModality.TabIndex = 10;
            this.cmbModality.SelectedIndexChanged += new System.EventHandler(this.cmbModality_SelectedIndexChanged);
            // 
            // lblModality
            // 
            this.lblModality.Location = new System.Drawing.Point(36, 29);
            this.lblModality.Name = "lblModality";
            this.lblModality.Size = new System.Drawing.Size(60, 14);
            this.lblModality.TabIndex = 9;
            this.lblModality.Text = "设备标识：";
            // 
            // lblFilmSize
            // 
            this.lblFilmSize.Location = new System.Drawing.Point(340, 28);
            this.lblFilmSize.Name = "lblFilmSize";
            this.lblFilmSize.Size = new System.Drawing.Size(60, 14);
            this.lblFilmSize.TabIndex = 9;
            this.lblFilmSize.Text = "胶片尺寸：";
            // 
            // cmbFilmSize
            // 
            this.cmbFilmSize.Location = new System.Drawing.Point(402, 25);
            this.cmbFilmSize.Name = "cmbFilmSize";
            this.cmbFilmSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbFilmSize.Properties.Items.AddRange(new object[] {
            "14INX17IN",
            "14INX14IN",
            "11INX14IN",
            "10INX14IN",
            "10INX12IN",
            "8INX10IN"});
            this.cmbFilmSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbFilmSize.Size = new System.Drawing.Size(128, 23);
            this.cmbFilmSize.TabIndex = 10;
            this.cmbFilmSize.SelectedIndexChanged += new System.EventHandler(this.cmbFilmSize_SelectedIndexChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(29, 358);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(64, 30);
            this.btnRefresh.TabIndex = 8;
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // FrmHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(724, 402);
            this.Controls.Add(this.cmbFilmSize);
            this.Controls.Add(this.lblFilmSize);
            this.Controls.Add(this.cmbModality);
            this.Controls.Add(this.lblModality);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tb);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(740, 440);
            this.MinimumSize = new System.Drawing.Size(732, 429);
            this.Name = "FrmHeader";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "页面设置";
            this.Load += new System.EventHandler(this.FrmHeader_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tb)).EndInit();
            this.tb.ResumeLayout(false);
            this.tpColor.ResumeLayout(false);
            this.tpColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_color_footer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_color_hospitalname.Properties)).EndInit();
            this.tpMono.ResumeLayout(false);
            this.tpMono.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_mono_footer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_mono_hospitalname.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbModality.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbFilmSize.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tb;
        private DevExpress.XtraTab.XtraTabPage tpColor;
        private DevExpress.XtraTab.XtraTabPage tpMono;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ComboBoxEdit cmbModality;
        private DevExpress.XtraEditors.LabelControl lblModality;
        private DevExpress.XtraEditors.LabelControl lblFilmSize;
        private DevExpress.XtraEditors.ComboBoxEdit cmbFilmSize;
        private DevExpress.XtraEditors.LabelControl lbl_color_footer;
        private DevExpress.XtraEditors.LabelControl lbl_color_hospitalname;
        private DevExpress.XtraEditors.PictureEdit pic_color_footer;
        private DevExpress.XtraEditors.PictureEdit pic_color_hospitalname;
        private DevExpress.XtraEditors.LabelControl lbl_mono_footer;
        private DevExpress.XtraEditors.LabelControl lbl_mono_hospitalname;
        private DevExpress.XtraEditors.PictureEdit pic_mono_footer;
        private DevExpress.XtraEditors.PictureEdit pic_mono_hospitalname;
        private DevExpress.XtraEditors.SimpleButton btn_color_hospitalname_open;
        private DevExpress.XtraEditors.SimpleButton btn_color_hospitalname_del;
        private DevExpress.XtraEditors.SimpleButton btn_color_hospitalname_edit;
        private DevExpress.XtraEditors.SimpleButton btn_color_footer_open;
        private DevExpress.XtraEditors.SimpleButton btn_color_footer_del;
        private DevExpress.XtraEditors.SimpleButton btn_color_footer_edit;
        private DevExpress.XtraEditors.SimpleButton btn_mono_footer_open;
        private DevExpress.XtraEditors.SimpleButton btn_mono_hospitalname_open;
        private DevExpress.XtraEditors.SimpleButton btn_mono_footer_del;
        private DevExpress.XtraEditors.SimpleButton btn_mono_footer_edit;
        private DevExpress.XtraEditors.SimpleButton btn_mono_hospitalname_del;
        private DevExpress.XtraEditors.SimpleButton btn_mono_hospitalname_edit;
        private DevExpress.XtraEditors.SimpleButton btn_color_hospitalname_new;
        private DevExpress.XtraEditors.SimpleButton btn_color_footer_new;
        private DevExpress.XtraEditors.SimpleButton btn_mono_footer_new;
        private DevExpress.XtraEditors.SimpleButton btn_mono_hospitalname_new;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
    }
}
