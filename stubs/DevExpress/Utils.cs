// Stand-in for DevExpress.Utils, DevExpress.LookAndFeel and DevExpress.Skins (DevExpress WinForms):
// styling types the forms set; appearance colours and fonts go onto the WinForms control, the rest is inert.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>
    /// Display/edit format of an editor; kept, not applied.
    /// </summary>
    public class FormatInfo
    {
        public string FormatString { get; set; }
        public FormatType FormatType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>
    /// Colours and font of an editor or bar item. On an editor each value is passed to the control
    /// at once; a bar item has no control, so there it is only kept.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control owner;
        private Color backColor;
        private Color foreColor;
        private Font font;
        private readonly AppearanceOptions options = new AppearanceOptions();

        internal AppearanceObject(Control owner)
        {
            this.owner = owner;
        }

        public AppearanceOptions Options
        {
            get { return options; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                options.UseBackColor = true;
                if (owner != null)
                {
                    owner.BackColor = value;
                }
            }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set
            {
                foreColor = value;
                options.UseForeColor = true;
                if (owner != null)
                {
                    owner.ForeColor = value;
                }
            }
        }

        public Font Font
        {
            get { return font; }
            set
            {
                font = value;
                options.UseFont = true;
                if (owner != null)
                {
                    owner.Font = value;
                }
            }
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        Skin
    }

    /// <summary>
    /// Skin and paint style of a form; WinForms paints its own way, so this is inert.
    /// </summary>
    public class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
        public string SkinName { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public DefaultLookAndFeel()
        {
        }

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return lookAndFeel; }
        }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>
        /// Forms keep the system frame; there are no skins here, so nothing to turn off.
        /// </summary>
        public static void DisableFormSkins()
        {
        }
    }
}
