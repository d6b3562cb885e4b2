// Stand-in for DevExpress.XtraBars (DevExpress WinForms bars): the bar manager puts each bar into
// its dock control as a WinForms ToolStrip (top) or StatusStrip (bottom); popup menus are ContextMenuStrips.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }

    public enum BarCanDockStyle
    {
        All,
        Bottom
    }

    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }

    public enum BarItemLinkAlignment
    {
        Default,
        Left,
        Right
    }

    public enum BarStaticItemSize
    {
        None,
        Content,
        Spring
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// One item placed on a bar or menu; BeginGroup puts a separator before it.
    /// </summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; private set; }

        public bool BeginGroup { get; private set; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        private readonly List<LinkPersistInfo> linksPersistInfo = new List<LinkPersistInfo>();
        private readonly BarOptions optionsBar = new BarOptions();

        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }

        public List<LinkPersistInfo> LinksPersistInfo
        {
            get { return linksPersistInfo; }
        }

        public BarOptions OptionsBar
        {
            get { return optionsBar; }
        }
    }

    /// <summary>
    /// The strip along one side of the form that a bar is shown in.
    /// </summary>
    public class BarDockControl : Control
    {
    }

    /// <summary>
    /// Caption, glyph, hint, Enabled and Visibility go to every ToolStrip item made for this item,
    /// also after the bars are built; a click on any of them raises ItemClick.
    /// </summary>
    public class BarItem : Component
    {
        private string caption;
        private string hint;
        private Image glyph;
        private bool enabled = true;
        private BarItemVisibility visibility = BarItemVisibility.Always;
        private readonly List<ToolStripItem> links = new List<ToolStripItem>();
        private AppearanceObject appearance;

        public event ItemClickEventHandler ItemClick;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public AppearanceObject Appearance
        {
            get { return appearance ?? (appearance = new AppearanceObject(null)); }
        }

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                Sync();
            }
        }

        public string Hint
        {
            get { return hint; }
            set
            {
                hint = value;
                Sync();
            }
        }

        public Image Glyph
        {
            get { return glyph; }
            set
            {
                glyph = value;
                Sync();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                Sync();
            }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                Sync();
            }
        }

        protected void OnItemClick()
        {
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this));
            }
        }

        /// <summary>
        /// Makes the ToolStrip item for one link of this item; menu is true inside a drop-down.
        /// </summary>
        internal virtual ToolStripItem CreateLink(bool menu)
        {
            ToolStripItem t;
            if (menu)
            {
                t = new ToolStripMenuItem();
            }
            else
            {
                t = new ToolStripButton();
                t.TextImageRelation = TextImageRelation.ImageAboveText;
                t.ImageScaling = ToolStripItemImageScaling.None;
            }
            t.Click += delegate { OnItemClick(); };
            return t;
        }

        internal static void AddLinks(ToolStripItemCollection target, List<LinkPersistInfo> links, bool menu)
        {
            foreach (LinkPersistInfo l in links)
            {
                if (l.BeginGroup && target.Count > 0)
                {
                    ToolStripSeparator separator = new ToolStripSeparator();
                    target.Add(separator);
                    l.Item.AddLink(separator);
                }
                ToolStripItem t = l.Item.CreateLink(menu);
                target.Add(t);
                l.Item.AddLink(t);
            }
        }

        private void AddLink(ToolStripItem t)
        {
            links.Add(t);
            Apply(t);
        }

        private void Sync()
        {
            foreach (ToolStripItem t in links)
            {
                ToolStrip strip = t.Owner;
                if (strip != null && strip.IsHandleCreated && strip.InvokeRequired)
                {
                    ToolStripItem item = t;
                    strip.BeginInvoke((MethodInvoker)delegate { Apply(item); });
                }
                else
                {
                    Apply(t);
                }
            }
        }

        private void Apply(ToolStripItem t)
        {
            t.Visible = visibility == BarItemVisibility.Always || visibility == BarItemVisibility.OnlyInRuntime;
            if (t is ToolStripSeparator)
            {
                return;
            }
            t.Text = caption;
            t.Image = glyph;
            t.ToolTipText = hint;
            t.Enabled = enabled;
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarStaticItemSize AutoSize { get; set; }
        /// <summary>
        /// Width is only kept in this stub. In DevExpress, Width sets the link's size when AutoSize
        /// is None.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Alignment is not applied in this stub, so a link set to Right stays in order among the
        /// others. DevExpress puts it at the right end of the bar.
        /// </summary>
        internal override ToolStripItem CreateLink(bool menu)
        {
            ToolStripStatusLabel l = new ToolStripStatusLabel();
            l.Spring = AutoSize == BarStaticItemSize.Spring;
            l.TextAlign = TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            return l;
        }
    }

    /// <summary>
    /// Item that drops down its own links, as the language menu.
    /// </summary>
    public class BarSubItem : BarItem
    {
        private readonly List<LinkPersistInfo> linksPersistInfo = new List<LinkPersistInfo>();

        public List<LinkPersistInfo> LinksPersistInfo
        {
            get { return linksPersistInfo; }
        }

        internal override ToolStripItem CreateLink(bool menu)
        {
            ToolStripMenuItem t = new ToolStripMenuItem();
            AddLinks(t.DropDownItems, linksPersistInfo, true);
            return t;
        }
    }

    /// <summary>
    /// Holds the bars and items; at EndInit each bar docked Top or Bottom is built into the dock
    /// control on that side.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        private readonly List<Bar> bars = new List<Bar>();
        private readonly List<BarDockControl> dockControls = new List<BarDockControl>();
        private readonly List<BarItem> items = new List<BarItem>();

        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// These switches are only kept in this stub. Bars have hidden grips and cannot be
        /// customised, moved or floated here, while DevExpress acts on these settings.
        /// </summary>
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public Bar StatusBar { get; set; }

        public List<Bar> Bars
        {
            get { return bars; }
        }

        public List<BarDockControl> DockControls
        {
            get { return dockControls; }
        }

        public List<BarItem> Items
        {
            get { return items; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            foreach (Bar bar in bars)
            {
                DockStyle side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                BarDockControl dock = dockControls.Find(delegate(BarDockControl d) { return d.Dock == side; });
                // A bar docked Left, Right or None is never shown in this stub. DevExpress also
                // docks bars at the form's sides and floats them.
                if (dock == null || (bar.DockStyle != BarDockStyle.Top && bar.DockStyle != BarDockStyle.Bottom))
                {
                    continue;
                }
                ToolStrip strip;
                if (side == DockStyle.Bottom)
                {
                    StatusStrip status = new StatusStrip();
                    status.SizingGrip = false;
                    strip = status;
                }
                else
                {
                    strip = new ToolStrip();
                    strip.GripStyle = ToolStripGripStyle.Hidden;
                }
                // The strip fills the dock control, whose height the designer has set for the
                // glyphs and captions; it only grows when the strip needs more.
                strip.Dock = DockStyle.Fill;
                BarItem.AddLinks(strip.Items, bar.LinksPersistInfo, false);
                dock.Controls.Add(strip);
                dock.Height = Math.Max(dock.Height, strip.PreferredSize.Height);
            }
        }
    }

    /// <summary>
    /// Context menu of bar items, built when first shown.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly List<LinkPersistInfo> linksPersistInfo = new List<LinkPersistInfo>();
        private ContextMenuStrip menu;

        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container)
        {
            container.Add(this);
        }

        public BarManager Manager { get; set; }
        public string Name { get; set; }

        public List<LinkPersistInfo> LinksPersistInfo
        {
            get { return linksPersistInfo; }
        }

        /// <summary>
        /// Shows the menu at a screen point.
        /// </summary>
        public void ShowPopup(Point point)
        {
            // The menu is built on the first show only, so links added to LinksPersistInfo after
            // that are not shown in this stub. DevExpress shows the links the menu holds at each
            // show.
            if (menu == null)
            {
                menu = new ContextMenuStrip();
                BarItem.AddLinks(menu.Items, linksPersistInfo, true);
            }
            menu.Show(point);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null)
            {
                menu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
