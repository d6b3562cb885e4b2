/*
 * Shows how many sheets were printed for each film size, as CounterBLL keeps them, and clears
 * every count after the user confirms RES_CLEAR_COUNTER. The clearing is logged at the level
 * LogType gives. Setting Lang reloads the captions and message texts for the chosen culture.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PrintServer.BLL;

namespace PrintServer
{
    public partial class FrmCounter : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Stays empty until Lang is given another value, so until then the captions and message
        /// texts are the ones set in the designer and the field initialisers below.
        /// </summary>
        private string lang = string.Empty;
        private string RES_INFOMATION = "提示";
        private string RES_CLEAR_COUNTER = "确定要清除当前的打印计数吗？";

        public FrmCounter()
        {
            InitializeComponent();

            // The list is filled here, before any Lang is assigned; a later language change
            // relabels the columns but does not reload the rows.
            RefreshList();
        }

        public string Lang
        {
            get { return lang; }
            set
            {
                // Assigning the current value again skips the resource reload.
                if (lang != value)
                {
                    lang = value;
                    SetLanguage();
                }
            }
        }

        private void SetLanguage()
        {
            string sLanguage = lang;
            if (lang.Trim() == string.Empty)
            {
                sLanguage = "zh-CHS";
            }
            // Any value other than zh-CHS or en-GB, compared trimmed and case-insensitive, falls
            // back to zh-CHS; for example "fr-FR" gives zh-CHS.
            if (lang.Trim().ToUpper() != "ZH-CHS" && lang.Trim().ToUpper() != "EN-GB")
            {
                sLanguage = "zh-CHS";
            }
            // This sets the UI culture of the calling thread, so later resource lookups anywhere
            // on that thread use it too.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(sLanguage);
            UpdateUI();
        }

        private void UpdateUI()
        {
            ResourceManager resManager = new ResourceManager(typeof(FrmCounter));
            colFilmSize.Text = resManager.GetString("colFilmSize.Text");
            colValue.Text = resManager.GetString("colValue.Text");
            btnClear.Text = resManager.GetString("btnClear.Text");
            btnClose.Text = resManager.GetString("btnClose.Text");
            this.Text = resManager.GetString("this.Text");
            // The message texts are kept in fields so that btnClear_Click shows them in the loaded
            // language.
            RES_INFOMATION = resManager.GetString("RES_INFOMATION");
            RES_CLEAR_COUNTER = resManager.GetString("RES_CLEAR_COUNTER");
        }

        private int logType = 1;
        /// <summary>
        /// 日志模式，0 不记录
        /// </summary>
        public int LogType
        {
            get { return logType; }
            set { logType = value; }
        }

        /// <summary>
        /// 父窗口的边界，仅保存
        /// </summary>
        private Rectangle parentBound = new Rectangle();

        public Rectangle ParentBound
        {
            get { return parentBound; }
            set { parentBound = value; }
        }

        /// <summary>
        /// One row per film size, in the order the table gives them.
        /// </summary>
        private void RefreshList()
        {
            lst.Items.Clear();
            DataTable dt = CounterBLL.GetList(string.Empty).Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                // The film size is trimmed; the count is shown as the table's text, right-aligned
                // by its column.
                lst.Items.Add(new ListViewItem(new string[] { row["FilmSize"].ToString().Trim(), row["Value"].ToString() }));
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Any answer but Yes leaves the counts untouched.
            if (XtraMessageBox.Show(RES_CLEAR_COUNTER, RES_INFOMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            CounterBLL.DeleteAll();
            // The log language follows lang itself, so an unsupported value that fell back to
            // zh-CHS still logs the Chinese text.
            if (lang.Trim().ToUpper() == "EN-GB")
            {
                LogMan.LogInfo(logType, "The print counter was cleared.");
            }
            else
            {
                LogMan.LogInfo(logType, "打印计数已清除");
            }
            // Reloading after the delete shows whatever the table now holds.
            RefreshList();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
