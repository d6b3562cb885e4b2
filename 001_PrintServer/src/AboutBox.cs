/*
 * About dialog: product name, version and copyright, read from the assembly attributes of the
 * program. The captions come from resources under the current UI culture, which Frmmain sets when
 * its language changes.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace PrintServer
{
    public partial class AboutBox : DevExpress.XtraEditors.XtraForm
    {
        public AboutBox()
        {
            InitializeComponent();

            ResourceManager resManager = new ResourceManager(typeof(AboutBox));
            this.Text = resManager.GetString("this.Text");
            btnOK.Text = resManager.GetString("btnOK.Text");

            Assembly assembly = typeof(AboutBox).Assembly;
            lblProduct.Text = AssemblyProduct(assembly);
            lblVersion.Text = string.Format(resManager.GetString("RES_VERSION"), assembly.GetName().Version);
            lblCopyright.Text = AssemblyCopyright(assembly);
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

        private static string AssemblyProduct(Assembly assembly)
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            return attributes.Length == 0 ? string.Empty : ((AssemblyProductAttribute)attributes[0]).Product;
        }

        private static string AssemblyCopyright(Assembly assembly)
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            return attributes.Length == 0 ? string.Empty : ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }
    }
}
