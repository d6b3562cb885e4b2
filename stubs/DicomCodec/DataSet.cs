// DICOM codec core shared by the stand-ins for DicomObjects and mDCM: data element and data set model,
// and conversion of element values to and from .NET values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DicomCodec
{
    /// <summary>
    /// One data element: tag, VR and either the raw little-endian value bytes or, for SQ, the items.
    /// </summary>
    internal class DElement
    {
        public uint Tag;
        public string VR;
        public byte[] Data = new byte[0];
        public List<DDataSet> Items;
        /// <summary>Undefined-length (encapsulated) pixel data; Data holds the raw items.</summary>
        public bool Encapsulated;

        public DElement(uint tag, string vr)
        {
            Tag = tag;
            VR = vr;
            if (vr == "SQ")
            {
                Items = new List<DDataSet>();
            }
        }

        public ushort Group { get { return (ushort)(Tag >> 16); } }
        public ushort Element { get { return (ushort)Tag; } }
    }

    /// <summary>
    /// A data set: elements kept in ascending tag order.
    /// </summary>
    internal class DDataSet
    {
        readonly SortedList<uint, DElement> list = new SortedList<uint, DElement>();

        /// <summary>Wrapper object of the front end, kept so that one data set has one wrapper.</summary>
        public object Owner;
        /// <summary>Transfer syntax the data set was received or read in; null when made here.</summary>
        public string TransferSyntax;

        public int Count { get { return list.Count; } }
        public DElement this[int index] { get { return list.Values[index]; } }
        public IList<DElement> Elements { get { return list.Values; } }

        public DElement Get(uint tag)
        {
            DElement e;
            return list.TryGetValue(tag, out e) ? e : null;
        }

        public void Put(DElement e) { list[e.Tag] = e; }
        public bool Remove(uint tag) { return list.Remove(tag); }

        public string GetString(uint tag)
        {
            DElement e = Get(tag);
            return e == null || e.Items != null ? null : Values.Text(e);
        }

        public int GetInt(uint tag, int def)
        {
            DElement e = Get(tag);
            if (e == null) return def;
            object v = Values.ToObject(e);
            if (v is Array) v = ((Array)v).Length > 0 ? ((Array)v).GetValue(0) : null;
            if (v == null) return def;
            double d;
            if (v is string) return double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : def;
            return Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets an element; the VR comes from the dictionary (or is guessed from the value).</summary>
        public DElement Set(uint tag, object value)
        {
            DElement e = Values.Make(tag, null, value, Get(tag));
            Put(e);
            return e;
        }
    }

    /// <summary>
    /// Value conversions. Text is Latin-1 so that every byte round-trips unchanged.
    /// </summary>
    internal static class Values
    {
        public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public static bool IsText(string vr)
        {
            switch (vr)
            {
                case "AE": case "AS": case "CS": case "DA": case "DS": case "DT": case "IS": case "LO": case "LT":
                case "PN": case "SH": case "ST": case "TM": case "UC": case "UI": case "UR": case "UT":
                    return true;
            }
            return false;
        }

        /// <summary>Text VRs whose values are split at backslashes.</summary>
        public static bool IsMultiText(string vr)
        {
            return IsText(vr) && vr != "LT" && vr != "ST" && vr != "UT" && vr != "UR";
        }

        /// <summary>VRs with the 4-byte length form in explicit VR.</summary>
        public static bool IsLongForm(string vr)
        {
            switch (vr)
            {
                case "OB": case "OD": case "OF": case "OL": case "OV": case "OW": case "SQ": case "SV":
                case "UC": case "UN": case "UR": case "UT": case "UV":
                    return true;
            }
            return false;
        }

        public static string Text(DElement e)
        {
            string s = Latin1.GetString(e.Data);
            return s.TrimEnd(' ', '\0');
        }

        /// <summary>
        /// The value as .NET data: null when empty; string or string[] for text; int, long or double
        /// (arrays when multi-valued) for binary numbers; byte[] for OB/OW/UN and the like; the item
        /// list for SQ.
        /// </summary>
        public static object ToObject(DElement e)
        {
            if (e.Items != null) return e.Items;
            byte[] d = e.Data;
            if (d.Length == 0) return null;
            if (IsText(e.VR))
            {
                string s = Text(e);
                if (!IsMultiText(e.VR) || s.IndexOf('\\') < 0) return s;
                string[] parts = s.Split('\\');
                for (int i = 0; i < parts.Length; i++) parts[i] = parts[i].Trim(' ', '\0');
                return parts;
            }
            int size;
            switch (e.VR)
            {
                case "US": case "SS": size = 2; break;
                case "UL": case "SL": case "FL": case "AT": size = 4; break;
                case "FD": size = 8; break;
                default: return d;
            }
            int n = d.Length / size;
            if (n == 0) return null;
            Array a;
            if (e.VR == "FL" || e.VR == "FD") a = new double[n];
            else if (e.VR == "UL") a = new long[n];
            else a = new int[n];
            for (int i = 0; i < n; i++)
            {
                int p = i * size;
                switch (e.VR)
                {
                    case "US": a.SetValue((int)BitConverter.ToUInt16(d, p), i); break;
                    case "SS": a.SetValue((int)BitConverter.ToInt16(d, p), i); break;
                    case "SL": a.SetValue(BitConverter.ToInt32(d, p), i); break;
                    case "UL": a.SetValue((long)BitConverter.ToUInt32(d, p), i); break;
                    case "AT": a.SetValue((BitConverter.ToUInt16(d, p) << 16) | BitConverter.ToUInt16(d, p + 2), i); break;
                    case "FL": a.SetValue((double)BitConverter.ToSingle(d, p), i); break;
                    case "FD": a.SetValue(BitConverter.ToDouble(d, p), i); break;
                }
            }
            if (n > 1) return a;
            object v = a.GetValue(0);
            if (v is long && (long)v <= int.MaxValue) return (int)(long)v;
            return v;
        }

        /// <summary>VR for a value of an element the dictionary does not know.</summary>
        public static string Guess(object value)
        {
            if (value is List<DDataSet>) return "SQ";
            if (value is byte[]) return "OB";
            if (value is ushort[] || value is short[]) return "OW";
            if (value is ushort) return "US";
            if (value is uint) return "UL";
            if (value is int || value is short || value is long || value is int[]) return "SL";
            if (value is double || value is float || value is decimal || value is double[]) return "FD";
            return "LO";
        }

        /// <summary>
        /// Makes an element from a .NET value. vr null: the dictionary's VR, else that of the element
        /// being replaced, else one guessed from the value.
        /// </summary>
        public static DElement Make(uint tag, string vr, object value, DElement old)
        {
            if (vr == null) vr = DicomDictionary.VR(tag);
            if (vr == null && old != null) vr = old.VR;
            if (vr == null) vr = Guess(value);
            DElement e = new DElement(tag, vr);
            if (vr == "SQ")
            {
                List<DDataSet> items = value as List<DDataSet>;
                if (items != null) e.Items = items;
                return e;
            }
            e.Data = Encode(vr, value);
            return e;
        }

        public static byte[] Encode(string vr, object value)
        {
            if (value == null || value is DBNull) return new byte[0];
            byte[] raw = value as byte[];
            if (raw != null) return Pad((byte[])raw.Clone(), 0);
            if (IsText(vr))
            {
                string s;
                if (value is string) s = (string)value;
                else if (value is Array)
                {
                    StringBuilder sb = new StringBuilder();
                    int k = 0;
                    foreach (object o in (Array)value)
                    {
                        if (k++ > 0) sb.Append('\\');
                        sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
                    }
                    s = sb.ToString();
                }
                else s = Convert.ToString(value, CultureInfo.InvariantCulture);
                return Pad(Latin1.GetBytes(s), vr == "UI" ? (byte)0 : (byte)' ');
            }
            List<object> items = new List<object>();
            if (value is string)
            {
                if (!IsNumber(vr)) return Pad(Latin1.GetBytes((string)value), 0);
                foreach (string p in ((string)value).Split('\\')) if (p.Trim().Length > 0) items.Add(p);
            }
            else if (value is Array) foreach (object o in (Array)value) items.Add(o);
            else items.Add(value);
            List<byte> b = new List<byte>();
            foreach (object o in items)
            {
                double d = o is string ? double.Parse((string)o, NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(o, CultureInfo.InvariantCulture);
                switch (vr)
                {
                    case "SS": b.AddRange(BitConverter.GetBytes((short)d)); break;
                    case "SL": b.AddRange(BitConverter.GetBytes((int)d)); break;
                    case "UL": b.AddRange(BitConverter.GetBytes((uint)(long)d)); break;
                    case "FL": b.AddRange(BitConverter.GetBytes((float)d)); break;
                    case "FD": b.AddRange(BitConverter.GetBytes(d)); break;
                    case "AT":
                        uint t = (uint)(long)d;
                        b.AddRange(BitConverter.GetBytes((ushort)(t >> 16)));
                        b.AddRange(BitConverter.GetBytes((ushort)t));
                        break;
                    case "OB": case "UN": b.Add((byte)d); break;
                    default: b.AddRange(BitConverter.GetBytes((ushort)(int)d)); break; // US, OW and others
                }
            }
            return Pad(b.ToArray(), 0);
        }

        static bool IsNumber(string vr)
        {
            return vr == "US" || vr == "SS" || vr == "UL" || vr == "SL" || vr == "FL" || vr == "FD" || vr == "AT";
        }

        static byte[] Pad(byte[] b, byte pad)
        {
            if (b.Length % 2 == 0) return b;
            byte[] p = new byte[b.Length + 1];
            Buffer.BlockCopy(b, 0, p, 0, b.Length);
            p[b.Length] = pad;
            return p;
        }
    }
}
