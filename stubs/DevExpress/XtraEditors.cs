// Stand-in for DevExpress.XtraEditors (DevExpress WinForms editors): each editor is the matching
// WinForms control with the DevExpress members the forms use (Properties, EditValue, Appearance ...).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public UserLookAndFeel LookAndFeel
        {
            get { return lookAndFeel; }
        }

        private bool loaded;

        /// <summary>
        /// Mono makes a form's window anew when ShowInTaskbar changes and raises Load again; the form
        /// raises it once, as on Windows.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (loaded)
                return;
            loaded = true;
            base.OnLoad(e);
        }

        /// <summary>
        /// On Windows a MaximumSize below the current size shrinks the form at once; Mono only keeps
        /// the value, so the form shrinks itself here.
        /// </summary>
        protected override void OnMaximumSizeChanged(EventArgs e)
        {
            Size max = MaximumSize;
            if (!max.IsEmpty && (Width > max.Width || Height > max.Height))
                Size = new Size(Math.Min(Width, max.Width), Math.Min(Height, max.Height));
            base.OnMaximumSizeChanged(e);
        }
    }

    /// <summary>
    /// Modal message box; it is the WinForms one.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    public class SimpleButton : Button
    {
        private AppearanceObject appearance;

        public AppearanceObject Appearance
        {
            get { return appearance ?? (appearance = new AppearanceObject(this)); }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // WinForms keeps 4 pixels round the caption and leaves out a line that does not fit,
            // so low buttons such as "X" and "LUT" get their caption drawn across the whole face.
            if (Text.Length > 0 && ClientSize.Height - 8 < TextRenderer.MeasureText(Text, Font).Height)
            {
                TextRenderer.DrawText(pevent.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }

    /// <summary>
    /// Sizes itself to its text, so a caption changed to another language is shown whole.
    /// </summary>
    public class LabelControl : Label
    {
        private AppearanceObject appearance;

        public LabelControl()
        {
            AutoSize = true;
        }

        public AppearanceObject Appearance
        {
            get { return appearance ?? (appearance = new AppearanceObject(this)); }
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit properties;

        public TextEdit()
        {
            properties = CreateProperties();
        }

        internal virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties
        {
            get { return properties; }
        }

        public object EditValue
        {
            // Reading gives the text as a string in this stub, so a number set here comes back as
            // its text and null comes back as an empty string. DevExpress returns the value that
            // was set.
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Under a Numeric mask this stub lets through only digits and control keys. It ignores
            // the mask's pattern and refuses a minus sign or decimal separator, which DevExpress
            // accepts when the mask allows them.
            if (!e.Handled && properties.Mask.MaskType == MaskType.Numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Text box with a "..." button at its right end that raises ButtonClick.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public event ButtonPressedEventHandler ButtonClick;

        public ButtonEdit()
        {
            // This stub always shows exactly one "..." button, whatever Properties.Buttons holds.
            // DevExpress draws one button per entry there. ButtonClick here reports the first
            // entry, or null when there is none.
            SimpleButton button = new SimpleButton();
            button.Text = "...";
            button.Width = 22;
            button.Dock = DockStyle.Right;
            button.Cursor = Cursors.Default;
            button.Click += delegate
            {
                if (ButtonClick != null)
                {
                    ButtonClick(this, new ButtonPressedEventArgs(Properties.Buttons.Count > 0 ? Properties.Buttons[0] : null));
                }
            };
            Controls.Add(button);
        }

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemButtonEdit(this);
        }

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }
    }

    /// <summary>
    /// Combo box. SelectedIndexChanged is raised only when the selected index really changes, and
    /// not while the designer initialises the properties or when the list is cleared. An edit value
    /// set before the items exist is selected once the properties' EndInit runs.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        private readonly RepositoryItemComboBox properties;
        private object editValue;
        private int quiet;
        private int lastIndex = -1;

        public new event EventHandler SelectedIndexChanged;

        public ComboBoxEdit()
        {
            properties = new RepositoryItemComboBox(this);
        }

        /// <summary>
        /// Setting an empty text clears the selection.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    SelectedIndex = -1;
                }
                base.Text = value;
            }
        }

        public RepositoryItemComboBox Properties
        {
            get { return properties; }
        }

        public object EditValue
        {
            get { return SelectedIndex >= 0 ? SelectedItem : Text; }
            set
            {
                editValue = value;
                SelectEditValue();
            }
        }

        private void SelectEditValue()
        {
            int i = Items.IndexOf(editValue);
            if (i >= 0)
            {
                SelectedIndex = i;
                return;
            }
            SelectedIndex = -1;
            if (DropDownStyle != ComboBoxStyle.DropDownList)
            {
                Text = Convert.ToString(editValue);
            }
        }

        internal void BeginInitProperties()
        {
            quiet++;
        }

        internal void EndInitProperties()
        {
            if (editValue != null)
            {
                SelectEditValue();
            }
            quiet--;
            lastIndex = SelectedIndex;
        }

        internal void Quiet(Action action)
        {
            quiet++;
            try
            {
                action();
            }
            finally
            {
                quiet--;
                lastIndex = SelectedIndex;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            int i = SelectedIndex;
            if (quiet > 0 || i == lastIndex)
            {
                lastIndex = i;
                return;
            }
            lastIndex = i;
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }
    }

    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit properties;

        public CheckEdit()
        {
            properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties
        {
            get { return properties; }
        }
    }

    /// <summary>
    /// Number box. Value is kept within MinValue..MaxValue instead of throwing.
    /// </summary>
    public class SpinEdit : NumericUpDown
    {
        private const decimal NoLimit = 999999999m;
        private readonly RepositoryItemSpinEdit properties;

        public SpinEdit()
        {
            properties = new RepositoryItemSpinEdit(this);
            ApplyRange();
        }

        public RepositoryItemSpinEdit Properties
        {
            get { return properties; }
        }

        public new decimal Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public object EditValue
        {
            get { return Value; }
            set { Value = Convert.ToDecimal(value); }
        }

        internal void ApplyRange()
        {
            decimal min = properties.MinValue;
            decimal max = properties.MaxValue;
            if (min == 0 && max == 0)
            {
                // DevExpress treats MinValue and MaxValue both 0 as no limit at all. This stub
                // uses plus or minus 999999999 instead, so larger values are clamped.
                min = -NoLimit;
                max = NoLimit;
            }
            Minimum = -NoLimit;
            Maximum = max;
            Minimum = min;
        }
    }

    public class PictureEdit : PictureBox
    {
        private readonly RepositoryItemPictureEdit properties;

        public PictureEdit()
        {
            properties = new RepositoryItemPictureEdit(this);
            BorderStyle = BorderStyle.FixedSingle;
        }

        public RepositoryItemPictureEdit Properties
        {
            get { return properties; }
        }
    }

    /// <summary>
    /// Check list whose Items are CheckedListBoxItem objects.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private readonly CheckedListBoxItemCollection items;
        private bool setting;

        public CheckedListBoxControl()
        {
            items = new CheckedListBoxItemCollection(this);
            CheckOnClick = true;
        }

        public new CheckedListBoxItemCollection Items
        {
            get { return items; }
        }

        internal int AddItem(CheckedListBoxItem item)
        {
            setting = true;
            try
            {
                return base.Items.Add(item, item.CheckState);
            }
            finally
            {
                setting = false;
            }
        }

        internal void SetItemState(CheckedListBoxItem item, CheckState value)
        {
            int i = base.Items.IndexOf(item);
            if (i < 0)
            {
                return;
            }
            setting = true;
            try
            {
                SetItemCheckState(i, value);
            }
            finally
            {
                setting = false;
            }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            CheckedListBoxItem item = base.Items[ice.Index] as CheckedListBoxItem;
            if (item != null)
            {
                if (!setting && !item.Enabled)
                {
                    ice.NewValue = ice.CurrentValue;
                }
                item.SetState(ice.NewValue);
            }
            base.OnItemCheck(ice);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class VScrollBar : System.Windows.Forms.VScrollBar
    {
    }
}
