// Stand-in for DevExpress.XtraTab (DevExpress WinForms tab control) on the WinForms TabControl.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// Tab control. With ShowTabHeader False the tab strip is collapsed and only the selected page
    /// shows. The designer names the selected page before adding the pages, so it is selected at
    /// EndInit.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage selectedTabPage;
        private DefaultBoolean showTabHeader = DefaultBoolean.Default;

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set
            {
                selectedTabPage = value;
                if (TabPages.Contains(value))
                {
                    SelectedTab = value;
                }
            }
        }

        public DefaultBoolean ShowTabHeader
        {
            get { return showTabHeader; }
            set
            {
                showTabHeader = value;
                if (value == DefaultBoolean.False)
                {
                    Appearance = TabAppearance.FlatButtons;
                    SizeMode = TabSizeMode.Fixed;
                    ItemSize = new Size(0, 1);
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (selectedTabPage != null && TabPages.Contains(selectedTabPage))
            {
                SelectedTab = selectedTabPage;
            }
        }
    }

    public class XtraTabPage : TabPage
    {
        /// <summary>
        /// Kept only: the forms hide pages of controls whose tab strip is not shown.
        /// </summary>
        private bool pageVisible = true;

        public bool PageVisible
        {
            get { return pageVisible; }
            set { pageVisible = value; }
        }
    }
}
