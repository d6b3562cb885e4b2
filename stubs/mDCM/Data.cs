// Replacement for the mDCM library's data part (Dicom.Data: tags, UIDs, transfer syntaxes, data sets),
// which no registry serves here; built on the shared DICOM codec in stubs/DicomCodec.
using System;
using System.Collections.Generic;
using System.Globalization;
using DicomCodec;

namespace Dicom.Data
{
    /// <summary>A data element tag: group and element.</summary>
    public class DicomTag
    {
        public DicomTag(ushort group, ushort element)
        {
            Group = group;
            Element = element;
        }

        public ushort Group { get; private set; }
        public ushort Element { get; private set; }

        internal uint Card
        {
            get { return (uint)Group << 16 | Element; }
        }
    }

    /// <summary>The tags used by the print SCP.</summary>
    public static class DicomTags
    {
        public static readonly DicomTag ReferencedSOPClassUID = new DicomTag(0x0008, 0x1150);
        public static readonly DicomTag ReferencedSOPInstanceUID = new DicomTag(0x0008, 0x1155);
        public static readonly DicomTag PrintPriority = new DicomTag(0x2000, 0x0020);
        public static readonly DicomTag ImageDisplayFormat = new DicomTag(0x2010, 0x0010);
        public static readonly DicomTag ReferencedImageBoxSequence = new DicomTag(0x2010, 0x0510);
        public static readonly DicomTag ExecutionStatus = new DicomTag(0x2100, 0x0020);
        public static readonly DicomTag ExecutionStatusInfo = new DicomTag(0x2100, 0x0030);
        public static readonly DicomTag CreationDate = new DicomTag(0x2100, 0x0040);
        public static readonly DicomTag CreationTime = new DicomTag(0x2100, 0x0050);
        public static readonly DicomTag Originator = new DicomTag(0x2100, 0x0070);
        public static readonly DicomTag ReferencedPrintJobSequence = new DicomTag(0x2100, 0x0500);
        public static readonly DicomTag PrinterName = new DicomTag(0x2110, 0x0030);
    }

    public class DicomUID
    {
        internal DicomUID(string uid)
        {
            UID = uid;
        }

        public string UID { get; private set; }

        /// <summary>A new unique UID.</summary>
        public static DicomUID Generate()
        {
            return new DicomUID(Uids.New());
        }

        public static readonly DicomUID PrintJobSOPClass = new DicomUID("1.2.840.10008.5.1.1.14");

        public override string ToString()
        {
            return UID;
        }
    }

    public class DicomTransferSyntax
    {
        DicomTransferSyntax(string uid)
        {
            UID = uid;
        }

        internal string UID { get; private set; }

        public static readonly DicomTransferSyntax ImplicitVRLittleEndian = new DicomTransferSyntax(Uids.ImplicitLE);
    }

    /// <summary>
    /// A data set. Values are set from .NET values (text, numbers, or a list of data sets for a
    /// sequence) with the VR of the data dictionary.
    /// </summary>
    public class DcmDataset
    {
        internal readonly DDataSet Raw;

        public DcmDataset(DicomTransferSyntax transferSyntax)
        {
            Raw = new DDataSet();
            Raw.TransferSyntax = transferSyntax.UID;
        }

        internal DcmDataset(DDataSet raw)
        {
            Raw = raw;
        }

        /// <summary>The elements in tag order.</summary>
        public IEnumerable<DcmItem> Elements
        {
            get
            {
                foreach (DElement e in Raw.Elements) yield return new DcmItem(e);
            }
        }

        /// <summary>The element's text (multiple values joined by backslashes), or defaultValue when absent.</summary>
        public string GetString(DicomTag tag, string defaultValue)
        {
            return Raw.GetString(tag.Card) ?? defaultValue;
        }

        /// <summary>Adds or replaces an element; a sequence takes an IEnumerable of DcmDataset.</summary>
        public void AddElementWithValue(DicomTag tag, object value)
        {
            IEnumerable<DcmDataset> items = value as IEnumerable<DcmDataset>;
            if (items != null)
            {
                List<DDataSet> raw = new List<DDataSet>();
                foreach (DcmDataset d in items) raw.Add(d.Raw);
                value = raw;
            }
            Raw.Set(tag.Card, value);
        }

        /// <summary>Date (DA) and time (TM) from two elements, or defaultValue when they do not make one.</summary>
        public DateTime GetDateTime(DicomTag dateTag, DicomTag timeTag, DateTime defaultValue)
        {
            string date = GetString(dateTag, string.Empty);
            string time = GetString(timeTag, string.Empty).Split('.')[0].PadRight(6, '0');
            DateTime value;
            if (DateTime.TryParseExact(date + time, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                return value;
            return defaultValue;
        }

        public void SetDateTime(DicomTag dateTag, DicomTag timeTag, DateTime value)
        {
            AddElementWithValue(dateTag, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            AddElementWithValue(timeTag, value.ToString("HHmmss", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>One element of a data set: tag, VR and raw little-endian value, or the items of a sequence.</summary>
    public class DcmItem
    {
        readonly DElement e;

        internal DcmItem(DElement e)
        {
            this.e = e;
        }

        public DicomTag Tag
        {
            get { return new DicomTag(e.Group, e.Element); }
        }

        public string VR
        {
            get { return e.VR; }
        }

        public byte[] RawValue
        {
            get { return e.Data; }
        }

        /// <summary>The items of a sequence; null for other elements.</summary>
        public List<DcmDataset> SequenceItems
        {
            get
            {
                if (e.Items == null) return null;
                List<DcmDataset> items = new List<DcmDataset>();
                foreach (DDataSet d in e.Items) items.Add(new DcmDataset(d));
                return items;
            }
        }
    }
}
