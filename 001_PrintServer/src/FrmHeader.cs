/*
 * A settings dialog in which staff pick a modality and a film size, then view, create, open, edit
 * or delete four PNG images: a header and a footer, each for colour and for greyscale film. Each
 * image is stored in a Layout folder beside the executable, under a name built from the
 * zero-padded modality ID, the slot name and the film size text. Choosing a modality loads its
 * print settings and the film sizes they use, and choosing a film size reloads all four slots from
 * disk. A new blank image takes its size from the matching print setting's printer and paper. The
 * printable area is fitted to the film's aspect ratio, and the space left above or below that
 * fitted area becomes the header or footer height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PrintServer.BLL;
using PrintServer.Model;
using PrintServer.Utility;

namespace PrintServer
{
    public partial class FrmHeader : XtraForm
    {
        /// <summary>
        /// Share of the vertical space not taken by the fitted film area that goes above it; 0.5
        /// splits that space equally between header and footer.
        /// </summary>
        private double headerPercent = 0.5;
        private Rectangle parentBound = new Rectangle();
        private List<PrintSetting> lsPrintSetting = new List<PrintSetting>();
        /// <summary>
        /// Fraction of the printable side kept for the film area in GetImage; the constructor
        /// replaces it with the ini value, which defaults to 0.98.
        /// </summary>
        private double actualUsed = 0.98f;
        #region init
        /// <summary>
        /// Reads the paper fraction first, so that any image created later uses it, then fills the
        /// modality list. Selecting the first modality fires cmbModality_SelectedIndexChanged, so
        /// print settings, film sizes and images are already loaded before the form is shown.
        /// </summary>
        public FrmHeader()
        {
            // The ini file is looked up next to the running executable, not in the working
            // directory.
            string dcmPrintIni = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            PrintServer.Utility.IniClass iniClass = new PrintServer.Utility.IniClass(dcmPrintIni);
            actualUsed = iniClass.GetDouble("选项", "实际使用纸张的百分比", 0.98);
            InitializeComponent();

            List<Modality> lsModality = ModalityBLL.GetListArray(string.Empty);
            this.cmbModality.Properties.Items.Clear();
            cmbModality.Properties.Items.AddRange(lsModality);
            // With no modalities nothing is selected, and CreateBitmap and btnOk_Click then refuse
            // to act.
            if (this.cmbModality.Properties.Items.Count > 0)
            {
                this.cmbModality.SelectedIndex = 0;
            }
        }
        #endregion

        #region language setting
        /// <summary>
        /// The message fields below start with built-in Chinese text and are replaced by resource
        /// strings once UpdateUI runs.
        /// </summary>
        private string lang = string.Empty;
        private string RES_ERROR = "错误";
        private string RES_INFOMATION = "提示";
        private string RES_SELECT_MODALITY_PLEASE = "请先选择设备标识！";
        private string RES_SELECT_FILMSIZE_PLEASE = "请先选择胶片尺寸！";
        private string RES_REFRESH_IMAGE_PLEASE = "图片编辑保存后，请点击左下角的刷新按钮重新加载！";
        private string RES_DELETE_IMAGE = "确定要删除该图片吗？";
        private string RES_CREATE_FOLDER_ERROR = "创建目录发生错误！";
        private string RES_IMAGE_EXIST_CREATE_NEW = "图片已经存在，是否要创建新图片？";
        private string RES_SAVE_IMAGE_ERROR = "保存图片是发生错误！";
        private string RES_NO_PRINTSETTING = "请先在打印设置中设置打印方案！";
        /// <summary>
        /// 语言
        /// </summary>
        public string Lang
        {
            get { return lang; }
            // SetLanguage runs only when the value really changes, so assigning the current
            // language again does not reload the text.
            set
            {
                if (lang != value)
                {
                    lang = value;
                    SetLanguage();
                }
            }
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        private void SetLanguage()
        {
            string culture = string.Empty;
            culture = lang.Trim();
            // Only zh-CHS and en-GB are accepted, in any letter case; blank or any other value
            // falls back to zh-CHS.
            if (lang.Trim() == string.Empty)
            {
                culture = "zh-CHS";
            }
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB")
            {
                culture = "zh-CHS";
            }
            // Sets the UI culture of the whole calling thread, not just this form, so other forms
            // on that thread also resolve resources in this culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            UpdateUI();
        }
        /// <summary>
        /// 根据语言设置更新界面
        /// </summary>
        private void UpdateUI()
        {
            // Looks up each control caption by key in this form's resources for the current UI
            // culture; the four slots on each tab share one key per button kind.
            ResourceManager manager = new ResourceManager(typeof(FrmHeader));
            this.btnCancel.Text = manager.GetString("btnCancel.Text");
            this.btnOk.Text = manager.GetString("btnOk.Text");
            this.btnRefresh.Text = manager.GetString("btnRefresh.Text");
            this.tpColor.Text = manager.GetString("tpColor.Text");
            this.tpMono.Text = manager.GetString("tpMono.Text");
            this.lblFilmSize.Text = manager.GetString("lblFilmSize.Text");
            this.lblModality.Text = manager.GetString("lblModality.Text");

            this.btn_color_footer_new.Text = manager.GetString("RES_BTN_NEW");
            this.btn_color_hospitalname_new.Text = manager.GetString("RES_BTN_NEW");
            this.btn_mono_footer_new.Text = manager.GetString("RES_BTN_NEW");
            this.btn_mono_hospitalname_new.Text = manager.GetString("RES_BTN_NEW");

            this.btn_color_footer_open.Text = manager.GetString("RES_BTN_OPEN");
            this.btn_color_hospitalname_open.Text = manager.GetString("RES_BTN_OPEN");
            this.btn_mono_footer_open.Text = manager.GetString("RES_BTN_OPEN");
            this.btn_mono_hospitalname_open.Text = manager.GetString("RES_BTN_OPEN");

            this.btn_color_footer_edit.Text = manager.GetString("RES_BTN_EDIT");
            this.btn_color_hospitalname_edit.Text = manager.GetString("RES_BTN_EDIT");
            this.btn_mono_footer_edit.Text = manager.GetString("RES_BTN_EDIT");
            this.btn_mono_hospitalname_edit.Text = manager.GetString("RES_BTN_EDIT");

            this.btn_color_footer_del.Text = manager.GetString("RES_BTN_DELETE");
            this.btn_color_hospitalname_del.Text = manager.GetString("RES_BTN_DELETE");
            this.btn_mono_footer_del.Text = manager.GetString("RES_BTN_DELETE");
            this.btn_mono_hospitalname_del.Text = manager.GetString("RES_BTN_DELETE");

            this.lbl_mono_hospitalname.Text = manager.GetString("RES_LBL_HOSPITALNAME");
            this.lbl_color_hospitalname.Text = manager.GetString("RES_LBL_HOSPITALNAME");

            this.lbl_mono_footer.Text = manager.GetString("RES_LBL_FOOTER");
            this.lbl_color_footer.Text = manager.GetString("RES_LBL_FOOTER");

            this.Text = manager.GetString("this.Text");
            // Message box texts are refreshed here, so any dialog shown after a language change
            // uses the new strings.
            RES_ERROR = manager.GetString("RES_ERROR");
            RES_INFOMATION = manager.GetString("RES_INFOMATION");
            RES_SELECT_MODALITY_PLEASE = manager.GetString("RES_SELECT_MODALITY_PLEASE");
            RES_SELECT_FILMSIZE_PLEASE = manager.GetString("RES_SELECT_FILMSIZE_PLEASE");
            RES_REFRESH_IMAGE_PLEASE = manager.GetString("RES_REFRESH_IMAGE_PLEASE");
            RES_DELETE_IMAGE = manager.GetString("RES_DELETE_IMAGE");
            RES_CREATE_FOLDER_ERROR = manager.GetString("RES_CREATE_FOLDER_ERROR");
            RES_IMAGE_EXIST_CREATE_NEW = manager.GetString("RES_IMAGE_EXIST_CREATE_NEW");
            RES_SAVE_IMAGE_ERROR = manager.GetString("RES_SAVE_IMAGE_ERROR");
            RES_NO_PRINTSETTING = manager.GetString("RES_NO_PRINTSETTING");
        }
        #endregion
        /// <summary>
        /// 头尾比
        /// </summary>
        public double HeaderPercent
        {
            get { return headerPercent; }
            set { headerPercent = value; }
        }
        /// <summary>
        /// 父窗体在屏幕上的位置和大小/可以保证其显示在父窗体的一侧
        /// </summary>
        public Rectangle ParentBound
        {
            get { return parentBound; }
            set { parentBound = value; }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 选择不同的modality
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbModality_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the film size first fires its change handler, which empties the pictures
            // before the new modality's sizes arrive.
            cmbFilmSize.SelectedIndex = -1;
            Modality m = (cmbModality.SelectedItem as Modality);
            if (m == null)
            {
                return;
            }
            // Keeps this modality's print settings in the field, where CreateBitmap searches them
            // for a matching film size and print type.
            lsPrintSetting = PrintSettingBLL.GetListArray("Modality.ModalityID=" + m.ModalityID);
            List<string> lsFilmSize = new List<string>();
            // Film sizes are trimmed, upper-cased and de-duplicated, so " 14inx17in" and
            // "14INX17IN" become one entry. This list replaces the preset sizes from the designer.
            foreach (PrintSetting ps in lsPrintSetting)
            {
                if (!lsFilmSize.Contains(ps.FilmSize.Trim().ToUpper()))
                {
                    lsFilmSize.Add(ps.FilmSize.Trim().ToUpper());
                }
            }
            cmbFilmSize.Properties.Items.Clear();
            cmbFilmSize.Properties.Items.AddRange(lsFilmSize);
            if (this.cmbFilmSize.Properties.Items.Count > 0)
            {
                // Selecting the first size fires cmbFilmSize_SelectedIndexChanged, which loads
                // that size's images.
                this.cmbFilmSize.SelectedIndex = 0;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Both a modality and a film size are required, because the saved file names are built
            // from them. The designer gives this button DialogResult.OK, so a dialog shown modally
            // closes when this handler returns.
            if (this.cmbModality.SelectedIndex == -1)
            {
                XtraMessageBox.Show(this.RES_SELECT_MODALITY_PLEASE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (this.cmbFilmSize.SelectedIndex == -1)
            {
                XtraMessageBox.Show(this.RES_SELECT_FILMSIZE_PLEASE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SaveSetting();
        }

        private void FrmHeader_Load(object sender, EventArgs e)
        {

        }
        #region 按钮功能
        //open
        private void btn_color_hospitalname_open_Click(object sender, EventArgs e)
        {
            // This handler and the three that follow it only replace the picture in memory; the
            // file on disk changes only when SaveSetting runs. Their buttons are hidden and
            // disabled in the designer.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                DialogResult dr = ofd.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                Image img = null;
                try
                {
                    // A file that cannot be read as an image is ignored and the current picture
                    // stays.
                    img = Image.FromFile(ofd.FileName);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
                // The Tag is left unchanged, so Edit and Delete still act on the slot's stored
                // file, not on the file opened here.
                this.pic_color_hospitalname.Image = img;
            }
        }

        private void btn_color_footer_open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                DialogResult dr = ofd.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                Image img = null;
                try
                {
                    img = Image.FromFile(ofd.FileName);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
                this.pic_color_footer.Image = img;
            }
        }

        private void btn_mono_hospitalname_open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                DialogResult dr = ofd.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                Image img = null;
                try
                {
                    img = Image.FromFile(ofd.FileName);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
                this.pic_mono_hospitalname.Image = img;
            }
        }

        private void btn_mono_footer_open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                DialogResult dr = ofd.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                Image img = null;
                try
                {
                    img = Image.FromFile(ofd.FileName);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
                this.pic_mono_footer.Image = img;
            }
        }
        //edit
        private void btn_color_hospitalname_edit_Click(object sender, EventArgs e)
        {
            // Tag holds the path set by LoadImage or CreateBitmap; an empty Tag fails File.Exists,
            // and then nothing happens.
            string fn = this.pic_color_hospitalname.Tag.ToString();
            if (File.Exists(fn))
            {
                // The message is shown before the external program starts, because the picture
                // here does not follow changes to the file until Refresh reloads it.
                XtraMessageBox.Show(RES_REFRESH_IMAGE_PLEASE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Diagnostics.Process.Start(fn);
            }
        }
        private void btn_color_footer_edit_Click(object sender, EventArgs e)
        {
            string fn = this.pic_color_footer.Tag.ToString();
            if (File.Exists(fn))
            {
                XtraMessageBox.Show(RES_REFRESH_IMAGE_PLEASE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Diagnostics.Process.Start(fn);
            }
        }
        private void btn_mono_footer_edit_Click(object sender, EventArgs e)
        {
            string fn = this.pic_mono_footer.Tag.ToString();
            if (File.Exists(fn))
            {
                XtraMessageBox.Show(RES_REFRESH_IMAGE_PLEASE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Diagnostics.Process.Start(fn);
            }
        }
        private void btn_mono_hospitalname_edit_Click(object sender, EventArgs e)
        {
            string fn = this.pic_mono_hospitalname.Tag.ToString();
            if (File.Exists(fn))
            {
                XtraMessageBox.Show(RES_REFRESH_IMAGE_PLEASE, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Diagnostics.Process.Start(fn);
            }
        }

        //delete
        private void btn_color_hospitalname_del_Click(object sender, EventArgs e)
        {
            // Deletion asks for confirmation with No as the default button. A missing file just
            // clears the picture. A failed delete is reported, and the picture and file stay.
            string fn = this.pic_color_hospitalname.Tag.ToString();
            if (File.Exists(fn))
            {
                // Here and in the three delete handlers below, answering No leaves both the file
                // and the picture as they are.
                if (XtraMessageBox.Show(RES_DELETE_IMAGE, RES_INFOMATION, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
                // ReadFile copied the image into memory, so the picture does not hold the file
                // open and the delete is not blocked by this form.
                try
                {
                    File.Delete(fn);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    XtraMessageBox.Show(ex.Message, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this.pic_color_hospitalname.Image = null;
            }
            else
            {
                // With no stored file, clearing the picture is enough, because SaveSetting skips
                // empty slots.
                this.pic_color_hospitalname.Image = null;
            }
        }
        private void btn_color_footer_del_Click(object sender, EventArgs e)
        {
            string fn = this.pic_color_footer.Tag.ToString();
            if (File.Exists(fn))
            {
                if (XtraMessageBox.Show(RES_DELETE_IMAGE, RES_INFOMATION, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
                try
                {
                    File.Delete(fn);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    XtraMessageBox.Show(ex.Message, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this.pic_color_footer.Image = null;
            }
            else
            {
                this.pic_color_footer.Image = null; 
            }
        }
        private void btn_mono_hospitalname_del_Click(object sender, EventArgs e)
        {
            string fn = this.pic_mono_hospitalname.Tag.ToString();
            if (File.Exists(fn))
            {
                if (XtraMessageBox.Show(RES_DELETE_IMAGE, RES_INFOMATION, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
                try
                {
                    File.Delete(fn);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    XtraMessageBox.Show(ex.Message, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this.pic_mono_hospitalname.Image = null;
            }
            else
            {
                this.pic_mono_hospitalname.Image  = null;
            }
        }
        private void btn_mono_footer_del_Click(object sender, EventArgs e)
        {
            string fn = this.pic_mono_footer.Tag.ToString();
            if (File.Exists(fn))
            {
                if (XtraMessageBox.Show(RES_DELETE_IMAGE, RES_INFOMATION, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
                try
                {
                    File.Delete(fn);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    XtraMessageBox.Show(ex.Message, RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                this.pic_mono_footer.Image = null;
            }
            else
            {
                this.pic_mono_footer.Image = null;
            }
        }
        #endregion
        /// <summary>
        /// Saves the four slots for the selected modality and film size, then reloads them from
        /// disk so that pictures and Tags match the files.
        /// </summary>
        private void SaveSetting()
        {
            string basePath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\Layout";
            // A folder creation error is reported but does not stop the save; each SaveImage then
            // tries to write its own file.
            if (!Directory.Exists(basePath))
            {
                try
                {
                    Directory.CreateDirectory(basePath);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(RES_CREATE_FOLDER_ERROR + "\n" + basePath + "\n" + ex.Message,
                        RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            Modality modality = (cmbModality.SelectedItem as Modality);
            // Slot names must match those used in LoadSetting and in the new-image handlers,
            // because they form part of the file name.
            SaveImage(this.pic_color_hospitalname.Image, modality, "COLOR_HOSPITALNAME");
            SaveImage(this.pic_color_footer.Image, modality, "COLOR_FOOTER");
            SaveImage(this.pic_mono_hospitalname.Image, modality, "MONO_HOSPITALNAME");
            SaveImage(this.pic_mono_footer.Image, modality, "MONO_FOOTER");

            // Reloading sets each Tag to the written path, which Edit and Delete need.
            LoadSetting();
        }
        private void SaveImage(Image img, Modality m, string film)
        {
            // An empty slot is skipped, so saving never deletes an existing file; removal happens
            // only through the delete buttons. An image read from its file, or already written to
            // it, is skipped too, so edits made to the file in another program are kept.
            if (img == null || img.Tag != null) { return; }
            string basePath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\Layout";
            // Example: modality ID 7, slot COLOR_FOOTER and film size 14INX17IN give
            // Layout\0007_COLOR_FOOTER_14INX17IN.png. GetImagePath and LoadImage build the same
            // name.
            string fn = basePath + "\\" + FormatInt(m.ModalityID, 4) + "_" + film + "_" + this.cmbFilmSize.Text + ".png";
            // Written through a managed stream: GDI+ under Mono takes a path with backslashes literally.
            try
            {
                using (FileStream fs = File.Create(fn)) img.Save(fs, ImageFormat.Png);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RES_SAVE_IMAGE_ERROR + "\n" + fn + "\n" + ex.Message,
                    RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds the same path as SaveImage and LoadImage for the current film size text without
        /// touching the disk; CreateBitmap uses it.
        /// </summary>
        private string GetImagePath(Modality m, string film)
        {
            string basePath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\Layout";
            return basePath + "\\" + FormatInt(m.ModalityID, 4) + "_" + film + "_" + this.cmbFilmSize.Text + ".png";
        }
        private void LoadImage(DevExpress.XtraEditors.PictureEdit pic, Modality m, string film)
        {
            // The picture and Tag are cleared first, so a slot with no file, or one that cannot be
            // read, shows empty and Edit and Delete find nothing to act on.
            pic.Image = null;
            pic.Tag = string.Empty;
            string basePath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\Layout";
            string fn = basePath + "\\" + FormatInt(m.ModalityID, 4) + "_" + film + "_" + this.cmbFilmSize.Text + ".png";
            // A missing file is the normal state for a slot that has never been created.
            if (!File.Exists(fn)) { return; }
            Image img = null;
            try
            {
                // Tag is set only after the image has loaded, so it never points to a file that
                // failed to read.
                img = ReadFile(fn);
                pic.Image = img;
                pic.Tag = fn;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Pads a non-negative number to n digits by adding 10^n and dropping the leading 1: i = 7,
        /// n = 4 gives 10007, then "0007". This holds for values from 0 to 10^n − 1.
        /// </summary>
        private string FormatInt(int i, int n)
        {
            int result = (int)(Math.Pow(10, n)) + i;
            string s = result.ToString();
            s = s.Substring(1, n);
            return s;
        }

        /// <summary>
        /// Refreshes all four slots from the files for the current modality and film size; the
        /// Refresh button uses it after external edits.
        /// </summary>
        private void LoadSetting()
        {
            Modality m = (cmbModality.SelectedItem as Modality);
            LoadImage(this.pic_color_hospitalname, m, "COLOR_HOSPITALNAME");
            LoadImage(this.pic_color_footer, m, "COLOR_FOOTER");
            LoadImage(this.pic_mono_hospitalname, m, "MONO_HOSPITALNAME");
            LoadImage(this.pic_mono_footer, m, "MONO_FOOTER");
        }

        /// <summary>
        /// Pictures are cleared first so that images from the previous size never stay on screen
        /// for a size that has none.
        /// </summary>
        private void cmbFilmSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.pic_color_footer.Image = null;
            this.pic_color_hospitalname.Image = null;
            this.pic_mono_footer.Image = null;
            this.pic_mono_hospitalname.Image = null;
            LoadSetting();
        }

        /// <summary>
        /// The last argument marks a header (true) or a footer (false); it chooses which margin
        /// GetImage measures.
        /// </summary>
        private void btn_color_footer_new_Click(object sender, EventArgs e)
        {
            this.CreateBitmap(this.pic_color_footer, "COLOR_FOOTER", false);
        }

        private void btn_mono_footer_new_Click(object sender, EventArgs e)
        {
            this.CreateBitmap(this.pic_mono_footer, "MONO_FOOTER", false);
        }

        private void btn_mono_hospitalname_new_Click(object sender, EventArgs e)
        {
            this.CreateBitmap(this.pic_mono_hospitalname, "MONO_HOSPITALNAME", true);
        }

        private void btn_color_hospitalname_new_Click(object sender, EventArgs e)
        {
            this.CreateBitmap(this.pic_color_hospitalname, "COLOR_HOSPITALNAME", true);
        }
        /// <summary>
        /// Copies the file into a new in-memory bitmap and disposes the original. A Bitmap opened
        /// from a file keeps that file locked until it is disposed, so this lets the edit and
        /// delete buttons work on a file that is on screen.
        /// </summary>
        private Image ReadFile(string fn)
        {
            Bitmap org = new Bitmap(new MemoryStream(File.ReadAllBytes(fn)));
            Bitmap bmp = new Bitmap(org.Width, org.Height);
            Graphics g = Graphics.FromImage(bmp);
            // Drawn at its pixel size, whatever resolution the file gives.
            g.DrawImage(org, 0, 0, org.Width, org.Height);
            g.Dispose();
            org.Dispose();
            bmp.Tag = fn;
            return bmp;
        }
        /// <summary>
        /// Creates a blank image sized for the slot, shows it, and writes it at once to the slot's
        /// file, so Edit can open it right away.
        /// </summary>
        private void CreateBitmap(PictureEdit pic, string film, bool isTop)
        {
            // Without a modality and a film size there is neither a print setting to match nor a
            // file name.
            if (cmbModality.SelectedIndex == -1 || cmbFilmSize.SelectedIndex == -1)
            {
                return;
            }
            string printType = string.Empty;
            // A slot name starting with COLOR_ needs a Color print setting; every other slot needs
            // Grayscale.
            if (film.ToUpper().Trim().IndexOf("COLOR_") == 0)
            {
                printType = "Color";
            }
            else
            {
                printType = "Grayscale";
            }
            PrintSetting p = null;
            // The first print setting for this modality whose film size and print type match,
            // ignoring case and spaces, is used.
            foreach (PrintSetting ps in lsPrintSetting)
            {
                if (ps.FilmSize.Trim().ToUpper() == this.cmbFilmSize.Text.Trim().ToUpper()
                    && ps.PrintType.ToUpper().Trim() == printType.ToUpper().Trim())
                {
                    p = ps;
                    break;
                }
            }
            if (p == null)
            {
                XtraMessageBox.Show(RES_NO_PRINTSETTING, RES_INFOMATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Replacing an image that is already on screen needs confirmation; answering No keeps
            // it.
            if (pic.Image != null)
            {
                if (XtraMessageBox.Show(RES_IMAGE_EXIST_CREATE_NEW, RES_INFOMATION, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }
            using (PrintDocument pd = new PrintDocument())
            {
                pd.DefaultPageSettings.Landscape = false;
                bool isExist = false;
                // The printer is used only if an installed printer has the same name, ignoring
                // case. Otherwise the page settings of the default printer in PrintDocument stay
                // in use.
                for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
                {
                    if (p.Printer.ToUpper().Trim() == PrinterSettings.InstalledPrinters[i].ToUpper().Trim())
                    {
                        isExist = true;
                        break;
                    }
                }
                if (isExist)
                {
                    isExist = false;
                    pd.PrinterSettings.PrinterName = p.Printer;
                    // The paper is matched by name, ignoring case; with no match, the printer's
                    // default paper size stays.
                    foreach (PaperSize item in pd.PrinterSettings.PaperSizes)
                    {
                        if (item.PaperName.Trim().ToUpper() == p.Paper.Trim().ToUpper())
                        {
                            isExist = true;
                            pd.DefaultPageSettings.PaperSize = item;
                            break;
                        }
                    }
                }
                // PrintableArea is in hundredths of an inch, so the new bitmap has one pixel per
                // hundredth of an inch of the printable area.
                Bitmap img = GetImage(PrinterManager.GetPrintableArea(pd.DefaultPageSettings), p.FilmSize, isTop);
                if (img != null)
                {
                    pic.Image = img;
                    // The saved path comes from the current modality, slot and film size, the same
                    // name that LoadImage reads later.
                    string filePath = GetImagePath(cmbModality.SelectedItem as Modality, film);
                    string fileFolder = Path.GetDirectoryName(filePath);
                    if (!Directory.Exists(fileFolder))
                    {
                        try
                        {
                            Directory.CreateDirectory(fileFolder);
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                            LogMan.LogException(1, ex);
                            return;
                        }
                    }
                    try
                    {
                        using (FileStream fs = File.Create(filePath)) img.Save(fs, ImageFormat.Png);
                        // Tag is set only after a successful write, so Edit and Delete never point
                        // to a file that was not written.
                        pic.Tag = filePath;
                        img.Tag = filePath;
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(RES_SAVE_IMAGE_ERROR + "\n" + filePath + "\n" + ex.Message,
                            RES_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    pic.Image = null;
                    pic.Tag = null;
                }
            }
        }
        public double ActualUsed
        {
            get { return actualUsed; }
            set { actualUsed = value; }
        }
        /// <summary>
        /// Returns a blank bitmap whose height is the margin above (header) or below (footer) the
        /// fitted film area, and whose width is the fitted width.
        /// </summary>
        private Bitmap GetImage(RectangleF rec, string filmsize, bool isTop)
        {
            float wid = 14f;
            float high = 17f;
            // Film width and height come from the film size text, for example 8 and 10 for
            // 8INX10IN.
            GetFilmSize(filmsize, out wid, out high);
            // Adding the left and top margins measures the page from its corner, and the origin is
            // then set to 0,0.
            rec.Width = rec.Width + rec.Left;
            rec.Height = rec.Height + rec.Top;
            rec.X = 0;
            rec.Y = 0;
            float temp = 0;
            // A landscape area is turned to portrait by swapping width and height.
            if (rec.Width > rec.Height)
            {
                temp = rec.Width;
                rec.Width = rec.Height;
                rec.Height = temp;
                temp = rec.Top;
                rec.Y = rec.Left;
                rec.X = temp;
            }
            int w, h;
            w = 0;
            h = 0;
            int top = 0;
            // rat1 is the page's height to width ratio and rat2 is the film's. A page relatively
            // taller than the film is limited by its width, otherwise by its height.
            float rat1 = rec.Height / rec.Width;
            float rat2 = 0;
            if (rec.Width > rec.Height)
            {
                rat2 = wid / high;
            }
            else
            {
                rat2 = high / wid;
            }
            // Width first, for example with film 8x10 (rat2 = 1.25), a page of 800x1100 and
            // actualUsed 0.98: w = 784, h = 980, top = (1100 − 980) × 0.5 = 60.
            if (rat1 >= rat2)
            {
                //width 优先
                w = (int)(rec.Width * actualUsed);
                h = (int)(w * rat2);

                // Spare height is split by headerPercent; for the 800x1100 example the header is
                // 784x60 and the footer 1100 − 980 − 60 = 60.
                top = (int)(rec.Top + (rec.Height - h) * headerPercent);
            }
            else
            {
                //height优先
                h = (int)(rec.Height * actualUsed);
                // Height first, for example with a page of 850x1000 (rat1 ≈ 1.18 < 1.25): h = 980
                // and w = 980 / 1.25 = 784.
                w = (int)(h / rat2);

                // The top margin takes headerPercent of the unused height fraction: 1000 × 0.02 ×
                // 0.5 = 10, which gives a 784x10 header and a 784x10 footer.
                top = (int)(rec.Top + rec.Height * (1 - actualUsed) * headerPercent);
            }

            Rectangle r = new Rectangle();
            // Header height is the distance from the top of the page to the fitted area; footer
            // height is whatever remains below it.
            if (isTop)
            {
                r.Width = w;
                r.Height = (int)(top - rec.Top);
            }
            else
            {
                r.Width = w;
                // A footer height of zero or less makes the Bitmap constructor throw.
                r.Height = (int)(rec.Height - h - top);
            }

            return new Bitmap(r.Width, r.Height);
        }
        /// <summary>
        /// Reads width and height from a film size such as 14INX17IN or 35CMX43CM; A3 and A4 become
        /// their sizes in millimetres. With no X separator it keeps the 14x17 default.
        /// </summary>
        private void GetFilmSize(string filmsize, out float w, out float h)
        {
            w = 14F;
            h = 17F;
            // Only A3 and A4 are matched case-insensitively; the later search for X, IN and CM is
            // case-sensitive, which the upper-cased combo text meets.
            switch (filmsize.ToUpper())
            {
                case "A3":
                    filmsize = "297X420";
                    break;
                case "A4":
                    filmsize = "210X297";
                    break;
                default:
                    break;
            }
            // An underscore is read as a decimal point and * as the separator, so 10_5*12 gives
            // 10.5 and 12.
            filmsize = filmsize.Replace("_", ".");
            filmsize = filmsize.Replace("*", "X");
            int n = filmsize.IndexOf("X");
            if (n > 0)
            {
                string part1 = filmsize.Substring(0, n);
                string part2 = filmsize.Substring(n + 1, filmsize.Length - n - 1);
                // A unit suffix is removed only when it follows at least one character, so 14IN
                // becomes 14.
                if (part1.IndexOf("IN") > 0)
                {
                    part1 = part1.Replace("IN", "");
                }
                else if (part1.IndexOf("CM") > 0)
                {
                    part1 = part1.Replace("CM", "");
                }
                if (part2.IndexOf("IN") > 0)
                {
                    part2 = part2.Replace("IN", "");
                }
                else if (part2.IndexOf("CM") > 0)
                {
                    part2 = part2.Replace("CM", "");
                }

                // A part that does not parse sets its dimension to 0, because TryParse writes 0 to
                // its output on failure.
                float.TryParse(part1, out w);
                float.TryParse(part2, out h);
            }
        }

        /// <summary>
        /// Reloads the four slots from disk after they have been edited in an external program.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.LoadSetting();
        }
    }
}
