/*
 * Implements a dialog for editing, previewing, saving and deleting a display curve for one imaging
 * device, either grayscale or colour. The preview images come from the device's most recent
 * printed film found in the session records. If there is none, they come from a sample file for
 * the chosen type, or from any sample picked with the generated buttons. Each time the curve
 * editor reports new levels, or the current image changes, the levels are applied to the image and
 * the result is drawn in the picture box. Saving writes a text file of scaled levels plus key
 * points, records the name on the device for the selected type, and raises an event. Modality
 * should be set before the type combo or Apply is used, since both read it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DicomObjects;
using PrintServer.Model;
using PrintServer.BLL;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using PrintServer.Controls;
using System.Linq;

namespace PrintServer
{
	/// <summary>
	/// FrmLUT 的摘要说明。
	/// </summary>
	public class FrmLUT : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Curve editor control; it raises ImageLevelChanged with 256 output levels and exposes the
        /// key points that are written to and read back from the curve files.
        /// </summary>
        private ImageCurve imageCurve;
		private AxDicomObjects.AxDicomViewer dv;
		/// <summary>
		/// Its value is a 1-based frame number into imgs; every loader sets Maximum to the frame
		/// count, or collapses it to Minimum when nothing loaded.
		/// </summary>
		private DevExpress.XtraEditors.VScrollBar vs;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.ComboBoxEdit cmbLut;
        private DevExpress.XtraEditors.LabelControl lblLut;
        private DevExpress.XtraEditors.PictureEdit pic;
        private DevExpress.XtraEditors.LabelControl lblFilm;
        private DevExpress.XtraEditors.ComboBoxEdit cmbType;

		//构造函数
		public FrmLUT()
		{
			//
			// Windows Form 设计器支持所必需的
			//
			InitializeComponent();

            // Curve files live in a LUT folder beside the executable, and each file's name without
            // extension becomes a combo item; when the folder is missing the combo starts empty.
            string filepath = Path.Combine(Application.StartupPath, "LUT");
            if (Directory.Exists(filepath))
            {
                // A blank first item lets the user start from no selection and type a new name.
                cmbLut.Properties.Items.Add(string.Empty);

                string[] lutfiles = Directory.GetFiles(filepath,"*.lut");
                foreach (string lutfile in lutfiles)
                {
                    cmbLut.Properties.Items.Add(Path.GetFileNameWithoutExtension(lutfile));
                }
            }

            if (cmbLut.Properties.Items.Count > 0)
                cmbLut.SelectedIndex = 0;

            // Sample buttons are added after InitializeComponent so that the form's Height is
            // final when their Top is computed.
            InitButton();
		}
        /// <summary>
        /// 增加图片选择按钮
        /// </summary>
        private void InitButton()
        {
            // Every .dcm file in the startup folder gets a button, except the LUT and CLUT
            // defaults that ReadDefaultImage loads by type.
            string[] files = Directory.GetFiles(Application.StartupPath, "*.dcm");
            int i = 0;
            foreach (string item in files)
            {
                if (Path.GetFileNameWithoutExtension(item).ToUpper() == "LUT")
                    continue;
                if (Path.GetFileNameWithoutExtension(item).ToUpper() == "CLUT")
                    continue;
                Button btn = new Button();
                btn.Tag = item;
                btn.Text = Path.GetFileNameWithoutExtension(item);
                btn.Click += new EventHandler(btn_Click);
                // Buttons are laid out left to right with a 5 pixel gap and a 10 pixel left
                // margin; with the default width of 75, the third button starts at 170.
                btn.Left = (btn.Width + 5) * i + 10;
                btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                this.Controls.Add(btn);
                // Placed 40 pixels plus the button height above the form's bottom edge, and
                // anchored bottom-left so it stays there on resize.
                btn.Top = this.Height - 10 - btn.Height - 30;
                i++;
            }
        }
        /// <summary>
        /// Holds the frames of whatever is being previewed; it is shared by all loaders and the
        /// scrollbar, cleared before each load, and indexed from 1.
        /// </summary>
        private DicomImages imgs = new DicomImagesClass();
        
        //绑定适应文件名
        private void btn_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            string filename = btn.Tag.ToString();
            if (!File.Exists(filename))
                return;
            // Frames from a previous load are dropped, so the scrollbar and the preview show only
            // this file.
            imgs.Clear();
            try
            {
                imgs.ReadFile(filename);
            }
            catch (Exception exp) { exp.ToString(); vs.Maximum = vs.Minimum; }
            if (imgs.Count == 0)
            {
                vs.Maximum = vs.Minimum;
                return;
            }
            // With a 3-frame file the scrollbar runs from 1 to 3, and the first frame is shown
            // immediately via the Image setter.
            vs.Maximum = imgs.Count;
            this.Image = imgs[1];
        }

        private string _dataSavePath = @"d:\PrintData";
        /// <summary>
        /// 图片保存路径
        /// </summary>
        public string DataSavePath
        {
            get { return _dataSavePath; }
            set
            {
                if (_dataSavePath != value)
                {
                    _dataSavePath = value;
                }
            }
        }

        /// <summary>
        /// 读取缺省图片
        /// </summary>
        private void ReadDefaultImage()
        {
            // Index 0 of cmbType is grayscale, so it previews LUT.dcm; any other index previews
            // CLUT.dcm. A missing file leaves the previous preview as is.
            string filename = cmbType.SelectedIndex == 0 ? "LUT.dcm" : "CLUT.dcm";
            string lutfile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), filename);
            if (!File.Exists(lutfile))
                return;

            this.imgs.Clear();
            try
            {
                imgs.ReadFile(lutfile);
            }
            catch (Exception exp) { exp.ToString(); vs.Maximum = vs.Minimum; }
            if (imgs.Count == 0)
            {
                vs.Maximum = vs.Minimum;
                return;
            }
            vs.Maximum = imgs.Count;
            this.Image = imgs[1];
        }
       
        private Modality modality;
        /// <summary>
        /// 加载设备信息
        /// </summary>
        public Modality Modality
        {
            get { return modality; }
            set 
            {
                // A non-null device immediately selects its stored curve name for the current film
                // type in the combo; null only clears the field.
                modality = value;
                if (value != null)
                {
                    RefreshLutCombo();
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so that the value can sit inside a quoted literal in the filter
        /// built by LoadImages; null is passed through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 绑定图片
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="ae"></param>
        public void LoadImages(string ip,string ae)
        {
            // Line breaks are stripped and the value trimmed before it is matched against stored
            // AE titles.
            ae = ae.Replace("\r\n", string.Empty).Trim();
            Image = null;
            this.imgs.Clear();

            //取打印机最近打印的图片
            DataSet ds = SessionBLL.GetList(10,"  ip='"+EscapeSql(ip)+"' and aetitle='"+EscapeSql(ae)+"' order by createdatetime desc");
            // With no result table, or below with no row whose file exists, the sample for the
            // selected film type is shown instead.
            if (ds.Tables.Count <= 0)
            {
                ReadDefaultImage();
                return;
            }

            string filename = string.Empty;
            DataTable dt = ds.Tables[0];
            bool exists = false;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                string file = row["FileName"].ToString().Trim();
                if (File.Exists(file))
                {
                    filename = file;
                    exists = true;
                    break;
                }
            }

            if (!exists)
            {
                ReadDefaultImage();
                return;
            }

            DicomDataSets sets = new DicomDataSetsClass();
            DicomDataSet set = new DicomDataSetClass();
            try
            {
                // The film file is read as a data set; on failure, or when the attribute below is
                // absent, the default sample is used.
                set = sets.ReadFile(filename);
            }
            catch (Exception exp)
            {
                exp.ToString();
                ReadDefaultImage();
                return;
            }
            if (set.Attributes[0x2010, 0x0510].Value == null)
            {
                ReadDefaultImage();
                return;
            }

            // Each item of this sequence is one image box. Its image comes from the first nested
            // item under the first attribute, or under the second attribute when the first does
            // not exist; boxes with neither are skipped.
            sets = (DicomDataSets)set.Attributes[0x2010, 0x0510].Value;
            for (int i = 1; i <= sets.Count; i++)
            {
                DicomDataSet imgset = sets[i];
                DicomAttribute attr = imgset.Attributes[0x2020, 0x0110];
                if (!attr.Exists)
                {
                    attr = imgset.Attributes[0x2020, 0x0111];
                }
                if (attr.Exists)
                {
                    DicomDataSets datas= (DicomDataSets)attr.Value;
                    this.imgs.Add(datas[1]);
                }
                // Pumps the message loop between boxes so the dialog stays responsive while large
                // films load.
                Application.DoEvents();
            }
            // When the film held no usable boxes the scrollbar collapses and no default sample is
            // loaded.
            if (imgs.Count == 0)
            {
                vs.Maximum = vs.Minimum;
                return;
            }
            vs.Maximum = imgs.Count;
            this.Image = imgs[1];
        } 

        private string currentLutName = string.Empty;
        /// <summary>
        /// 当前设备原始IMST
        /// </summary>
        public string CurrentLutName 
        {
            get { return currentLutName; }
            set 
			{ 
				// The name is stored even when no combo item matches, and in that case the
				// selection is left unchanged; matching ignores case and surrounding spaces.
				currentLutName = value;
				//改变cmb中对应的值
                for (int i = 0; i < cmbLut.Properties.Items.Count; i++)
				{
                    if (cmbLut.Properties.Items[i].ToString().Trim().ToUpper() == value.ToUpper().Trim())
                    {
                        cmbLut.SelectedIndex = i;
                        return;
                    }
				}
            }
        }
        /// <summary>
        /// 父类当前客户端大小
        /// </summary>
        private Rectangle parentBound=new Rectangle();
        /// <summary>
        /// 父类当前客户端大小
        /// </summary>
        public Rectangle ParentBound 
        {
            get { return parentBound; }
            set{parentBound= value;}
        }


        /// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // The COM wrappers for the frame collection and the current image are released
            // explicitly on every call, whether or not disposing is true, and then a collection is
            // forced.
            if (imgs != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(imgs)) System.Runtime.InteropServices.Marshal.ReleaseComObject(imgs);
                imgs = null;
            }
            if (image != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(image)) System.Runtime.InteropServices.Marshal.ReleaseComObject(image);
                image = null;
            }
            GC.Collect();
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Windows 窗体设计器生成的代码
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLUT));
            this.dv = new AxDicomObjects.AxDicomViewer();
            this.vs = new DevExpress.XtraEditors.VScrollBar();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cmbLut = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblLut = new DevExpress.XtraEditors.LabelControl();
            this.pic = new DevExpress.XtraEditors.PictureEdit();
            this.imageCurve = new PrintServer.Controls.ImageCurve();
            this.lblFilm = new DevExpress.XtraEditors.LabelControl();
            this.cmbType = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.dv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLut.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // dv
            // 
            this.dv.Enabled = true;
            this.dv.Location = new System.Drawing.Point(21, 24);
            this.dv.Name = "dv";
            this.dv.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("dv.OcxState")));
            this.dv.Size = new System.Drawing.Size(350, 350);
            this.dv.TabIndex = 1;
            // 
            // vs
            // 
            this.vs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vs.LargeChange = 1;
            this.vs.Location = new System.Drawing.Point(374, 24);
            this.vs.Maximum = 1;
            this.vs.Minimum = 1;
            this.vs.Name = "vs";
            this.vs.Size = new System.Drawing.Size(16, 350);
            this.vs.TabIndex = 2;
            this.vs.Value = 1;
            this.vs.ValueChanged += new System.EventHandler(this.vs_ValueChanged);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(575, 344);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(64, 30);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "应用";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(645, 344);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 30);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            // 
            // cmbLut
            // 
            this.cmbLut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLut.Location = new System.Drawing.Point(440, 352);
            this.cmbLut.Name = "cmbLut";
            this.cmbLut.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLut.Properties.MaxLength = 50;
            this.cmbLut.Size = new System.Drawing.Size(128, 23);
            this.cmbLut.TabIndex = 9;
            this.cmbLut.SelectedIndexChanged += new System.EventHandler(this.cmbLut_SelectedIndexChanged);
            this.cmbLut.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.cmbLut_PreviewKeyDown);
            // 
            // lblLut
            // 
            this.lblLut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLut.Location = new System.Drawing.Point(400, 356);
            this.lblLut.Name = "lblLut";
            this.lblLut.Size = new System.Drawing.Size(36, 14);
            this.lblLut.TabIndex = 8;
            this.lblLut.Text = "效果：";
            // 
            // pic
            // 
            this.pic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pic.Location = new System.Drawing.Point(21, 24);
            this.pic.Name = "pic";
            this.pic.Properties.Appearance.BackColor = System.Drawing.Color.Black;
            this.pic.Properties.Appearance.Options.UseBackColor = true;
            this.pic.Properties.ShowMenu = false;
            this.pic.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            this.pic.Size = new System.Drawing.Size(350, 350);
            this.pic.TabIndex = 10;
            // 
            // imageCurve
            // 
            this.imageCurve.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.imageCurve.Location = new System.Drawing.Point(443, 28);
            this.imageCurve.Name = "imageCurve";
            this.imageCurve.Size = new System.Drawing.Size(266, 264);
            this.imageCurve.TabIndex = 0;
            this.imageCurve.Load += new System.EventHandler(this.imageCurve_Load);
            this.imageCurve.ImageLevelChanged += new ImageLevelChangedEventHandler(this.imageCurve_ImageLevelChanged);
            // 
            // lblFilm
            // 
            this.lblFilm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFilm.Location = new System.Drawing.Point(400, 327);
            this.lblFilm.Name = "lblFilm";
            this.lblFilm.Size = new System.Drawing.Size(36, 14);
            this.lblFilm.TabIndex = 8;
            this.lblFilm.Text = "类型：";
            // 
            // cmbType
            // 
            this.cmbType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbType.EditValue = "灰阶胶片";
            this.cmbType.Location = new System.Drawing.Point(440, 323);
            this.cmbType.Name = "cmbType";
            this.cmbType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbType.Properties.Items.AddRange(new object[] {
            "灰阶胶片",
            "彩色胶片"});
            this.cmbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbType.Size = new System.Drawing.Size(128, 23);
            this.cmbType.TabIndex = 9;
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // FrmLUT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(738, 402);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.lblFilm);
            this.Controls.Add(this.cmbLut);
            this.Controls.Add(this.lblLut);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.vs);
            this.Controls.Add(this.dv);
            this.Controls.Add(this.imageCurve);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FrmLUT";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "显示效果";
            this.Load += new System.EventHandler(this.FrmLUT_Load);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FrmLUT_PreviewKeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLut.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbType.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void FrmLUT_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 当前图片
        /// </summary>
        private DicomImage image;
        /// <summary>
        /// 当前图片
        /// </summary>
        public DicomImage Image
        {
            get { return image; }
            set 
            {
                // Assigning a different image reapplies the current curve at once, so the preview
                // always reflects both the image and the curve.
                if (image !=value)
                {
                    image = value; 
                    changeImageLevel(); 

                } 
            }
        }
        private Rectangle imCurveRect = new Rectangle();
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The frame is the curve editor's bounds grown by 2 pixels on each side; OnPaint draws
            // the border and hangs the scales off it.
            this.imCurveRect = new Rectangle(imageCurve.Left-2, imageCurve.Top-2, imageCurve.Width + 4, imageCurve.Height + 4);
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.imCurveRect = new Rectangle(imageCurve.Left-2, imageCurve.Top-2, imageCurve.Width + 4, imageCurve.Height + 4);
            // The curve control is anchored bottom-right and moves on resize, so the scales
            // painted on the form must be redrawn.
            this.Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            int minX = 0;
            int maxX = 255;
            // Both axes map 0..255 onto the control's size. With a width of 266, xStep is about
            // 1.043, so the label 50 is drawn about 52 pixels right of the control's left edge.
            float xStep = imageCurve.Width / 255.0f;
            for (int i = minX; i <= maxX; i++)
            {
                // Short 5 pixel ticks every 10 units; the 2 pixel wide 12 pixel ticks and the
                // centred labels below are added every 50 units.
                if (i % 10 == 0)
                {
                    g.DrawLine(new Pen(Color.Black), new PointF((i - minX) * xStep + imageCurve.Left, imCurveRect.Bottom), new PointF((i - minX) * xStep + imageCurve.Left, imCurveRect.Bottom + 5));
                }
                if (i % 50 == 0)
                {
                    g.DrawLine(new Pen(Color.Black, 2), new PointF((i - minX) * xStep + imageCurve.Left, imCurveRect.Bottom), new PointF((i - minX) * xStep + imageCurve.Left, imCurveRect.Bottom + 12));

                    SizeF sf = g.MeasureString(i.ToString(), this.Font);
                    PointF p = new PointF((i - minX) * xStep + imageCurve.Left-sf.Width / 2, imCurveRect.Bottom + 12);
                    g.DrawString(i.ToString(), this.Font, new SolidBrush(Color.Black), p);

                }
            }

            int minY = 0;
            int maxY = 255;
            float yStep = imageCurve.Height / 255.0f;
            // The vertical scale grows upwards: level i sits i*yStep pixels above the control's
            // bottom, with labels right-aligned against a tick 10 pixels long.
            for (int i = minY; i <= maxY; i++)
            {
                if (i % 10 == 0)
                {
                    g.DrawLine(new Pen(Color.Black), new PointF(imCurveRect.Left - 5, imageCurve.Bottom - (i - minY) * yStep), new PointF(imCurveRect.Left, imageCurve.Bottom - +(i - minY) * yStep));
                }

                if (i % 50 == 0)
                {
                    g.DrawLine(new Pen(Color.Black, 2), new PointF(imCurveRect.Left - 10, imageCurve.Bottom - (i - minY) * yStep), new PointF(imCurveRect.Left, imageCurve.Bottom - (i - minY) * yStep));

                    SizeF sf = g.MeasureString(i.ToString(), this.Font);
                    PointF p = new PointF(imCurveRect.Left - 10 - sf.Width, imageCurve.Bottom - (i - minY) * yStep - sf.Height/2);
                    g.DrawString(i.ToString(), this.Font, new SolidBrush(Color.Black), p);
                }
            }

            g.DrawRectangle(new Pen(Color.Black, 2), imCurveRect);
        }

        private byte[] levelValue = new byte[256];
        private void imageCurve_ImageLevelChanged(object sender, ImageLevelEventArgs e)
        {
            // The editor's 256 byte levels replace the current curve, which is then applied to the
            // image being previewed.
            levelValue = e.LevelValue;
            changeImageLevel();
        }
        private void changeImageLevel()
        {
            // Without a loaded image the new levels are only kept, and they are applied when an
            // image is assigned.
            if (image == null) return;
            
            int[] levelValue2 = new int[256];
            for (int i = 0; i < levelValue.Length; i++)
            {
                // Byte levels are scaled to a 16-bit range for PictureWithLUT; 128 becomes 32768
                // and 255 becomes 65280.
                levelValue2[i] = levelValue[i] * 256;
            }
            
            //改变图片灰度值
            IntPtr ptr = new IntPtr(image.PictureWithLUT(levelValue2).Handle);
            // A zero handle means no bitmap was produced, so the previous preview stays on screen.
            if (ptr.ToInt32() == 0) return;
            Bitmap bmp = Bitmap.FromHbitmap(ptr);
            // The previous preview is released, since a drag makes one bitmap per level change.
            if (pic.Image != null) pic.Image.Dispose();
            pic.Image = bmp;
        }


        #region 应用选择
        /// <summary>
        /// lut名称
        /// </summary>
        public class LutNameSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// Name of the curve the user applied.
            /// </summary>
            public string LutName
            {
                get { return _lutName; }
                set { _lutName = value; }
            }
            private string _lutName = string.Empty;

            private bool isColor;
            /// <summary>
            /// True when the colour film type (combo index 1) was selected on Apply.
            /// </summary>
            public bool IsColor
            {
                get { return isColor; }
                set { isColor = value; }
            }
        }
        //定义代理
        public delegate void LutNameSelectedEventHandler(object sender, LutNameSelectedEventArgs e);

        //定义事件
        public event LutNameSelectedEventHandler OnLutNameSelected;

        /// <summary>
        /// Notifies subscribers only when someone is attached; btnApply_Click calls it last, after
        /// the file and the device record are updated.
        /// </summary>
        public void RaiseLutNameSelected(bool isColor,string lutName)
        {
            if (OnLutNameSelected != null)
            {
                LutNameSelectedEventArgs e = new LutNameSelectedEventArgs();
                e.IsColor = isColor;
                e.LutName = lutName;
                OnLutNameSelected(this, e);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // An empty name stops the save; the name must also pass isLegalName, because it
            // becomes a file name.
            if (cmbLut.Text.Trim() == string.Empty)
            {
                XtraMessageBox.Show(RES_NO_NAME, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                cmbLut.Focus();
                return;
            }
            if(!isLegalName(cmbLut.Text.Trim()))
            {
                XtraMessageBox.Show(this.RES_CONTAIN_INVALID_CHAR, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                cmbLut.Focus();
                return;
            }
            if (cmbLut.Text.Trim() != string.Empty)
            {
                int[] items = new int[256];
                for (int i = 0; i < levelValue.Length; i++)
                {
                    // The first 256 entries written are the same scaled levels that the preview
                    // uses, for example 255 becomes 65280.
                    items[i] = levelValue[i] * 256;
                }

                List<int> ls = items.ToList();
                // Key points follow as X, Y pairs after the 256 levels;
                // cmbLut_SelectedIndexChanged reads them back starting at entry 256.
                foreach (Point point in this.imageCurve.GetKeyPoints())
                {
                    ls.Add(point.X);
                    ls.Add(point.Y);
                }

                string lutPath = System.IO.Path.Combine(Application.StartupPath, "LUT");
                if(!System.IO.Directory.Exists(lutPath))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(lutPath);
                    }
                    catch (Exception exp)
                    {
                        XtraMessageBox.Show(RES_CREATE_FOLDER_ERROR + "\n" + lutPath + "\n" + exp.Message, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                string lutFilename = System.IO.Path.Combine(lutPath, cmbLut.Text + ".lut");

                // The file is named after the combo text, so saving under an existing name
                // replaces that curve.
                SaveLut(ls,lutFilename);
            }
            // The dialog is hidden before the database update and the event, so handlers run with
            // the form already off screen.
            // Closed rather than hidden: under Mono a modal dialog ended by Hide leaves its owner disabled.
            this.Close();

            if (cmbType.SelectedIndex == 0)
            {
                // The name is stored as the device's grayscale curve for index 0 and as its colour
                // curve otherwise, matching the split that RefreshLutCombo reads.
                ModalityBLL.UpdateLUT(modality.ModalityID, cmbLut.Text.Trim());
            }
            else
            {
                ModalityBLL.UpdateCLUT(modality.ModalityID, cmbLut.Text.Trim());
            }
            
            RaiseLutNameSelected(cmbType.SelectedIndex==1,cmbLut.Text);
        }

        /// <summary>
        /// 保存LUT文件
        /// </summary>
        /// <param name="ls">值</param>
        /// <param name="filename">保存路径</param>
        private void SaveLut(List<int> ls,string filename)
        {
            //文件默认参数
            if(System.IO.File.Exists(filename))
            {
                try
                {
                    // A failed delete is ignored, and the write below still proceeds.
                    System.IO.File.Delete(filename);
                }
                catch(Exception exp)
                {
                    exp.ToString();
                }
            }
            // The file is emptied and written from offset zero, one integer per line; a typical
            // file therefore has 256 level lines followed by two lines per key point.
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
            sw.Flush();
            sw.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            for (int i = 0; i < ls.Count; i++)
            {
                sw.WriteLine(ls[i].ToString());
            }
            sw.Flush();
            sw.Close();
            fs.Close();
        }
        /// <summary>
        /// 读取Lut文件
        /// </summary>
        /// <param name="filename"></param>
        private List<int> ReadLut(string filename)
        {
            List<int> ls = new List<int>();
            System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs);
            string temp=string.Empty;
            int value=0;
            while (!sr.EndOfStream)
            {
                temp = sr.ReadLine().Trim();
                // Lines that do not parse become 0 instead of being skipped, so the count is kept
                // and the X, Y pairs after entry 256 stay aligned.
                if(!int.TryParse(temp,out value))
                {
                    value=0;
                }
                ls.Add(value);
            }
            sr.Close();
            fs.Close();

            return ls;
        }
        #endregion

        private void cmbLut_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is reloaded when the selection is cleared, for example by RefreshLutCombo
            // finding no match.
            if (cmbLut.SelectedIndex == -1)
                return;

            #region 绘制关键点
            string lutPath = System.IO.Path.Combine(Application.StartupPath, "LUT");
            string filename = System.IO.Path.Combine(lutPath, cmbLut.Text+".lut");
            // Only the key points are taken from the file; the curve editor then produces the
            // levels that reach the preview.
            if (!System.IO.File.Exists(filename))
                return;
            List<Point> points = new List<Point>();
            if (!System.IO.File.Exists(filename))
            {
                points.Add(new Point(0, 264));
                points.Add(new Point(266, 0));
                imageCurve.SetKeyPoints(points);
                return;
            }
            List<int> ls = ReadLut(filename);
            // Pairs are read from entry 256 onward and an unpaired last value is dropped; for
            // example 256 level lines followed by 0, 264, 266, 0 give the points (0,264) and
            // (266,0).
            for (int i = 256; i < ls.Count; i += 2)
            {
                if (i + 1 >= ls.Count)
                {
                    break;
                }
                points.Add(new Point (ls[i], ls[i + 1]));
            }
            try
            {
                this.imageCurve.SetKeyPoints(points);
            }
            catch (Exception exp) 
            {
                // Key points rejected by the curve editor are reported, and the editor keeps its
                // previous curve.
                XtraMessageBox.Show(exp.Message, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        #region 用做进度调试
        private void vs_ValueChanged(object sender, EventArgs e)
        {
            // Guards against a value above the frame count, for example after a load that left
            // imgs empty while Value stayed at 1.
            if (vs.Value > imgs.Count) return;
            Image = imgs[vs.Value];
        }
        #endregion

        #region 确定取消
        private void FrmLUT_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }
        #endregion

        #region 删除功能部份
        /// <summary>
        /// lut名称
        /// </summary>
        public class LutNameDeletedEventArgs : EventArgs
        {
            public string LutName
            {
                get { return _lutName; }
                set { _lutName = value; }
            }
            private string _lutName = string.Empty;
        }
        //定义代理
        public delegate void LutNameDeletedEventHandler(object sender, LutNameDeletedEventArgs e);
        //定义事件
        public event LutNameDeletedEventHandler OnLutNameDeleted;
        /// <summary>
        /// Notifies subscribers only when someone is attached, passing the trimmed name that was
        /// just deleted.
        /// </summary>
        public void RaiseLutNameDeleted(string lutName)
        {
            if (OnLutNameDeleted != null)
            {
                LutNameDeletedEventArgs e = new LutNameDeletedEventArgs();
                e.LutName = lutName;
                OnLutNameDeleted(this, e);
            }
        }
        #endregion

        private void imageCurve_Load(object sender, EventArgs e)
        {

        }

        #region 胶片类型
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Without a device there is nothing to reload, which also covers the change that
            // SetLanguage makes before Modality is set.
            if (modality == null) return;
            // The preview reloads because the default sample depends on the film type; the
            // device's last film is looked up the same way for both types.
            LoadImages(modality.IP, modality.AETitle);
            RefreshLutCombo();
        }
        private void RefreshLutCombo()
        {
            string name = string.Empty;
            // Index 0 reads the device's grayscale curve name and any other index its colour curve
            // name; modality must be non-null here.
            if (cmbType.SelectedIndex == 0)
                name = modality.Lut.Trim();
            else
                name = modality.CLut.Trim();
            bool exists = false;
            for (int i = 0; i < cmbLut.Properties.Items.Count; i++)
            {
                if (cmbLut.Properties.Items[i].ToString().Trim().ToUpper() == name.Trim().ToUpper())
                {
                    cmbLut.SelectedIndex = i;
                    exists = true;
                    break;
                }
            }
            if (!exists)
                cmbLut.SelectedIndex = -1;
        }
        #endregion

        #region 判断名称合法性
        public bool isLegalName(string str)//判断是否是字母，数字，或者中文
        {
            // A character passes when it lies in the ideograph range of IsChineseLetter, or, after
            // lowercasing, is a digit, a lowercase letter or a hyphen; "Chest-01" therefore passes
            // and "a b" fails on the space.
            char[] cArray = str.ToLower().ToCharArray();
            foreach (char c in cArray)
            {
                int code = Convert.ToInt32(c);
                if (!IsChineseLetter(code))
                {
                    if (!(code >= 48 && code <= 57))
                        if (!(code >= 97 && code <= 122))
                            if (!(code >= 65 && code <= 90))
                                if (code != 45)
                                    return false;
                }
            }
            return true;
        }
        protected bool IsChineseLetter(int code)//判断是否为汉字
        {
            // The accepted range is 0x4E00 to 0x9FFF inclusive.
            int chfrom = Convert.ToInt32("4e00", 16);    //范围（0x4e00～0x9fff）转换成int（chfrom～chend）
            int chend = Convert.ToInt32("9fff", 16);
            if (code >= chfrom && code <= chend)
            {
                return true;     //当code在中文范围内返回true
            }
            else
            {
                return false;    //当code不在中文范围内返回false
            }
        }
        #endregion

        #region 删除当前效果
        private void cmbLut_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Acts only on a listed item; typed text that is not in the list cannot be deleted
            // this way.
            if (cmbLut.Text.Trim() == string.Empty ||cmbLut.SelectedIndex==-1) return;
            if (e.KeyCode == Keys.Delete)
            {
                // The question defaults to No. Declining sends Ctrl+Z to the combo to undo the
                // effect of the Delete key on its text.
                if (XtraMessageBox.Show(RES_DELETE_ITEM.Replace("{0}", cmbLut.Text.Trim()), RES_INFOMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    SendKeys.Send("^Z");
                    return;
                }
                string lutName = cmbLut.Text.Trim();
                string path = System.IO.Path.Combine(Application.StartupPath, "LUT");
                string filename = System.IO.Path.Combine(path, lutName + ".lut");
                if (System.IO.File.Exists(filename))
                {
                    // The file is removed first, then the combo item, so the list no longer offers
                    // a name without a file.
                    System.IO.File.Delete(filename);
                }
                cmbLut.Properties.Items.RemoveAt(cmbLut.SelectedIndex);
                cmbLut.Text = string.Empty;
                RaiseLutNameDeleted(lutName);
            }
        }
        #endregion

        #region 语言
        private string lang = string.Empty;
        /// <summary>
        /// 国际化
        /// </summary>
        public string Lang 
        {
            get { return lang; }
            set 
            {
                if (lang != value)
                {
                    // SetLanguage runs only when the value really changes, so assigning the same
                    // language again does not reset the film type.
                    lang = value;
                    SetLanguage();
                }
            }
        }
        private void SetLanguage()
        {
            string local = string.Empty;
            local = lang.Trim();
            if (lang.Trim() == string.Empty)
            {
                local = "zh-CHS";
            }
            // Any value other than zh-CHS or en-GB, compared without regard to case, falls back to
            // zh-CHS.
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB")
            {
                local = "zh-CHS";
            }

            // Setting the thread's UI culture makes the ResourceManager in UpdateUI return strings
            // for that culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(local);
            UpdateUI();

            cmbType.Properties.Items.Clear();
            // The type items are rebuilt in Chinese when local is zh-CHS in any letter case, and in
            // English otherwise.
            if (local.ToUpper() == "ZH-CHS")
            {
                cmbType.Properties.Items.Add("灰阶胶片");
                cmbType.Properties.Items.Add("彩色胶片");
            }
            else 
            {
                cmbType.Properties.Items.Add("Grayscale");
                cmbType.Properties.Items.Add("Color");
            }
            // Setting the index raises cmbType_SelectedIndexChanged, which reloads the preview and
            // the combo when a device is already set.
            cmbType.SelectedIndex = 0;
        }

        /// <summary>
        /// 更改UI语言
        /// </summary>
        private void UpdateUI()
        {
            // Captions and message texts come from the form's resources for the current UI culture
            // and overwrite the Chinese defaults below.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmLUT));
            btnApply.Text = resources.GetString("btnApply.Text");
            btnCancel.Text = resources.GetString("btnCancel.Text");
            lblFilm.Text = resources.GetString("lblFilm.Text");
            lblLut.Text = resources.GetString("lblLut.Text");
            this.Text = resources.GetString("this.Text");

            RES_INFOMATION = resources.GetString("RES_INFOMATION");
            RES_ERROR = resources.GetString("RES_ERROR");
            RES_NO_NAME = resources.GetString("RES_NO_NAME");
            RES_CONTAIN_INVALID_CHAR = resources.GetString("RES_CONTAIN_INVALID_CHAR");
            RES_CREATE_FOLDER_ERROR = resources.GetString("RES_CREATE_FOLDER_ERROR");
            RES_DELETE_ITEM = resources.GetString("RES_DELETE_ITEM");
        }


        /// <summary>
        /// Default message texts, used until UpdateUI replaces them; the {0} in RES_DELETE_ITEM is
        /// replaced with the curve name before it is shown.
        /// </summary>
        private string RES_INFOMATION = "提示";
        private string RES_ERROR = "错误";
        private string RES_CONTAIN_INVALID_CHAR = "效果中包含非法字符！";
        private string RES_CREATE_FOLDER_ERROR = "创建目录失败！";
        private string RES_DELETE_ITEM = "确定要删除当前选中项目【 {0}】吗？";
        private string RES_NO_NAME = "请输入效果名称！";
        #endregion
	}
}
