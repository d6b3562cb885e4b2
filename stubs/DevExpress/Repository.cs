// Stand-in for the DevExpress WinForms editor settings (XtraEditors.Repository, .Controls, .Mask):
// the Properties object of each editor, and the small types the designer code builds them with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of one editor. The designer brackets them with BeginInit/EndInit; each setting is
    /// passed to the WinForms control that the editor is.
    /// </summary>
    public class RepositoryItem : ISupportInitialize
    {
        internal readonly Control Owner;
        private AppearanceObject appearance;

        /// <summary>
        /// DevExpress repository items have a public parameterless constructor, and one item can
        /// serve several editors; here each item is created internally around the single control it
        /// writes its settings to.
        /// </summary>
        internal RepositoryItem(Control owner)
        {
            Owner = owner;
        }

        public AppearanceObject Appearance
        {
            get { return appearance ?? (appearance = new AppearanceObject(Owner)); }
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;
        private readonly MaskProperties mask = new MaskProperties();
        private readonly FormatInfo displayFormat = new FormatInfo();
        private readonly FormatInfo editFormat = new FormatInfo();

        internal RepositoryItemTextEdit(Control owner) : base(owner)
        {
        }

        /// <summary>
        /// 0 means no limit.
        /// </summary>
        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                maxLength = value;
                TextBoxBase t = Owner as TextBoxBase;
                // Unlike DevExpress, where setting 0 removes the limit, 0 is not passed to a text
                // box here, so a limit set earlier stays in force; a combo box gets every value, 0
                // included.
                if (t != null && value > 0)
                {
                    t.MaxLength = value;
                }
                ComboBox c = Owner as ComboBox;
                if (c != null)
                {
                    c.MaxLength = value;
                }
            }
        }

        public MaskProperties Mask
        {
            get { return mask; }
        }

        public FormatInfo DisplayFormat
        {
            get { return displayFormat; }
        }

        public FormatInfo EditFormat
        {
            get { return editFormat; }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly List<EditorButton> buttons = new List<EditorButton>();
        private TextEditStyles textEditStyle = TextEditStyles.Standard;

        internal RepositoryItemButtonEdit(Control owner) : base(owner)
        {
        }

        public List<EditorButton> Buttons
        {
            get { return buttons; }
        }

        /// <summary>
        /// Anything but Standard stops typing: a combo becomes a drop-down list, a text box read-only.
        /// </summary>
        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                ComboBox c = Owner as ComboBox;
                if (c != null)
                {
                    c.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                }
                TextBoxBase t = Owner as TextBoxBase;
                if (t != null)
                {
                    // DevExpress hides the text area for HideTextEditor; here it is handled like
                    // DisableTextEditor, so the text stays visible but read-only, or the combo
                    // becomes a drop-down list.
                    t.ReadOnly = value != TextEditStyles.Standard;
                }
            }
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private readonly ComboBoxItemCollection items;

        internal RepositoryItemComboBox(ComboBoxEdit owner) : base(owner)
        {
            items = new ComboBoxItemCollection(owner);
        }

        public ComboBoxItemCollection Items
        {
            get { return items; }
        }

        public override void BeginInit()
        {
            ((ComboBoxEdit)Owner).BeginInitProperties();
        }

        public override void EndInit()
        {
            ((ComboBoxEdit)Owner).EndInitProperties();
        }
    }

    /// <summary>
    /// MinValue and MaxValue both 0 mean no limits, as in the designer's defaults.
    /// </summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue;
        private decimal maxValue;

        internal RepositoryItemSpinEdit(SpinEdit owner) : base(owner)
        {
        }

        public decimal MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                ((SpinEdit)Owner).ApplyRange();
            }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                ((SpinEdit)Owner).ApplyRange();
            }
        }

        /// <summary>
        /// The step also sets how many decimals are shown: 0.001 shows three.
        /// </summary>
        public decimal Increment
        {
            get { return ((NumericUpDown)Owner).Increment; }
            set
            {
                NumericUpDown n = (NumericUpDown)Owner;
                n.Increment = value;
                // DevExpress does not take the displayed decimals from the step. Here the
                // decimal's scale, held in bits 16 to 23 of its flags word, is used, so 1.0m gives
                // one place and 1m none.
                n.DecimalPlaces = (decimal.GetBits(value)[3] >> 16) & 0xFF;
            }
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        internal RepositoryItemCheckEdit(Control owner) : base(owner)
        {
        }

        public string Caption
        {
            get { return Owner.Text; }
            set { Owner.Text = value; }
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode sizeMode = PictureSizeMode.Clip;

        internal RepositoryItemPictureEdit(Control owner) : base(owner)
        {
        }

        public PictureSizeMode SizeMode
        {
            get { return sizeMode; }
            set
            {
                sizeMode = value;
                PictureBoxSizeMode m = PictureBoxSizeMode.Normal;
                if (value == PictureSizeMode.Stretch)
                {
                    m = PictureBoxSizeMode.StretchImage;
                }
                else if (value == PictureSizeMode.Zoom)
                {
                    m = PictureBoxSizeMode.Zoom;
                }
                ((PictureBox)Owner).SizeMode = m;
            }
        }

        /// <summary>
        /// The cut/copy/paste context menu; there is none here.
        /// </summary>
        public bool ShowMenu { get; set; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>
    /// DevExpress has further mask types, such as date-time and regular-expression masks; only
    /// these two exist here.
    /// </summary>
    public enum MaskType
    {
        None,
        Numeric
    }

    /// <summary>
    /// A Numeric mask lets only digits be typed into a text edit; EditMask is kept.
    /// </summary>
    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom
    }

    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>
    /// The combo's list. Clear and RemoveAt leave the edit value alone and raise no
    /// SelectedIndexChanged, as the forms expect.
    /// </summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ComboBoxEdit owner;

        internal ComboBoxItemCollection(ComboBoxEdit owner)
        {
            this.owner = owner;
        }

        private ComboBox.ObjectCollection List
        {
            get { return ((ComboBox)owner).Items; }
        }

        public int Count
        {
            get { return List.Count; }
        }

        public object this[int index]
        {
            get { return List[index]; }
        }

        public int Add(object item)
        {
            return List.Add(item);
        }

        public void AddRange(ICollection items)
        {
            foreach (object item in items)
            {
                List.Add(item);
            }
        }

        public void RemoveAt(int index)
        {
            owner.Quiet(delegate { List.RemoveAt(index); });
        }

        public void Clear()
        {
            owner.Quiet(delegate { List.Clear(); });
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    /// <summary>
    /// One line of a CheckedListBoxControl; a disabled line cannot be ticked or unticked by the user.
    /// </summary>
    public class CheckedListBoxItem
    {
        internal CheckedListBoxControl Owner;
        private CheckState checkState;

        /// <summary>
        /// Internal here, whereas DevExpress gives items public constructors; items come only
        /// through CheckedListBoxItemCollection.Add.
        /// </summary>
        internal CheckedListBoxItem(object value, CheckState checkState, bool enabled)
        {
            Value = value;
            this.checkState = checkState;
            Enabled = enabled;
        }

        public object Value { get; set; }

        public bool Enabled { get; set; }

        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                checkState = value;
                if (Owner != null)
                {
                    Owner.SetItemState(this, value);
                }
            }
        }

        internal void SetState(CheckState value)
        {
            checkState = value;
        }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }

    public class CheckedListBoxItemCollection : IEnumerable
    {
        private readonly CheckedListBoxControl owner;

        internal CheckedListBoxItemCollection(CheckedListBoxControl owner)
        {
            this.owner = owner;
        }

        private ListBox.ObjectCollection List
        {
            get { return ((CheckedListBox)owner).Items; }
        }

        public int Count
        {
            get { return List.Count; }
        }

        public CheckedListBoxItem this[int index]
        {
            get { return (CheckedListBoxItem)List[index]; }
        }

        public int Add(object value, bool isChecked)
        {
            return Add(value, isChecked ? CheckState.Checked : CheckState.Unchecked, true);
        }

        public int Add(object value, CheckState checkState, bool enabled)
        {
            CheckedListBoxItem item = new CheckedListBoxItem(value, checkState, enabled);
            item.Owner = owner;
            return owner.AddItem(item);
        }

        public void Clear()
        {
            List.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }
}
