// Stand-in for DevExpress.XtraGrid (DevExpress WinForms grid) on the WinForms DataGridView:
// the grid shows its DataSource, and a column caption set on the view becomes the header text.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private readonly List<BaseView> viewCollection = new List<BaseView>();

        public BaseView MainView { get; set; }

        public List<BaseView> ViewCollection
        {
            get { return viewCollection; }
        }

        internal void ApplyCaptions()
        {
            GridView view = MainView as GridView;
            if (view == null)
            {
                return;
            }
            foreach (DataGridViewColumn c in Columns)
            {
                string caption;
                if (view.Captions.TryGetValue(c.DataPropertyName, out caption))
                {
                    c.HeaderText = caption;
                }
            }
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            ApplyCaptions();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool Editable { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; }
        public bool AllowColumnResizing { get; set; }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowQuickHideColumns { get; set; }
        public bool AllowSort { get; set; }
    }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; }
        public bool AllowFilterEditor { get; set; }
        public bool AllowMRUFilterList { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
    }

    /// <summary>
    /// The view of a GridControl; its options are kept, not applied.
    /// </summary>
    public class GridView : BaseView
    {
        internal readonly Dictionary<string, string> Captions = new Dictionary<string, string>();
        private readonly GridColumnCollection columns;
        private readonly GridOptionsBehavior optionsBehavior = new GridOptionsBehavior();
        private readonly GridOptionsCustomization optionsCustomization = new GridOptionsCustomization();
        private readonly GridOptionsFilter optionsFilter = new GridOptionsFilter();
        private readonly GridOptionsMenu optionsMenu = new GridOptionsMenu();
        private readonly GridOptionsView optionsView = new GridOptionsView();

        public GridView()
        {
            columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns
        {
            get { return columns; }
        }

        public GridOptionsBehavior OptionsBehavior
        {
            get { return optionsBehavior; }
        }

        public GridOptionsCustomization OptionsCustomization
        {
            get { return optionsCustomization; }
        }

        public GridOptionsFilter OptionsFilter
        {
            get { return optionsFilter; }
        }

        public GridOptionsMenu OptionsMenu
        {
            get { return optionsMenu; }
        }

        public GridOptionsView OptionsView
        {
            get { return optionsView; }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection
    {
        private readonly GridView view;

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        /// <summary>
        /// The column bound to the named field of the data source.
        /// </summary>
        public GridColumn this[string fieldName]
        {
            // A field name with no column still gives a column here, a new one on each call,
            // unlike DevExpress, which returns null. Only its Caption has an effect, stored in the
            // view under the field name.
            get { return new GridColumn(view, fieldName); }
        }
    }

    public class GridColumn
    {
        private readonly GridView view;
        private readonly string fieldName;

        internal GridColumn(GridView view, string fieldName)
        {
            this.view = view;
            this.fieldName = fieldName;
        }

        public string Caption
        {
            get
            {
                string caption;
                return view.Captions.TryGetValue(fieldName, out caption) ? caption : fieldName;
            }
            set
            {
                view.Captions[fieldName] = value;
                if (view.GridControl != null)
                {
                    view.GridControl.ApplyCaptions();
                }
            }
        }
    }
}
