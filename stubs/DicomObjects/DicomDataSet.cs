// Stand-in for the DicomObjects COM toolkit (data sets and attributes), which cannot be had here;
// built on the shared DICOM codec in stubs/DicomCodec.
using System;
using System.Collections.Generic;
using DicomCodec;

namespace DicomObjects
{
    /// <summary>
    /// A DICOM data set. Attribute values follow the COM toolkit: text as string (string[] when
    /// multi-valued), binary numbers as int (arrays when multi-valued), OB/OW as byte[], sequences
    /// as DicomDataSets, empty or absent values as DBNull.
    /// </summary>
    public class DicomDataSet
    {
        internal readonly DDataSet Raw;
        DicomAttributes attributes;

        public DicomDataSet() : this(new DDataSet())
        {
        }

        internal DicomDataSet(DDataSet raw)
        {
            Raw = raw;
            raw.Owner = this;
        }

        internal static DicomDataSet Wrap(DDataSet raw)
        {
            return raw.Owner as DicomDataSet ?? new DicomDataSetClass(raw);
        }

        public DicomAttributes Attributes
        {
            get { return attributes ?? (attributes = new DicomAttributes(this)); }
        }

        /// <summary>SOP Instance UID (0008,0018).</summary>
        public string InstanceUID
        {
            get { return Raw.GetString(0x00080018) ?? string.Empty; }
            set { Raw.Set(0x00080018, value); }
        }

        /// <summary>Transfer syntax the data set arrived or was read in; empty when made here.</summary>
        public string ReceivedSyntax
        {
            get { return Raw.TransferSyntax ?? string.Empty; }
        }

        /// <summary>The items of the data set's sequences.</summary>
        public DicomDataSets Children
        {
            get
            {
                DicomDataSets c = new DicomDataSetsClass();
                foreach (DElement e in Raw.Elements)
                    if (e.Items != null) c.Items.AddRange(e.Items);
                return c;
            }
        }

        /// <summary>
        /// Writes the data set to a file, as Part 10 (preamble and meta information) or bare.
        /// Syntaxes other than implicit VR little endian are written as explicit VR little endian;
        /// quality (for lossy syntaxes) is not used.
        /// </summary>
        public void WriteFile(string Filename, bool Part10, string TransferSyntax, int Quality)
        {
            DicomIO.WriteFile(Filename, Raw, TransferSyntax, Part10);
        }
    }

    public class DicomDataSetClass : DicomDataSet
    {
        public DicomDataSetClass()
        {
        }

        internal DicomDataSetClass(DDataSet raw) : base(raw)
        {
        }
    }

    /// <summary>A list of data sets (sequence items), indexed from 1.</summary>
    public class DicomDataSets
    {
        internal readonly List<DDataSet> Items;

        public DicomDataSets() : this(new List<DDataSet>())
        {
        }

        internal DicomDataSets(List<DDataSet> items)
        {
            Items = items;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public DicomDataSet this[int index]
        {
            get { return DicomDataSet.Wrap(Items[index - 1]); }
        }

        public void Add(DicomDataSet DataSet)
        {
            Items.Add(DataSet.Raw);
        }

        /// <summary>Reads a DICOM file, adds it to the list and returns it.</summary>
        public DicomDataSet ReadFile(string Filename)
        {
            DicomDataSet ds = new DicomDataSetClass(DicomIO.ReadFile(Filename));
            Items.Add(ds.Raw);
            return ds;
        }

        public override string ToString()
        {
            return "Sequence of " + Items.Count + " item(s)";
        }
    }

    public class DicomDataSetsClass : DicomDataSets
    {
        public DicomDataSetsClass()
        {
        }

        internal DicomDataSetsClass(List<DDataSet> items) : base(items)
        {
        }
    }

    /// <summary>The attributes of a data set, addressed by group and element or by position (from 1).</summary>
    public class DicomAttributes
    {
        readonly DicomDataSet owner;

        internal DicomAttributes(DicomDataSet owner)
        {
            this.owner = owner;
        }

        [System.Runtime.CompilerServices.IndexerName("Attribute")]
        public DicomAttribute this[int group, int element]
        {
            get { return Item(group, element); }
        }

        /// <summary>The attribute; when absent its Exists is false and its Value DBNull.</summary>
        public DicomAttribute Item(int group, int element)
        {
            return new DicomAttribute(owner.Raw, (uint)(group << 16 | (element & 0xFFFF)));
        }

        public int Count
        {
            get { return owner.Raw.Count; }
        }

        public DicomAttribute get_ItemByIndex(int index)
        {
            return new DicomAttribute(owner.Raw, owner.Raw[index - 1].Tag);
        }

        /// <summary>Adds or replaces an attribute; the VR comes from the data dictionary.</summary>
        public void Add(int group, int element, object value)
        {
            AddExplicit(group, element, null, value);
        }

        public void AddExplicit(int group, int element, string VR, object value)
        {
            uint tag = (uint)(group << 16 | (element & 0xFFFF));
            if (value is DicomDataSets) value = ((DicomDataSets)value).Items;
            else if (value is DicomDataSet) value = new List<DDataSet> { ((DicomDataSet)value).Raw };
            owner.Raw.Put(Values.Make(tag, VR, value, owner.Raw.Get(tag)));
        }
    }

    /// <summary>One attribute of a data set (read live from the data set).</summary>
    public class DicomAttribute
    {
        readonly DDataSet ds;
        readonly uint tag;

        internal DicomAttribute(DDataSet ds, uint tag)
        {
            this.ds = ds;
            this.tag = tag;
        }

        public int Group
        {
            get { return (int)(tag >> 16); }
        }

        public int Element
        {
            get { return (int)(tag & 0xFFFF); }
        }

        public bool Exists
        {
            get { return ds.Get(tag) != null; }
        }

        public string VR
        {
            get
            {
                DElement e = ds.Get(tag);
                return e == null ? (DicomDictionary.VR(tag) ?? string.Empty) : e.VR;
            }
        }

        public string Description
        {
            get { return DicomDictionary.Name(tag); }
        }

        public object Value
        {
            get
            {
                DElement e = ds.Get(tag);
                if (e == null) return DBNull.Value;
                if (e.Items != null) return e.Items.Count == 0 ? (object)DBNull.Value : new DicomDataSetsClass(e.Items);
                return Values.ToObject(e) ?? DBNull.Value;
            }
        }
    }
}
