// DICOM codec core shared by the stand-ins for DicomObjects and mDCM: implicit and explicit VR little
// endian encoding and decoding (sequences, undefined lengths), Part 10 files and UIDs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DicomCodec
{
    internal static class Uids
    {
        public const string ImplicitLE = "1.2.840.10008.1.2";
        public const string ExplicitLE = "1.2.840.10008.1.2.1";
        public const string Verification = "1.2.840.10008.1.1";
        public const string ApplicationContext = "1.2.840.10008.3.1.1.1";
        public const string ImplementationClass = "2.25.284049954023077119231819487442194223416";
        public const string ImplementationVersion = "DICOMCODEC_1";

        /// <summary>A new unique UID under the 2.25 (UUID) root.</summary>
        public static string New()
        {
            byte[] b = Guid.NewGuid().ToByteArray();
            StringBuilder sb = new StringBuilder();
            bool more = true;
            while (more)
            {
                int rem = 0;
                more = false;
                for (int i = 0; i < b.Length; i++)
                {
                    int cur = rem * 256 + b[i];
                    b[i] = (byte)(cur / 10);
                    rem = cur % 10;
                    if (b[i] != 0) more = true;
                }
                sb.Insert(0, (char)('0' + rem));
            }
            return "2.25." + sb;
        }

        /// <summary>The syntax actually used to write: implicit or explicit VR little endian.</summary>
        public static string Writable(string ts)
        {
            ts = (ts ?? string.Empty).Trim('\0', ' ');
            // Only the two little endian syntaxes can be written. Any other UID, explicit VR big
            // endian and the compressed ones included, gives explicit VR little endian, whereas
            // DicomObjects and mDCM can encode big endian and compressed syntaxes.
            return ts == ImplicitLE ? ImplicitLE : ExplicitLE;
        }
    }

    internal static class DicomIO
    {
        const uint ItemTag = 0xFFFEE000, ItemDelim = 0xFFFEE00D, SeqDelim = 0xFFFEE0DD, Undefined = 0xFFFFFFFF;

        // ---------------------------------------------------------------- writing

        /// <summary>
        /// Encodes a data set. Group 0002 and group lengths are never written; the command group
        /// (0000) only when withCommand is true.
        /// </summary>
        public static byte[] Encode(DDataSet ds, bool explicitVR, bool withCommand)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            foreach (DElement e in ds.Elements)
            {
                if (e.Group == 2 || (e.Element == 0 && e.Group != 0)) continue;
                if (e.Group == 0 && (!withCommand || e.Element == 0)) continue;
                WriteElement(w, e, explicitVR);
            }
            w.Flush();
            return ms.ToArray();
        }

        /// <summary>A command set: implicit VR with its group length first.</summary>
        public static byte[] EncodeCommand(DDataSet cmd)
        {
            byte[] body = Encode(cmd, false, true);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((ushort)0); w.Write((ushort)0); w.Write(4u); w.Write((uint)body.Length);
            w.Write(body);
            w.Flush();
            return ms.ToArray();
        }

        static void WriteHeader(BinaryWriter w, uint tag, string vr, uint len, bool explicitVR)
        {
            w.Write((ushort)(tag >> 16));
            w.Write((ushort)tag);
            if (explicitVR)
            {
                if (!Values.IsLongForm(vr) && len > 0xFFFF) vr = "UN";
                w.Write((byte)vr[0]);
                w.Write((byte)vr[1]);
                if (Values.IsLongForm(vr))
                {
                    w.Write((ushort)0);
                    w.Write(len);
                }
                else w.Write((ushort)len);
            }
            else w.Write(len);
        }

        static void WriteElement(BinaryWriter w, DElement e, bool explicitVR)
        {
            if (e.Items != null)
            {
                List<byte[]> items = new List<byte[]>();
                uint total = 0;
                foreach (DDataSet item in e.Items)
                {
                    byte[] b = Encode(item, explicitVR, false);
                    items.Add(b);
                    total += (uint)b.Length + 8;
                }
                WriteHeader(w, e.Tag, "SQ", total, explicitVR);
                foreach (byte[] b in items)
                {
                    w.Write((ushort)0xFFFE); w.Write((ushort)0xE000); w.Write((uint)b.Length);
                    w.Write(b);
                }
                return;
            }
            string vr = e.VR;
            if (e.Encapsulated)
            {
                WriteHeader(w, e.Tag, vr, Undefined, explicitVR);
                w.Write(e.Data);
                w.Write((ushort)0xFFFE); w.Write((ushort)0xE0DD); w.Write(0u);
                return;
            }
            byte[] d = e.Data;
            bool odd = d.Length % 2 == 1;
            WriteHeader(w, e.Tag, vr, (uint)(d.Length + (odd ? 1 : 0)), explicitVR);
            w.Write(d);
            if (odd) w.Write(vr == "UI" || !Values.IsText(vr) ? (byte)0 : (byte)' ');
        }

        // ---------------------------------------------------------------- reading

        /// <summary>Decodes the elements in buf[offset, end).</summary>
        public static DDataSet Decode(byte[] buf, int offset, int end, bool explicitVR)
        {
            int pos = offset;
            return ReadItems(buf, ref pos, end, explicitVR, 0);
        }

        /// <summary>Reads elements until end or, when stopTag is set, until that delimiter.</summary>
        static DDataSet ReadItems(byte[] buf, ref int pos, int end, bool explicitVR, uint stopTag)
        {
            DDataSet ds = new DDataSet();
            while (pos + 8 <= end)
            {
                uint tag = PeekTag(buf, pos);
                if (tag == stopTag && stopTag != 0)
                {
                    pos += 8;
                    return ds;
                }
                DElement e = ReadElement(buf, ref pos, end, explicitVR);
                if (e.Element == 0) continue;
                ds.Put(e);
            }
            if (stopTag != 0) throw new InvalidDataException("DICOM: missing delimiter");
            pos = Math.Max(pos, end);
            return ds;
        }

        static uint PeekTag(byte[] buf, int pos)
        {
            return ((uint)BitConverter.ToUInt16(buf, pos) << 16) | BitConverter.ToUInt16(buf, pos + 2);
        }

        public static DElement ReadElement(byte[] buf, ref int pos, int end, bool explicitVR)
        {
            uint tag = PeekTag(buf, pos);
            pos += 4;
            string vr;
            uint len;
            if (explicitVR && (tag >> 16) != 0xFFFE)
            {
                vr = Encoding.ASCII.GetString(buf, pos, 2);
                if (vr[0] < 'A' || vr[0] > 'Z' || vr[1] < 'A' || vr[1] > 'Z')
                    throw new InvalidDataException("DICOM: bad VR at offset " + pos);
                pos += 2;
                if (Values.IsLongForm(vr))
                {
                    len = BitConverter.ToUInt32(buf, pos + 2);
                    pos += 6;
                }
                else
                {
                    len = BitConverter.ToUInt16(buf, pos);
                    pos += 2;
                }
            }
            else
            {
                vr = DicomDictionary.VR(tag) ?? "UN";
                len = BitConverter.ToUInt32(buf, pos);
                pos += 4;
            }
            if (vr == "SQ" || (len == Undefined && vr == "UN" && tag != 0x7FE00010))
            {
                // UN of undefined length holds an implicit VR sequence
                bool itemsExplicit = vr == "SQ" && explicitVR;
                DElement sq = new DElement(tag, "SQ");
                int sqEnd = len == Undefined ? end : Check(pos, len, end);
                while (pos + 8 <= sqEnd)
                {
                    uint t = PeekTag(buf, pos);
                    uint ilen = BitConverter.ToUInt32(buf, pos + 4);
                    pos += 8;
                    if (t == SeqDelim) break;
                    if (t != ItemTag) throw new InvalidDataException("DICOM: item expected in sequence");
                    if (ilen == Undefined) sq.Items.Add(ReadItems(buf, ref pos, sqEnd, itemsExplicit, ItemDelim));
                    else
                    {
                        int iend = Check(pos, ilen, sqEnd);
                        sq.Items.Add(Decode(buf, pos, iend, itemsExplicit));
                        pos = iend;
                    }
                }
                if (len != Undefined) pos = sqEnd;
                return sq;
            }
            DElement e = new DElement(tag, vr);
            if (len == Undefined)
            {
                // encapsulated pixel data: keep the items as they are, up to the sequence delimiter
                int start = pos;
                while (true)
                {
                    if (pos + 8 > end) throw new InvalidDataException("DICOM: unterminated pixel data");
                    uint t = PeekTag(buf, pos);
                    uint ilen = BitConverter.ToUInt32(buf, pos + 4);
                    if (t == SeqDelim) break;
                    pos = Check(pos + 8, ilen, end);
                }
                e.Data = new byte[pos - start];
                Buffer.BlockCopy(buf, start, e.Data, 0, e.Data.Length);
                e.Encapsulated = true;
                pos += 8;
                return e;
            }
            int vend = Check(pos, len, end);
            e.Data = new byte[len];
            Buffer.BlockCopy(buf, pos, e.Data, 0, (int)len);
            pos = vend;
            return e;
        }

        static int Check(int pos, uint len, int end)
        {
            if (len > (uint)(end - pos)) throw new InvalidDataException("DICOM: length beyond end of data");
            return pos + (int)len;
        }

        // ---------------------------------------------------------------- Part 10 files

        /// <summary>
        /// Writes a data set to a file, with preamble and file meta information when part10 is set.
        /// Syntaxes other than implicit VR little endian are written as explicit VR little endian.
        /// </summary>
        public static void WriteFile(string path, DDataSet ds, string ts, bool part10)
        {
            DElement pixels = ds.Get(0x7FE00010);
            // No pixel data is compressed or decompressed here. Encapsulated pixels are copied as
            // raw items under the syntax they were read in, and every other data set is written in
            // the syntax Writable picks, unlike DicomObjects, which can transcode on save.
            ts = pixels != null && pixels.Encapsulated && ds.TransferSyntax != null ? ds.TransferSyntax : Uids.Writable(ts);
            byte[] body = Encode(ds, ts != Uids.ImplicitLE, true);
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter w = new BinaryWriter(fs);
                if (part10)
                {
                    w.Write(new byte[128]);
                    w.Write(Encoding.ASCII.GetBytes("DICM"));
                    DDataSet meta = new DDataSet();
                    meta.Set(0x00020001, new byte[] { 0, 1 });
                    meta.Set(0x00020002, ds.GetString(0x00080016) ?? string.Empty);
                    meta.Set(0x00020003, ds.GetString(0x00080018) ?? string.Empty);
                    meta.Set(0x00020010, ts);
                    meta.Set(0x00020012, Uids.ImplementationClass);
                    meta.Set(0x00020013, Uids.ImplementationVersion);
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter mw = new BinaryWriter(ms);
                    foreach (DElement e in meta.Elements) WriteElement(mw, e, true);
                    mw.Flush();
                    WriteHeader(w, 0x00020000, "UL", 4, true);
                    w.Write((uint)ms.Length);
                    w.Write(ms.ToArray());
                }
                w.Write(body);
                w.Flush();
            }
        }

        /// <summary>
        /// Reads a Part 10 file or a bare data set (implicit or explicit VR little endian). The
        /// syntax is returned in the data set's TransferSyntax.
        /// </summary>
        public static DDataSet ReadFile(string path)
        {
            byte[] buf = File.ReadAllBytes(path);
            int pos = 0;
            if (buf.Length >= 132 && Encoding.ASCII.GetString(buf, 128, 4) == "DICM") pos = 132;
            string ts = null;
            while (pos + 8 <= buf.Length && BitConverter.ToUInt16(buf, pos) == 2)
            {
                DElement e = ReadElement(buf, ref pos, buf.Length, true);
                if (e.Tag == 0x00020010) ts = Values.Text(e);
            }
            if (ts == null)
            {
                // no meta information: explicit VR when a VR follows the first tag
                ts = Uids.ImplicitLE;
                if (buf.Length - pos >= 8 && char.IsUpper((char)buf[pos + 4]) && char.IsUpper((char)buf[pos + 5])
                    && DicomDictionary.VR(PeekTag(buf, pos)) == Encoding.ASCII.GetString(buf, pos + 4, 2))
                    ts = Uids.ExplicitLE;
            }
            // Explicit VR big endian and deflated files throw here, though mDCM reads big endian.
            // Compressed syntaxes are accepted only because their pixel data stays encapsulated
            // and is never decoded.
            if (ts != Uids.ImplicitLE && ts != Uids.ExplicitLE && !ts.StartsWith("1.2.840.10008.1.2.4.")
                && !ts.StartsWith("1.2.840.10008.1.2.5"))
                throw new NotSupportedException("DICOM: transfer syntax not supported: " + ts);
            DDataSet ds = Decode(buf, pos, buf.Length, ts != Uids.ImplicitLE);
            ds.TransferSyntax = ts;
            return ds;
        }
    }
}
