/*
 * A Windows Forms dialog that edits the print server's options, stored in the 选项 section of
 * DcmPrintServer.ini in the executable's folder. The constructor builds the controls, reads every
 * key, and repairs values that are out of range before showing them. Setting Lang changes the
 * thread's UI culture and reloads captions and message strings from resources. Save writes every
 * control back to the same file, updates the autorun entry and closes the dialog with OK; Cancel
 * closes it without writing. A toggle button grows the window to show the advanced print options
 * or shrinks it back.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PrintServer.Model;
using PrintServer.Utility;
using System.Threading;
using System.Globalization;
using PrintServer.BLL;
using System.Collections.Generic;
using System.IO;
namespace PrintServer
{
	public class FrmOption : XtraForm
	{

		/// <summary>
		/// Culture name given through Lang; it stays empty until a caller sets it, so the
		/// designer's Chinese captions remain in place.
		/// </summary>
		private string lang = string.Empty;


		/// <summary>
		/// Message strings default to Chinese and are replaced by UpdateUI, so message boxes follow
		/// the chosen language.
		/// </summary>
		private string RES_ERROR = "错误";

		private string RES_INFOMATION = "提示";

		private string RES_CHANGE_FOLDER = "当前的数据存储目录下已有数据，是否要更改目录？";

		private string RES_AUTORUN_INFO = "由于用户权限的问题，操作注册表失败！\n您可以将在启动组中创建本程序的快捷方式，以便开机自动运行！";

		/// <summary>
		/// Rectangle supplied by the caller through ParentBound; this form's code only stores it.
		/// </summary>
		private Rectangle parentBound = default(Rectangle);


		private IContainer components = null;

		private SimpleButton btnSave;

		private SimpleButton btnCancel;

		private XtraTabControl xtraTabControl1;

		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;

		private XtraTabPage xtraTabPage2;

		private TextEdit txtPort;

		private ButtonEdit txtPath;

		private ComboBoxEdit cmbLogType;

		private LabelControl lblLogType;

		private LabelControl lblPath;

		private LabelControl lblPort;

		private CheckEdit chkAutoRun;

		private LabelControl lblMintues;

		private CheckEdit chkBlockShutdown;

		private LabelControl lblLock;

		private SpinEdit spnLock;

		private CheckEdit chkExitShutdown;

		private CheckEdit chkSave;

		private XtraTabControl tbControl;

		private DevExpress.XtraTab.XtraTabPage xtraTabPage3;

		private DevExpress.XtraTab.XtraTabPage xtraTabPage4;

		private SimpleButton btnMore;

		private SpinEdit spnactualUsed;

		private LabelControl lblactualUsed;

		private CheckEdit chkisMultiThreadPrint;

		private SpinEdit spnDeleteDays;

		private LabelControl lblDeleteDays;

		private CheckEdit chkIsSaveBmp;

		private CheckEdit chkIS_STRETCH_IMAGE;

		private CheckEdit chkIS_STRETCH_PRINT;

		private CheckEdit chkIS_LANDSCAPE_HEADER;

		private CheckEdit chkIsFlipPrint;

		private SpinEdit spnHeaderPercent;

		private LabelControl lblHeaderPercent;

		private SpinEdit spnDelay;

		private LabelControl lblDelay;

		private CheckEdit chkIsDrawBlackWholePrintable;

		private SpinEdit spnImageCellZoom;

		private LabelControl lblImageCellZoom;

		/// <summary>
		/// Disposes the designer container only when called from Dispose(), not from the finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up layout and spinner limits: lock 1–30, delay 0–150, delete days 1–30, paper use
		/// 0.1–1, header share and zoom up to 1, with the three fractional spinners stepping by
		/// 0.001. Its default values (for example port 5040) are overwritten by the constructor's
		/// ini reads.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOption));
			this.btnSave = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
			this.chkSave = new DevExpress.XtraEditors.CheckEdit();
			this.spnLock = new DevExpress.XtraEditors.SpinEdit();
			this.chkBlockShutdown = new DevExpress.XtraEditors.CheckEdit();
			this.chkExitShutdown = new DevExpress.XtraEditors.CheckEdit();
			this.chkAutoRun = new DevExpress.XtraEditors.CheckEdit();
			this.txtPort = new DevExpress.XtraEditors.TextEdit();
			this.txtPath = new DevExpress.XtraEditors.ButtonEdit();
			this.cmbLogType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblLogType = new DevExpress.XtraEditors.LabelControl();
			this.lblMintues = new DevExpress.XtraEditors.LabelControl();
			this.lblLock = new DevExpress.XtraEditors.LabelControl();
			this.lblPath = new DevExpress.XtraEditors.LabelControl();
			this.lblPort = new DevExpress.XtraEditors.LabelControl();
			this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
			this.tbControl = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
			this.spnImageCellZoom = new DevExpress.XtraEditors.SpinEdit();
			this.lblImageCellZoom = new DevExpress.XtraEditors.LabelControl();
			this.chkIsDrawBlackWholePrintable = new DevExpress.XtraEditors.CheckEdit();
			this.chkIS_STRETCH_IMAGE = new DevExpress.XtraEditors.CheckEdit();
			this.chkIS_STRETCH_PRINT = new DevExpress.XtraEditors.CheckEdit();
			this.chkIS_LANDSCAPE_HEADER = new DevExpress.XtraEditors.CheckEdit();
			this.chkIsFlipPrint = new DevExpress.XtraEditors.CheckEdit();
			this.spnHeaderPercent = new DevExpress.XtraEditors.SpinEdit();
			this.lblHeaderPercent = new DevExpress.XtraEditors.LabelControl();
			this.spnactualUsed = new DevExpress.XtraEditors.SpinEdit();
			this.lblactualUsed = new DevExpress.XtraEditors.LabelControl();
			this.chkisMultiThreadPrint = new DevExpress.XtraEditors.CheckEdit();
			this.spnDelay = new DevExpress.XtraEditors.SpinEdit();
			this.lblDelay = new DevExpress.XtraEditors.LabelControl();
			this.spnDeleteDays = new DevExpress.XtraEditors.SpinEdit();
			this.lblDeleteDays = new DevExpress.XtraEditors.LabelControl();
			this.chkIsSaveBmp = new DevExpress.XtraEditors.CheckEdit();
			this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
			this.btnMore = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.xtraTabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSave.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnLock.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkBlockShutdown.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkExitShutdown.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoRun.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbLogType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbControl)).BeginInit();
			this.tbControl.SuspendLayout();
			this.xtraTabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnImageCellZoom.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsDrawBlackWholePrintable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIS_STRETCH_IMAGE.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIS_STRETCH_PRINT.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIS_LANDSCAPE_HEADER.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsFlipPrint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnHeaderPercent.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnactualUsed.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkisMultiThreadPrint.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnDelay.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnDeleteDays.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsSaveBmp.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.Location = new System.Drawing.Point(238, 617);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(64, 30);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "保存";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(308, 617);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 30);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "取消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// xtraTabControl1
			// 
			this.xtraTabControl1.Location = new System.Drawing.Point(18, 27);
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
			this.xtraTabControl1.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
			this.xtraTabControl1.Size = new System.Drawing.Size(358, 187);
			this.xtraTabControl1.TabIndex = 6;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.xtraTabPage1,
			this.xtraTabPage2});
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Controls.Add(this.chkSave);
			this.xtraTabPage1.Controls.Add(this.spnLock);
			this.xtraTabPage1.Controls.Add(this.chkBlockShutdown);
			this.xtraTabPage1.Controls.Add(this.chkExitShutdown);
			this.xtraTabPage1.Controls.Add(this.chkAutoRun);
			this.xtraTabPage1.Controls.Add(this.txtPort);
			this.xtraTabPage1.Controls.Add(this.txtPath);
			this.xtraTabPage1.Controls.Add(this.cmbLogType);
			this.xtraTabPage1.Controls.Add(this.lblLogType);
			this.xtraTabPage1.Controls.Add(this.lblMintues);
			this.xtraTabPage1.Controls.Add(this.lblLock);
			this.xtraTabPage1.Controls.Add(this.lblPath);
			this.xtraTabPage1.Controls.Add(this.lblPort);
			this.xtraTabPage1.Name = "xtraTabPage1";
			this.xtraTabPage1.Size = new System.Drawing.Size(354, 183);
			this.xtraTabPage1.Text = "  常规  ";
			// 
			// chkSave
			// 
			this.chkSave.Location = new System.Drawing.Point(200, 142);
			this.chkSave.Name = "chkSave";
			this.chkSave.Properties.Caption = "存储打印数据";
			this.chkSave.Size = new System.Drawing.Size(127, 19);
			this.chkSave.TabIndex = 8;
			// 
			// spnLock
			// 
			this.spnLock.EditValue = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.spnLock.Location = new System.Drawing.Point(90, 89);
			this.spnLock.Name = "spnLock";
			this.spnLock.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spnLock.Properties.DisplayFormat.FormatString = "d";
			this.spnLock.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spnLock.Properties.EditFormat.FormatString = "d";
			this.spnLock.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spnLock.Properties.Mask.EditMask = "d";
			this.spnLock.Properties.MaxValue = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.spnLock.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnLock.Size = new System.Drawing.Size(68, 23);
			this.spnLock.TabIndex = 7;
			// 
			// chkBlockShutdown
			// 
			this.chkBlockShutdown.Location = new System.Drawing.Point(88, 142);
			this.chkBlockShutdown.Name = "chkBlockShutdown";
			this.chkBlockShutdown.Properties.Caption = "阻止 Windows 退出";
			this.chkBlockShutdown.Size = new System.Drawing.Size(130, 19);
			this.chkBlockShutdown.TabIndex = 6;
			// 
			// chkExitShutdown
			// 
			this.chkExitShutdown.Location = new System.Drawing.Point(200, 117);
			this.chkExitShutdown.Name = "chkExitShutdown";
			this.chkExitShutdown.Properties.Caption = "退出后关机";
			this.chkExitShutdown.Size = new System.Drawing.Size(125, 19);
			this.chkExitShutdown.TabIndex = 6;
			// 
			// chkAutoRun
			// 
			this.chkAutoRun.Location = new System.Drawing.Point(88, 117);
			this.chkAutoRun.Name = "chkAutoRun";
			this.chkAutoRun.Properties.Caption = "开机自动运行";
			this.chkAutoRun.Size = new System.Drawing.Size(106, 19);
			this.chkAutoRun.TabIndex = 6;
			// 
			// txtPort
			// 
			this.txtPort.EditValue = "5040";
			this.txtPort.Location = new System.Drawing.Point(90, 22);
			this.txtPort.Name = "txtPort";
			this.txtPort.Properties.DisplayFormat.FormatString = "d";
			this.txtPort.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.txtPort.Properties.EditFormat.FormatString = "d";
			this.txtPort.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.txtPort.Properties.Mask.EditMask = "d";
			this.txtPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.txtPort.Size = new System.Drawing.Size(68, 23);
			this.txtPort.TabIndex = 5;
			// 
			// txtPath
			// 
			this.txtPath.EditValue = "d:\\PrintData";
			this.txtPath.Location = new System.Drawing.Point(90, 56);
			this.txtPath.Name = "txtPath";
			this.txtPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.txtPath.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.txtPath.Size = new System.Drawing.Size(240, 23);
			this.txtPath.TabIndex = 4;
			this.txtPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtPath_ButtonClick);
			// 
			// cmbLogType
			// 
			this.cmbLogType.Location = new System.Drawing.Point(242, 22);
			this.cmbLogType.Name = "cmbLogType";
			this.cmbLogType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbLogType.Properties.Items.AddRange(new object[] {
			"None",
			"Simple",
			"Full"});
			this.cmbLogType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cmbLogType.Size = new System.Drawing.Size(88, 23);
			this.cmbLogType.TabIndex = 3;
			// 
			// lblLogType
			// 
			this.lblLogType.Location = new System.Drawing.Point(176, 25);
			this.lblLogType.Name = "lblLogType";
			this.lblLogType.Size = new System.Drawing.Size(60, 14);
			this.lblLogType.TabIndex = 2;
			this.lblLogType.Text = "日志模式：";
			// 
			// lblMintues
			// 
			this.lblMintues.Location = new System.Drawing.Point(176, 92);
			this.lblMintues.Name = "lblMintues";
			this.lblMintues.Size = new System.Drawing.Size(84, 14);
			this.lblMintues.TabIndex = 2;
			this.lblMintues.Text = "分钟后自动锁定";
			// 
			// lblLock
			// 
			this.lblLock.Location = new System.Drawing.Point(24, 92);
			this.lblLock.Name = "lblLock";
			this.lblLock.Size = new System.Drawing.Size(60, 14);
			this.lblLock.TabIndex = 2;
			this.lblLock.Text = "定时锁定：";
			// 
			// lblPath
			// 
			this.lblPath.Location = new System.Drawing.Point(24, 59);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(60, 14);
			this.lblPath.TabIndex = 2;
			this.lblPath.Text = "存储目录：";
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(24, 25);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(60, 14);
			this.lblPort.TabIndex = 2;
			this.lblPort.Text = "监听端口：";
			// 
			// xtraTabPage2
			// 
			this.xtraTabPage2.Name = "xtraTabPage2";
			this.xtraTabPage2.PageVisible = false;
			this.xtraTabPage2.Size = new System.Drawing.Size(352, 181);
			this.xtraTabPage2.Text = "xtraTabPage2";
			// 
			// tbControl
			// 
			this.tbControl.Location = new System.Drawing.Point(18, 263);
			this.tbControl.Name = "tbControl";
			this.tbControl.SelectedTabPage = this.xtraTabPage3;
			this.tbControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
			this.tbControl.Size = new System.Drawing.Size(358, 342);
			this.tbControl.TabIndex = 7;
			this.tbControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.xtraTabPage3,
			this.xtraTabPage4});
			this.tbControl.Visible = false;
			// 
			// xtraTabPage3
			// 
			this.xtraTabPage3.Controls.Add(this.spnImageCellZoom);
			this.xtraTabPage3.Controls.Add(this.lblImageCellZoom);
			this.xtraTabPage3.Controls.Add(this.chkIsDrawBlackWholePrintable);
			this.xtraTabPage3.Controls.Add(this.chkIS_STRETCH_IMAGE);
			this.xtraTabPage3.Controls.Add(this.chkIS_STRETCH_PRINT);
			this.xtraTabPage3.Controls.Add(this.chkIS_LANDSCAPE_HEADER);
			this.xtraTabPage3.Controls.Add(this.chkIsFlipPrint);
			this.xtraTabPage3.Controls.Add(this.spnHeaderPercent);
			this.xtraTabPage3.Controls.Add(this.lblHeaderPercent);
			this.xtraTabPage3.Controls.Add(this.spnactualUsed);
			this.xtraTabPage3.Controls.Add(this.lblactualUsed);
			this.xtraTabPage3.Controls.Add(this.chkisMultiThreadPrint);
			this.xtraTabPage3.Controls.Add(this.spnDelay);
			this.xtraTabPage3.Controls.Add(this.lblDelay);
			this.xtraTabPage3.Controls.Add(this.spnDeleteDays);
			this.xtraTabPage3.Controls.Add(this.lblDeleteDays);
			this.xtraTabPage3.Controls.Add(this.chkIsSaveBmp);
			this.xtraTabPage3.Name = "xtraTabPage3";
			this.xtraTabPage3.Size = new System.Drawing.Size(354, 338);
			this.xtraTabPage3.Text = "  常规  ";
			// 
			// spnImageCellZoom
			// 
			this.spnImageCellZoom.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnImageCellZoom.Location = new System.Drawing.Point(225, 297);
			this.spnImageCellZoom.Name = "spnImageCellZoom";
			this.spnImageCellZoom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spnImageCellZoom.Properties.Increment = new decimal(new int[] {
			1,
			0,
			0,
			196608});
			this.spnImageCellZoom.Properties.MaxValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnImageCellZoom.Size = new System.Drawing.Size(57, 23);
			this.spnImageCellZoom.TabIndex = 19;
			// 
			// lblImageCellZoom
			// 
			this.lblImageCellZoom.Location = new System.Drawing.Point(90, 300);
			this.lblImageCellZoom.Name = "lblImageCellZoom";
			this.lblImageCellZoom.Size = new System.Drawing.Size(84, 14);
			this.lblImageCellZoom.TabIndex = 18;
			this.lblImageCellZoom.Text = "图像缩放比例：";
			// 
			// chkIsDrawBlackWholePrintable
			// 
			this.chkIsDrawBlackWholePrintable.Location = new System.Drawing.Point(88, 162);
			this.chkIsDrawBlackWholePrintable.Name = "chkIsDrawBlackWholePrintable";
			this.chkIsDrawBlackWholePrintable.Properties.Caption = "以黑色填充整个可打印区域";
			this.chkIsDrawBlackWholePrintable.Size = new System.Drawing.Size(256, 19);
			this.chkIsDrawBlackWholePrintable.TabIndex = 17;
			// 
			// chkIS_STRETCH_IMAGE
			// 
			this.chkIS_STRETCH_IMAGE.Location = new System.Drawing.Point(88, 139);
			this.chkIS_STRETCH_IMAGE.Name = "chkIS_STRETCH_IMAGE";
			this.chkIS_STRETCH_IMAGE.Properties.Caption = "不按原始宽高比打印时拉伸图像";
			this.chkIS_STRETCH_IMAGE.Size = new System.Drawing.Size(256, 19);
			this.chkIS_STRETCH_IMAGE.TabIndex = 16;
			// 
			// chkIS_STRETCH_PRINT
			// 
			this.chkIS_STRETCH_PRINT.Location = new System.Drawing.Point(88, 114);
			this.chkIS_STRETCH_PRINT.Name = "chkIS_STRETCH_PRINT";
			this.chkIS_STRETCH_PRINT.Properties.Caption = "按原始宽高比打印";
			this.chkIS_STRETCH_PRINT.Size = new System.Drawing.Size(256, 19);
			this.chkIS_STRETCH_PRINT.TabIndex = 15;
			// 
			// chkIS_LANDSCAPE_HEADER
			// 
			this.chkIS_LANDSCAPE_HEADER.Location = new System.Drawing.Point(88, 89);
			this.chkIS_LANDSCAPE_HEADER.Name = "chkIS_LANDSCAPE_HEADER";
			this.chkIS_LANDSCAPE_HEADER.Properties.Caption = "横向打印时打印页眉页脚";
			this.chkIS_LANDSCAPE_HEADER.Size = new System.Drawing.Size(256, 19);
			this.chkIS_LANDSCAPE_HEADER.TabIndex = 14;
			// 
			// chkIsFlipPrint
			// 
			this.chkIsFlipPrint.Location = new System.Drawing.Point(88, 64);
			this.chkIsFlipPrint.Name = "chkIsFlipPrint";
			this.chkIsFlipPrint.Properties.Caption = "反转打印";
			this.chkIsFlipPrint.Size = new System.Drawing.Size(256, 19);
			this.chkIsFlipPrint.TabIndex = 13;
			// 
			// spnHeaderPercent
			// 
			this.spnHeaderPercent.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnHeaderPercent.Location = new System.Drawing.Point(225, 270);
			this.spnHeaderPercent.Name = "spnHeaderPercent";
			this.spnHeaderPercent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spnHeaderPercent.Properties.Increment = new decimal(new int[] {
			1,
			0,
			0,
			196608});
			this.spnHeaderPercent.Properties.MaxValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnHeaderPercent.Size = new System.Drawing.Size(57, 23);
			this.spnHeaderPercent.TabIndex = 12;
			// 
			// lblHeaderPercent
			// 
			this.lblHeaderPercent.Location = new System.Drawing.Point(90, 273);
			this.lblHeaderPercent.Name = "lblHeaderPercent";
			this.lblHeaderPercent.Size = new System.Drawing.Size(132, 14);
			this.lblHeaderPercent.TabIndex = 11;
			this.lblHeaderPercent.Text = "页眉占空白区域的比例：";
			// 
			// spnactualUsed
			// 
			this.spnactualUsed.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnactualUsed.Location = new System.Drawing.Point(225, 243);
			this.spnactualUsed.Name = "spnactualUsed";
			this.spnactualUsed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spnactualUsed.Properties.Increment = new decimal(new int[] {
			1,
			0,
			0,
			196608});
			this.spnactualUsed.Properties.MaxValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnactualUsed.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.spnactualUsed.Size = new System.Drawing.Size(57, 23);
			this.spnactualUsed.TabIndex = 12;
			// 
			// lblactualUsed
			// 
			this.lblactualUsed.Location = new System.Drawing.Point(90, 246);
			this.lblactualUsed.Name = "lblactualUsed";
			this.lblactualUsed.Size = new System.Drawing.Size(132, 14);
			this.lblactualUsed.TabIndex = 11;
			this.lblactualUsed.Text = "实际使用纸张的百分比：";
			// 
			// chkisMultiThreadPrint
			// 
			this.chkisMultiThreadPrint.Location = new System.Drawing.Point(88, 39);
			this.chkisMultiThreadPrint.Name = "chkisMultiThreadPrint";
			this.chkisMultiThreadPrint.Properties.Caption = "多线程模式打印";
			this.chkisMultiThreadPrint.Size = new System.Drawing.Size(256, 19);
			this.chkisMultiThreadPrint.TabIndex = 10;
			// 
			// spnDelay
			// 
			this.spnDelay.EditValue = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.spnDelay.Location = new System.Drawing.Point(225, 189);
			this.spnDelay.Name = "spnDelay";
			this.spnDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spnDelay.Properties.DisplayFormat.FormatString = "d";
			this.spnDelay.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spnDelay.Properties.EditFormat.FormatString = "d";
			this.spnDelay.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spnDelay.Properties.Mask.EditMask = "d";
			this.spnDelay.Properties.MaxValue = new decimal(new int[] {
			150,
			0,
			0,
			0});
			this.spnDelay.Size = new System.Drawing.Size(57, 23);
			this.spnDelay.TabIndex = 9;
			// 
			// lblDelay
			// 
			this.lblDelay.Location = new System.Drawing.Point(90, 192);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.Size = new System.Drawing.Size(96, 14);
			this.lblDelay.TabIndex = 8;
			this.lblDelay.Text = "延时多少秒启动：";
			// 
			// spnDeleteDays
			// 
			this.spnDeleteDays.EditValue = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.spnDeleteDays.Location = new System.Drawing.Point(225, 216);
			this.spnDeleteDays.Name = "spnDeleteDays";
			this.spnDeleteDays.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spnDeleteDays.Properties.DisplayFormat.FormatString = "d";
			this.spnDeleteDays.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spnDeleteDays.Properties.EditFormat.FormatString = "d";
			this.spnDeleteDays.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spnDeleteDays.Properties.Mask.EditMask = "d";
			this.spnDeleteDays.Properties.MaxValue = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.spnDeleteDays.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spnDeleteDays.Size = new System.Drawing.Size(57, 23);
			this.spnDeleteDays.TabIndex = 9;
			// 
			// lblDeleteDays
			// 
			this.lblDeleteDays.Location = new System.Drawing.Point(90, 219);
			this.lblDeleteDays.Name = "lblDeleteDays";
			this.lblDeleteDays.Size = new System.Drawing.Size(108, 14);
			this.lblDeleteDays.TabIndex = 8;
			this.lblDeleteDays.Text = "删除几天前的数据：";
			// 
			// chkIsSaveBmp
			// 
			this.chkIsSaveBmp.Location = new System.Drawing.Point(88, 14);
			this.chkIsSaveBmp.Name = "chkIsSaveBmp";
			this.chkIsSaveBmp.Properties.Caption = "存储最后的打印图像";
			this.chkIsSaveBmp.Size = new System.Drawing.Size(256, 19);
			this.chkIsSaveBmp.TabIndex = 7;
			// 
			// xtraTabPage4
			// 
			this.xtraTabPage4.Name = "xtraTabPage4";
			this.xtraTabPage4.PageVisible = false;
			this.xtraTabPage4.Size = new System.Drawing.Size(352, 336);
			this.xtraTabPage4.Text = "xtraTabPage4";
			// 
			// btnMore
			// 
			this.btnMore.Location = new System.Drawing.Point(18, 222);
			this.btnMore.Name = "btnMore";
			this.btnMore.Size = new System.Drawing.Size(18, 30);
			this.btnMore.TabIndex = 8;
			this.btnMore.Text = "↓";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			// 
			// FrmOption
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(393, 658);
			this.Controls.Add(this.btnMore);
			this.Controls.Add(this.tbControl);
			this.Controls.Add(this.xtraTabControl1);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FrmOption";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "系统设置";
			this.Load += new System.EventHandler(this.FrmOption_Load);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.xtraTabPage1.ResumeLayout(false);
			this.xtraTabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSave.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnLock.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkBlockShutdown.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkExitShutdown.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoRun.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbLogType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbControl)).EndInit();
			this.tbControl.ResumeLayout(false);
			this.xtraTabPage3.ResumeLayout(false);
			this.xtraTabPage3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spnImageCellZoom.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsDrawBlackWholePrintable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIS_STRETCH_IMAGE.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIS_STRETCH_PRINT.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIS_LANDSCAPE_HEADER.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsFlipPrint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnHeaderPercent.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnactualUsed.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkisMultiThreadPrint.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnDelay.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnDeleteDays.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIsSaveBmp.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		public FrmOption()
		{
			InitializeComponent();
            // Windows versions that report major version 6 never show the block-shutdown checkbox,
            // although its value is still read and saved.
            if (Environment.OSVersion.Version.Major == 6)
            {
                this.chkBlockShutdown.Visible = false;
            }
			// Minimum and maximum are equal, so the window opens at a fixed, collapsed size with
			// the advanced panel hidden; btnMore_Click switches between this and the larger size.
			this.MinimumSize = new System.Drawing.Size(409, 296);
            this.MaximumSize = new System.Drawing.Size(409, 296);
			// The path is built from the running module, so settings follow the executable rather
			// than the working directory.
			string iniPath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
			IniClass iniClass = new IniClass(iniPath);
            this.txtPort.Text = iniClass.GetInt32("选项", "监听端口", 104).ToString();
            this.txtPath.Text = iniClass.GetString("选项", "存储路径", "d:\\PrintData");
            // The modulo keeps the index within the three log modes; a stored 4 selects index 1
            // (Simple).
            this.cmbLogType.SelectedIndex = iniClass.GetInt32("选项", "日志模式", 1) % 3;
			bool isAutoRun = true;
			// TryParse overwrites the out variable, so text that is not True or False leaves the
			// box unchecked whatever the initial assignment was.
			bool.TryParse(iniClass.GetString("选项", "开机自动运行", "true"), out isAutoRun);
            this.chkAutoRun.Checked = isAutoRun;
			bool isBlockShutdown = true;
			bool.TryParse(iniClass.GetString("选项", "阻止Windows退出", "true"), out isBlockShutdown);
            this.chkBlockShutdown.Checked = isBlockShutdown;
			bool isExitShutdown = true;
			bool.TryParse(iniClass.GetString("选项", "退出后关机", "true"), out isExitShutdown);
            this.chkExitShutdown.Checked = isExitShutdown;
			bool isChecked = true;
			bool.TryParse(iniClass.GetString("选项", "存储打印数据", "false"), out isChecked);
            this.chkSave.Checked = isChecked;
			string valueText = iniClass.GetString("选项", "定时锁定", "5").Trim();
			int value = 5;
			if (!int.TryParse(valueText, out value))
			{
				value = 5;
			}
            // Values above the spinner maximum wrap instead of clamping: a stored 45 becomes 45 %
            // 30 = 15 minutes, while 30 stays 30.
            if (value > (int)this.spnLock.Properties.MaxValue)
                value %= (int)this.spnLock.Properties.MaxValue;
            this.spnLock.Value = value;
			isChecked = false;
			bool.TryParse(iniClass.GetString("选项", "存储最后的打印图像", "False"), out isChecked);
            this.chkIsSaveBmp.Checked = isChecked;
			isChecked = false;
			bool.TryParse(iniClass.GetString("选项", "以黑色填充整个可打印区域", "False"), out isChecked);
            this.chkIsDrawBlackWholePrintable.Checked = isChecked;
			isChecked = false;
			bool.TryParse(iniClass.GetString("选项", "多线程模式打印", "False"), out isChecked);
            this.chkisMultiThreadPrint.Checked = isChecked;
			isChecked = false;
			bool.TryParse(iniClass.GetString("选项", "反转打印", "False"), out isChecked);
            this.chkIsFlipPrint.Checked = isChecked;
			// isChecked is not reset before this parse, but TryParse always assigns it, so the
			// previous value has no effect.
			bool.TryParse(iniClass.GetString("选项", "横向打印时打印页眉页脚", "False"), out isChecked);
            this.chkIS_LANDSCAPE_HEADER.Checked = isChecked;
			isChecked = false;
			bool.TryParse(iniClass.GetString("选项", "按原始宽高比打印", "False"), out isChecked);
            this.chkIS_STRETCH_PRINT.Checked = isChecked;
			isChecked = false;
			bool.TryParse(iniClass.GetString("选项", "不按原始宽高比打印时拉伸图像", "False"), out isChecked);
            this.chkIS_STRETCH_IMAGE.Checked = isChecked;
			valueText = iniClass.GetString("选项", "延时多少秒启动", "0").Trim();
			value = 0;
			if (!int.TryParse(valueText, out value))
			{
				value = 0;
			}
            // Same wrap for the delay, whose maximum is 150: a stored 200 becomes 50 seconds.
            if (value > (int)this.spnDelay.Properties.MaxValue)
                value %= (int)this.spnDelay.Properties.MaxValue;
            this.spnDelay.Value = value;
			valueText = iniClass.GetString("选项", "删除几天前的数据", "15").Trim();
			value = 15;
			if (!int.TryParse(valueText, out value))
			{
				value = 15;
			}
            // Delete-days wraps above 30, so a stored 31 becomes 1.
            if (value > (int)this.spnDeleteDays.Properties.MaxValue)
                value %= (int)this.spnDeleteDays.Properties.MaxValue;
            this.spnDeleteDays.Value = value;
			decimal ratio = (decimal)iniClass.GetDouble("选项", "实际使用纸张的百分比", 0.99f);
			// Values above 1 are treated as percentages: a stored 99 becomes 0.99.
			if (ratio > 1m)
			{
				ratio /= 100;
			}
			this.spnactualUsed.Value = ratio;
			ratio = (decimal)iniClass.GetDouble("选项", "页眉占空白区域的比例", 0.5);
			if (ratio > 1m)
			{
				ratio /= 100;
			}
			this.spnHeaderPercent.Value = ratio;
			ratio = (decimal)iniClass.GetDouble("选项", "图像缩放比例", 1);
			// Zoom outside 0..1 is reset to 1 rather than scaled, unlike the two percentages
			// above.
			if (ratio > 1m || ratio < 0)
			{
				ratio = 1;
			}
			this.spnImageCellZoom.Value = ratio;
		}
		/// <summary>
		/// The setter reapplies the language only when the value changes, so assigning the same
		/// value again does not reload resources.
		/// </summary>
		public string Lang
		{
			get
			{
				return this.lang;
			}
			set
			{
				if (this.lang != value)
				{
					this.lang = value;
					this.SetLanguage();
				}
			}
		}
		/// <summary>
		/// An empty or unsupported name falls back to zh-CHS; the comparison ignores case, but the
		/// name passed to CultureInfo keeps the caller's casing.
		/// </summary>
		private void SetLanguage()
		{
			string name = string.Empty;
			name = this.lang.Trim();
			if (this.lang.Trim() == string.Empty)
			{
				name = "zh-CHS";
			}
			if (this.lang.Trim().ToUpper() != "ZH-CHS" && this.lang.Trim().ToUpper() != "EN-GB")
			{
				name = "zh-CHS";
			}
			// The UI culture chosen here decides which satellite resources the ResourceManager in
			// UpdateUI returns.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
			this.UpdateUI();
		}
		private void UpdateUI()
		{
			// Every caption and the RES_ message strings are re-read under the current UI culture;
			// keys missing from the resources yield null text.
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(FrmOption));
			this.btnSave.Text = resourceManager.GetString("btnSave.Text");
			this.btnCancel.Text = resourceManager.GetString("btnCancel.Text");
			this.lblLock.Text = resourceManager.GetString("lblLock.Text");
			this.lblLogType.Text = resourceManager.GetString("lblLogType.Text");
			this.lblMintues.Text = resourceManager.GetString("lblMintues.Text");
			this.lblPath.Text = resourceManager.GetString("lblPath.Text");
			this.lblPort.Text = resourceManager.GetString("lblPort.Text");
			this.chkIS_LANDSCAPE_HEADER.Text = resourceManager.GetString("chkIS_LANDSCAPE_HEADER.Text");
			this.chkIS_STRETCH_IMAGE.Text = resourceManager.GetString("chkIS_STRETCH_IMAGE.Text");
			this.chkIS_STRETCH_PRINT.Text = resourceManager.GetString("chkIS_STRETCH_PRINT.Text");
			this.chkIsFlipPrint.Text = resourceManager.GetString("chkIsFlipPrint.Text");
			this.chkisMultiThreadPrint.Text = resourceManager.GetString("chkisMultiThreadPrint.Text");
			this.chkIsSaveBmp.Text = resourceManager.GetString("chkIsSaveBmp.Text");
			this.lblactualUsed.Text = resourceManager.GetString("lblactualUsed.Text");
			this.lblDelay.Text = resourceManager.GetString("lblDelay.Text");
			this.lblDeleteDays.Text = resourceManager.GetString("lblDeleteDays.Text");
			this.lblHeaderPercent.Text = resourceManager.GetString("lblHeaderPercent.Text");
			this.lblImageCellZoom.Text = resourceManager.GetString("lblImageCellZoom.Text");
			this.chkAutoRun.Text = resourceManager.GetString("chkAutoRun.Text");
			this.chkBlockShutdown.Text = resourceManager.GetString("chkBlockShutdown.Text");
			this.chkExitShutdown.Text = resourceManager.GetString("chkExitShutdown.Text");
			this.chkIsDrawBlackWholePrintable.Text = resourceManager.GetString("chkIsDrawBlackWholePrintable.Text");
			this.chkSave.Text = resourceManager.GetString("chkSave.Text");
			this.Text = resourceManager.GetString("this.Text");
			this.RES_ERROR = resourceManager.GetString("RES_ERROR");
			this.RES_INFOMATION = resourceManager.GetString("RES_INFOMATION");
			this.RES_AUTORUN_INFO = resourceManager.GetString("RES_AUTORUN_INFO");
			this.RES_CHANGE_FOLDER = resourceManager.GetString("RES_CHANGE_FOLDER");
		}
		/// <summary>
		/// Writes every option back under the same section and keys the constructor reads, so a key
		/// renamed in one place must be renamed in the other.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string iniPath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
			IniClass iniClass = new IniClass(iniPath);
            iniClass.WriteValue("选项", "监听端口", this.txtPort.Text.Trim());
            iniClass.WriteValue("选项", "存储路径", this.txtPath.Text);
            // The log mode is stored as its index (0 None, 1 Simple, 2 Full), matching the
            // modulo-3 read at load.
            iniClass.WriteValue("选项", "日志模式", this.cmbLogType.SelectedIndex);
            iniClass.WriteValue("选项", "开机自动运行", this.chkAutoRun.Checked.ToString());
            iniClass.WriteValue("选项", "阻止Windows退出", this.chkBlockShutdown.Checked.ToString());
            iniClass.WriteValue("选项", "退出后关机", this.chkExitShutdown.Checked.ToString());
            iniClass.WriteValue("选项", "存储打印数据", this.chkSave.Checked.ToString());
            iniClass.WriteValue("选项", "定时锁定", ((int)this.spnLock.Value).ToString());
            iniClass.WriteValue("选项", "存储最后的打印图像", this.chkIsSaveBmp.Checked.ToString());
            iniClass.WriteValue("选项", "多线程模式打印", this.chkisMultiThreadPrint.Checked.ToString());
            iniClass.WriteValue("选项", "反转打印", this.chkIsFlipPrint.Checked.ToString());
            iniClass.WriteValue("选项", "横向打印时打印页眉页脚", this.chkIS_LANDSCAPE_HEADER.Checked.ToString());
            iniClass.WriteValue("选项", "按原始宽高比打印", this.chkIS_STRETCH_PRINT.Checked.ToString());
            iniClass.WriteValue("选项", "不按原始宽高比打印时拉伸图像", this.chkIS_STRETCH_IMAGE.Checked.ToString());
            iniClass.WriteValue("选项", "延时多少秒启动", this.spnDelay.Value.ToString());
            iniClass.WriteValue("选项", "删除几天前的数据", this.spnDeleteDays.Value.ToString());
            iniClass.WriteValue("选项", "以黑色填充整个可打印区域", this.chkIsDrawBlackWholePrintable.Checked.ToString());
            // The percentage rule mirrors the load path, so the file always holds a fraction,
            // never 99.
            float ratio = (float)this.spnactualUsed.Value;
			if (ratio > 1f)
			{
				ratio /= 100f;
			}
            // Replacing the comma keeps the decimal point invariant: 0.99 formatted as "0,99"
            // under a comma-decimal culture is written as "0.99".
            iniClass.WriteValue("选项", "实际使用纸张的百分比", ratio.ToString().Replace(",", "."));
			ratio = (float)this.spnHeaderPercent.Value;
			if (ratio > 1f)
			{
				ratio /= 100f;
			}
            iniClass.WriteValue("选项", "页眉占空白区域的比例", ratio.ToString().Replace(",", "."));
			ratio = (float)this.spnImageCellZoom.Value;
			if (ratio > 1f || ratio < 0)
			{
				ratio = 1f;
			}
            iniClass.WriteValue("选项", "图像缩放比例", ratio.ToString().Replace(",", "."));
			// autoRunUpdated turns true only when the autorun update succeeds, so the success log entry is
			// skipped after a failure.
			bool autoRunUpdated = false;
			try
			{
				Registry.SetAutoRun(System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath), Application.ExecutablePath, this.chkAutoRun.Checked);
				autoRunUpdated = true;
			}
			catch (Exception exc)
			{
                LogMan.LogException(this.cmbLogType.SelectedIndex, exc);
                // A failure is logged always but shown to the user only when autorun was
                // requested; failing to remove the entry stays silent.
                if (this.chkAutoRun.Checked)
				{
                    XtraMessageBox.Show(this.RES_AUTORUN_INFO, this.RES_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			if (autoRunUpdated)
			{
                if (this.lang.Trim().ToUpper() == "EN-GB")
				{
                    LogMan.LogInfo(this.cmbLogType.SelectedIndex, "Save the configuration successfully!");
				}
				else
				{
                    LogMan.LogInfo(this.cmbLogType.SelectedIndex, "保存配置成功");
				}
			}
            // The ini has already been written at this point, so the dialog returns OK even if the
            // autorun update failed.
            base.Hide();
			base.DialogResult = DialogResult.OK;
		}
		private void txtPath_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				if (this.txtPath.Text.Trim() != string.Empty)
				{
					folderBrowserDialog.SelectedPath = this.txtPath.Text;
				}
				if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
				{
					// Confirmation is asked only when the folder changes and the current one
					// exists and has subfolders; GetDirectories counts subfolders only, so a
					// folder holding just files is switched without asking. No is the default
					// button, and answering No keeps the old path.
					if (this.txtPath.Text != folderBrowserDialog.SelectedPath && System.IO.Directory.Exists(this.txtPath.Text.Trim()) && System.IO.Directory.GetDirectories(this.txtPath.Text).Length > 0 && XtraMessageBox.Show(this.RES_CHANGE_FOLDER, this.RES_INFOMATION, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
					{
						return;
					}
					this.txtPath.Text = folderBrowserDialog.SelectedPath;
                    if (this.lang.Trim().ToUpper() == "EN-GB")
					{
                        LogMan.LogInfo(this.cmbLogType.SelectedIndex, "Change the data storage directory to" + this.txtPath.Text);
					}
					else
					{
                        LogMan.LogInfo(this.cmbLogType.SelectedIndex, "更改数据存储目录为 " + this.txtPath.Text);
					}
				}
			}
		}
		/// <summary>
		/// Closes without writing, so edits made in the dialog are discarded.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            base.Hide();
			base.DialogResult = DialogResult.Cancel;
		}
		public Rectangle ParentBound
		{
			get
			{
				return this.parentBound;
			}
			set
			{
				this.parentBound = value;
			}
		}
		private void FrmOption_Load(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// The arrow caption doubles as the expanded/collapsed state, so changing the button's text
		/// breaks the toggle.
		/// </summary>
		private void btnMore_Click(object sender, System.EventArgs e)
		{
			if (this.btnMore.Text == "↓")
			{
				// Maximum is raised before minimum when growing, and minimum is lowered before
				// maximum when shrinking, so the minimum never exceeds the maximum at any step.
				this.MaximumSize = new System.Drawing.Size(409, 696);
                this.MinimumSize = new System.Drawing.Size(409, 696);
                this.Size = new System.Drawing.Size(409, 696);
                this.btnMore.Text = "↑";
                this.tbControl.Visible = true;
			}
			else
			{
                this.MinimumSize = new System.Drawing.Size(409, 296);
				this.MaximumSize = new System.Drawing.Size(409, 296);
                this.Size = new System.Drawing.Size(409, 296);
				this.btnMore.Text = "↓";
                this.tbControl.Visible = false;
			}
            this.StartPosition = FormStartPosition.CenterScreen;
		}
	}
}
